using System;
using UnityEngine;
using Utility;

/// <summary>
/// The level HUD: the block button with its icon and the count of blocks left, and the buttons
/// that slide in when play begins.
/// </summary>
public class PNLevel : MonoBehaviour, IUIState
{
    public UISprite cubeDrag;           // the block icon on the button
    public UILabel cubeNum;             // blocks left
    public UITweener[] buttonAnims;     // the HUD buttons sliding in
    public Vector3 blockLimitPos;       // a guide's only drop point; zero means anywhere
    public int maxCubeNum = 99;         // blocks a level hands out at most
    public string noneSpr = "Icon_Block_None";

    int UsedNum()
    {
        return LevelLifeTime.Instance.levelCtrl.BlockList.Count;
    }

    /// <summary>
    /// Blocks left to show: the perfect count until cubes were added, then the level's maximum.
    /// </summary>
    int LeftNum()
    {
        int total = UPDLevel.instance.isAddCubes ? maxCubeNum : LevelLifeTime.Instance.levelCtrl.LevelData.GoldNum;
        return Mathf.Max(0, total - UsedNum());
    }

    public int TotalAbleCubeNum()
    {
        return maxCubeNum - UsedNum();
    }

    public bool IsLastOneCube()
    {
        return LeftNum() == 1;
    }

    public bool PerfectAbleCubeIsOver()
    {
        return UsedNum() >= LevelLifeTime.Instance.levelCtrl.LevelData.GoldNum;
    }

    public void SetNoneIcon()
    {
        cubeDrag.spriteName = noneSpr;
        cubeNum.text = "0";
    }

    public void SetDragCubeIcon()
    {
        int left = LeftNum();
        cubeDrag.spriteName = left > 0 ? ConvertArtName.GetBlockSprName(ConvertArtName.ArtNameType.BlockSpr, -1) : noneSpr;
        cubeNum.text = left.ToString();
    }

    /// <summary>
    /// Called before a level (re)starts, when its data may not be there yet: the icon follows when
    /// the HUD opens.
    /// </summary>
    public void ResetInfo()
    {
        ResetButtonAnim();
    }

    /// <summary>
    /// Slides the buttons in (or out); callBack runs once they are in.
    /// </summary>
    public void ShowButtonAnim(bool isShow, Action callBack = null)
    {
        for (int i = 0; i < buttonAnims.Length; i++)
        {
            buttonAnims[i].Play(isShow);
        }
        if (callBack == null)
        {
            return;
        }
        if (buttonAnims.Length == 0)
        {
            callBack();
            return;
        }
        buttonAnims[0].AddOnFinished(() => callBack()).oneShot = true;
    }

    /// <summary>
    /// Puts the buttons back out of sight, still.
    /// </summary>
    public void ResetButtonAnim()
    {
        for (int i = 0; i < buttonAnims.Length; i++)
        {
            buttonAnims[i].PlayForward();
            buttonAnims[i].ResetToBeginning();
            buttonAnims[i].enabled = false;
        }
    }

    public void Switch(bool isOpen)
    {
        gameObject.SetActive(isOpen);
        if (isOpen)
        {
            SetDragCubeIcon();
        }
    }
}
