using UnityEngine;
using Utility;

/// <summary>
/// The main scene, reached when a level is left: the daily gift shows first while it is to be
/// taken; the play button enters the current level.
/// </summary>
public class UDPMain : UIPanelDecorator
{
    public SettingFrame settingFrame;
    public FestivalUIControl festival;
    public GameObject mainScene;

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
        mainScene.SetActive(true);
    }

    public void OnClickPlay()
    {
        int id = Singleton<LevelMgr>.Instance.curLevel.ID;
        Singleton<PlayerMgr>.Instance.StaminaMgr.CheckStaminaEnterLevel(id, () => Singleton<LevelMgr>.Instance.EnterLevel(id));
    }
}

/// <summary>
/// The settings frame of the main scene (it holds the Facebook bind dialog).
/// </summary>
public class SettingFrame : MonoBehaviour
{
    public void OpenFrame()
    {
        gameObject.SetActive(true);
    }

    public void CloseFrame()
    {
        gameObject.SetActive(false);
    }
}
