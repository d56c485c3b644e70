using Proto;
using UnityEngine;
using Utility;

/// <summary>
/// The main scene, reached when a level is left: the daily gift shows first while it is to be
/// taken; the play button enters the current level after the stamina check; the settings and mail
/// buttons open their views.
/// </summary>
public class UDPMain : UIPanelDecorator
{
    public SettingFrame settingFrame;
    public FestivalUIControl festival;
    public GameObject mainScene;
    public GameObject mailView;

    protected override void OnOpen()
    {
        mainScene.SetActive(false);
        if (SingletonMonoBehaviour<GameMgr>.Instance.isGetReward)
        {
            ActiveMainScene();
        }
        else
        {
            SingletonMonoBehaviour<GameMgr>.Instance.isGetReward = true;
            festival.ShowPresient();
        }
    }

    public void ActiveMainScene()
    {
        festival.gameObject.SetActive(false);
        mainScene.SetActive(true);
    }

    public void OnClickSetting()
    {
        settingFrame.OpenFrame();
    }

    /// <summary>
    /// The mail button opens the mail list, and closes it when it is open.
    /// </summary>
    public void OnClickMail()
    {
        mailView.SetActive(!mailView.activeSelf);
    }

    public void OnClickPlay()
    {
        int id = Singleton<LevelMgr>.Instance.curLevel.ID;
        Singleton<PlayerMgr>.Instance.StaminaMgr.CheckStaminaEnterLevel(id, () => Singleton<LevelMgr>.Instance.EnterLevel(id));
    }
}

/// <summary>
/// The settings frame of the main scene: the language dialog and the Facebook button. The Facebook
/// bind dialog stands beside the frame, so that closing the frame doesn't cut the dialog's close tween.
/// </summary>
public class SettingFrame : MonoBehaviour
{
    public BindNewOrLoadOld bindNewOrLoadOld;

    public void OpenFrame()
    {
        gameObject.SetActive(true);
    }

    public void CloseFrame()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Signs in to Facebook and binds the account to this player; when the account has progress of
    /// its own, the dialog offers to bind it anew or to load that progress.
    /// </summary>
    public void OnClickFacebook()
    {
        GameProgressControl.Instance.SignInFB(() =>
        {
            NetworkSendManager.Instance.SendBindFacebook(PlayerMgr.Instance.fbUserId, response =>
            {
                if (response.resultCode == 1)
                {
                    BubblingHintPanel.ShowBubbilingHint(1007141);
                }
                else if (response.errorCode == (int)ErrorCode.AlreadyBound)
                {
                    bindNewOrLoadOld.OpenUI();
                }
                else
                {
                    BubblingHintPanel.ShowBubbilingHint(1007142);
                }
            });
        }, () => BubblingHintPanel.ShowBubbilingHint(1007142));
    }
}
