using UnityEngine;
using Utility;

/// <summary>
/// Opens when the perfect count of blocks is used up: a watched video lets the level hand out
/// more blocks (isAddCubes), at the cost of the perfect clear; a video not watched opens the ad
/// fail panel.
/// </summary>
public class PNTip : MonoBehaviour, IUIState
{
    public void Switch(bool isOpen)
    {
        gameObject.SetActive(isOpen);
    }

    public void OnClickAdd()
    {
        AudioManager.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        RewardedVideoAd.Show((bool watched) =>
        {
            if (watched)
            {
                UPDLevel.instance.isAddCubes = true;
                Close();
            }
            else
            {
                UPDLevel.instance.ShowADFail();
            }
        });
    }

    public void OnClickClose()
    {
        AudioManager.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        Close();
    }

    void Close()
    {
        Switch(false);
        UPDLevel.instance.BackToLevel();
        UPDLevel.instance.pnLevel.SetDragCubeIcon();
    }
}
