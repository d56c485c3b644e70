/*
 * Popup that lets the player either bind the Facebook account held in PlayerMgr to the current
 * progress or load the progress already tied to it. OpenUI shows the mask and the popup with a
 * tween. Each button handler closes the popup whatever the result: the mask is hidden at once, and
 * the panel is deactivated when the close tween ends.
 */
using UnityEngine;
using Utility;

public class BindNewOrLoadOld : MonoBehaviour
{
    public GameObject mask;

    public void OpenUI()
    {
        mask.SetActive(true);
        gameObject.SetActive(true);
        TweenerTools.Instance.OpenTween(() => { }, transform, true);
    }

    public void OnClickCloseUI()
    {
        mask.SetActive(false);
        TweenerTools.Instance.CloseTween(() =>
        {
            gameObject.SetActive(false);
        }, transform);

    }

    public void OnClickBindNew()
    {
        NetworkSendManager.Instance.SendBindFacebook(PlayerMgr.Instance.fbUserId, response =>
        {
            if (response.resultCode == 1)
            {
                BubblingHintPanel.ShowBubbilingHint(1007141);
            }
            else
            {
                BubblingHintPanel.ShowBubbilingHint(1007142);
            }
            OnClickCloseUI();
        }, true);
    }

    public void OnClickLoadOld()
    {
        GameProgressControl.Instance.CallBackFBLogin4Transfer(true, result =>
        {
            if (result == GameProgressControl.HandleResult.Succeed)
            {
                OnClickCloseUI();
                // The main panel's settings frame is closed only after a successful transfer; the
                // popup closes either way.
                UIManager.Instance.GetPanelDecorator<UDPMain>(true).settingFrame.CloseFrame();
            }
            else
            {
                OnClickCloseUI();
            }
        });
    }
}
