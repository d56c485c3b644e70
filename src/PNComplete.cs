/*
 * Shows the level-complete screen: Switch(true) calls DisplayInfo and plays a victory sound.
 * DisplayInfo first restores button and stamina-info positions and colliders. Editor levels then
 * show the like button, while other levels play the completion animation and fill in the coin
 * reward. The star sprite and particle effects depend on whether the level was perfect. Socks
 * collected while the screen is open add coins to both the label and the player's gold, through a
 * listener added in Awake and removed in OnDestroy. NextLevel, Replay and ShowAds move the player
 * on.
 */
using Excel2Json;
using System.Threading;
using UnityEngine;
using Utility;

public class PNComplete : MonoBehaviour, IUIState
{
    public GameObject eLevel;
    public GameObject sLevel;
    public PP_LikeButton likeButton;
    public UILabel rewardCoinNum;

    public Transform buttonNext;
    public Transform buttonRetry;
    public Transform buttonBack;
    public Transform vitInfo;
    public Animator animator;
    public FestivalSpawn festivalSpawn;

    public ParticleSystem perfectEft;
    public ParticleSystem starEft4Perfect;
    public ParticleSystem normalEft;
    public UISprite star;
    public UISprite coinIcon;
    public UIWidget topWidget;
    public Transform eftPos;

    bool beginTimer;
    Utility.Timer timer;
    Utility.IPoolObject curPoolObj;
    public GameObject adsObj;
    /// <summary>
    /// Tweens move these buttons, so ResetStoyLevelInfo puts them back at these local positions on
    /// each open.
    /// </summary>
    Vector3 defButtonNextPos = new Vector3(105, -110, 0);
    Vector3 defButtonRetryPos = new Vector3(-60, -110, 0);
    Vector3 defButtonBackPos = new Vector3(-800, -300, 0);
    Vector3 defVitInfoPos = new Vector3(-551, 448, 0);
    float eftTime = 1;
    /// <summary>
    /// These are replaced from the level config on a first reward; only index 0 is read.
    /// </summary>
    int[] normalRewardNum = new int[1];
    int[] perfectRewardNum = new int[1];

    void Awake()
    {
        Singleton<EventManager>.Instance.AddEventListener(EventID.OnGetSocks, OnGetSocks);
    }
    void OnDestroy()
    {
        Singleton<TimerManager>.Instance.RemoveTimer(timer);
        Singleton<EventManager>.Instance.RemoveEventListener(EventID.OnGetSocks, OnGetSocks);
    }

    /// <summary>
    /// obj[0] must be a boxed int, and the label must hold an integer, which ResetStoyLevelInfo
    /// ensures by setting "0". For example, label "30" plus 5 becomes "35", and 5 gold is added.
    /// </summary>
    private void OnGetSocks(params object[] obj)
    {
        int addCoin = (int)obj[0];
        rewardCoinNum.text = (int.Parse(rewardCoinNum.text) + addCoin).ToString();
        Singleton<PlayerMgr>.Instance.GoldMgr.AddGold(addCoin);
        Singleton<EventManager>.Instance.DispatchEvent(EventID.SomethingChanged);
    }

    public void DisplayInfo()
    {
        Singleton<AndroidReturnKeyCtrl>.Instance.ClearReturnKeyEvent();
        ResetStoyLevelInfo();
        if (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl)
        {
            buttonBack.gameObject.SetActive(false);
            eLevel.SetActive(true);
            sLevel.SetActive(false);
            likeButton.ShowLikeButton();
        }
        else
        {
            sLevel.SetActive(true);
            PlayCompleteUIAnim();
            if (LevelLifeTime.Instance.levelCtrl.firstReward)
            {
                normalRewardNum = Singleton<LevelMgr>.Instance.curLevel.normalRewardAmount;
                perfectRewardNum = Singleton<LevelMgr>.Instance.curLevel.perfectRewardAmount;
                // The first-reward coin total sums index 0 of both arrays; for example, 20 + 10
                // shows 30. This only sets the label; no gold is added here.
                int addCoin = normalRewardNum[0] + perfectRewardNum[0];
                var cfg = Singleton<LevelMgr>.Instance.curLevel;
                coinIcon.spriteName = "Icon_Coin";
                // The arrived reward swaps the icon only once. The claimed flag is stored on the
                // user level, so later completions keep the plain coin icon.
                if (cfg.arrivedReward != -1 && addCoin != 0 && !Singleton<LevelMgr>.Instance.curUlevel.isGetArrivedReward)
                {
                    Singleton<LevelMgr>.Instance.curUlevel.isGetArrivedReward = true;
                    coinIcon.spriteName = "Icon_Stage_Money";
                }
                rewardCoinNum.text = addCoin.ToString();
            }
            else
            {
                // Without a first reward the label keeps the "0" set by ResetStoyLevelInfo.
                coinIcon.spriteName = "Icon_Coin";
            }
        }
        if (LevelLifeTime.Instance.levelCtrl.isPrefect)
        {
            star.spriteName = "Icon_Star_G";
            perfectEft.Play();
            starEft4Perfect.Play();
        }
        else
        {
            star.spriteName = "Icon_Star_S";
            normalEft.Play();
        }
    }
    public void NextLevel(int levelID)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        Singleton<LevelMgr>.Instance.isReplay = false;
        if (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl)
        {
            EditorExit();
        }
        else
        {
            int id = Singleton<LevelMgr>.Instance.curLevel.nextLevel;
            // A nextLevel of -1 ends the stage: the next stage opens and the game returns to the
            // main scene. Any other id goes through the stamina check.
            if (id == -1)
            {
                Singleton<LevelMgr>.Instance.OpenNextStage();
                UPDLevel.instance.BackMainScene();
                Switch(false);
                UPDLevel.instance.pnLevel.ShowButtonAnim(false);
                UPDLevel.instance.pnLevel.ResetButtonAnim();
            }
            else
            {
                Singleton<PlayerMgr>.Instance.StaminaMgr.CheckStaminaEnterLevel(id, () =>
                {
                    // The Next collider is disabled before entering; ResetStoyLevelInfo re-enables
                    // it on the next open.
                    buttonNext.GetComponent<BoxCollider>().enabled = false;
                    Singleton<LevelMgr>.Instance.EnterLevel(id);
                    Switch(false);
                    UPDLevel.instance.pnLevel.ShowButtonAnim(false);
                    UPDLevel.instance.pnLevel.ResetButtonAnim();
                });
            }
        }

    }
    public void EditorExit()
    {
        CustomEditorLevelManager.instance.currRunType.EndRun();
    }
    public void Replay()
    {
        UPDLevel.instance.RePlayLogic(this);
    }

    void ResetStoyLevelInfo()
    {
        rewardCoinNum.text = "0";
        buttonBack.localPosition = defButtonBackPos;
        vitInfo.localPosition = defVitInfoPos;
        vitInfo.GetComponent<UITweener>().ResetToBeginning();
        vitInfo.GetComponent<UITweener>().PlayForward();
        buttonRetry.GetComponent<BoxCollider>().enabled = true;
        buttonNext.GetComponent<BoxCollider>().enabled = true;
        buttonBack.GetComponent<BoxCollider>().enabled = true;
        buttonBack.gameObject.SetActive(true);
        buttonBack.GetComponent<UITweener>().ResetToBeginning();
        buttonBack.GetComponent<UITweener>().PlayForward();
    }
    public void OnOpen()
    {
        DisplayInfo();
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion(AudionClipName.Victory2.ToString());
    }

    /// <summary>
    /// 请求视频广告
    /// </summary>
    public void ShowAds()
    {
        string levelID = string.Empty;
        if (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl)
        {
            levelID = CustomEditorLevelManager.instance.cusLevelInfo.levelGUID;
        }
        else
        {
            levelID = Singleton<LevelMgr>.Instance.curLevel.ID.ToString();
        }
        // On success the stored ads reward type is cleared to 0 and the ads button is hidden.
        AdsRewardPanel.OpenAdsRewardPanel(Singleton<LevelMgr>.Instance.adsRewardType
            , (isOk) =>
            {
                if (isOk)
                {
                    Singleton<LevelMgr>.Instance.adsRewardType = 0;
                    adsObj.SetActive(false);
                }
            });
    }

    private void PlayCompleteUIAnim()
    {
        animator.enabled = true;
        // Playing Temp and stepping the animator one second forces a state change, so the
        // following Play restarts UI_Complete_Anima even if it was already the current state.
        animator.Play("Temp");
        animator.Update(1);
        animator.Play("UI_Complete_Anima");
        if (SingletonMonoBehaviour<GameMgr>.Instance.isOpenActivity && Singleton<PlayerMgr>.Instance.isInternet)
        {
            // Any earlier timer is removed first so that repeated opens don't stack. The socks
            // then appear after 0.5 s, and only when the activity is open and the player is
            // online.
            Singleton<TimerManager>.Instance.RemoveTimer(timer);
            timer = Singleton<TimerManager>.Instance.AddTimer(0.5f, () =>
            {
                festivalSpawn.ShowSocks();
            }, Utility.Timer.TimerType.Suspendable, 1);
        }
    }

    public void OnHided()
    {
        if (curPoolObj != null)
        {
            // The pooled object is recycled if one is held, and both level sections are hidden so
            // the next DisplayInfo chooses again.
            Singleton<ObjectPoolManager>.Instance.Recycle(curPoolObj);
        }
        eLevel.SetActive(false);
        sLevel.SetActive(false);
    }

    public void Switch(bool isOpen)
    {
        gameObject.SetActive(isOpen);
        if (isOpen)
        {
            OnOpen();
        }
        else
        {
            OnHided();
        }
    }
}
