using UnityEngine;
using Utility;

/// <summary>
/// The level's intro: name, story and perfect count; a click hands over to the HUD.
/// </summary>
public class PNStart : MonoBehaviour, IUIState
{
    public LevelBeginUI beginUI;
    public UILabel levelID;
    public UILabel chapterName;
    public UILabel passCount;
    public UILabel lblStory;
    public UISprite chapterIcon;
    public UISprite chapterBlock;
    public GameObject line;

    public void Switch(bool isOpen)
    {
        gameObject.SetActive(isOpen);
        if (!isOpen)
        {
            return;
        }
        LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = true;
        // The closing tween ran out last time: it starts over, still.
        beginUI.beginUI.PlayForward();
        beginUI.beginUI.ResetToBeginning();
        beginUI.beginUI.enabled = false;
        beginUI.Reset();
        UPDLevel.instance.ShowLevelInfo(levelID, chapterName, passCount, lblStory, chapterIcon, chapterBlock, line);
        beginUI.ShowBeginAnim();
    }

    /// <summary>
    /// The intro was clicked away: the HUD comes in, then the character and the camera may move.
    /// </summary>
    public void BeginGame()
    {
        Switch(false);
        UPDLevel.instance.ShowBaseInfo(() =>
        {
            LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = false;
            LevelLifeTime.Instance.levelCtrl.folCamera.isStart = true;
        });
    }
}
