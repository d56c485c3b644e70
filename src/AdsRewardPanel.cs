/*
 * Shows a pop-up that offers one of three rewards. The static opener loads the panel from a bundle
 * and then calls ShowPanel, which stores the reward type and the caller's callback and reveals the
 * matching icon. For types 1 and 2, ShowTime also looks up the cooldown for shop id 21 or 20 and
 * runs a one-second countdown. SeeAds buys the item for the stored shop id, and a successful
 * purchase sets isReward and closes the panel. The close tween hides and destroys the panel first,
 * then passes isReward to the callback, and OnDestruct removes the countdown timer.
 */
using System;
using UnityEngine;
using Utility;
using Excel2Json;

public class AdsRewardPanel : UIPanelDecorator
{
    public GameObject coinObj;
    public GameObject vitObj;
    public GameObject hitObj;
    public UILabel countDown;
    public Transform twObj;
    /// <summary>
    /// Type 1 means stamina, 2 means a hint and 3 means coins; any other value shows no icon and
    /// grants nothing.
    /// </summary>
    private int rewardType;
    private Action<bool> callBack;
    /// <summary>
    /// This is the value the callback receives; ShowPanel resets it to false, so closing without a
    /// successful purchase reports false.
    /// </summary>
    private bool isReward;
    /// <summary>
    /// Only ShowTime sets this. For type 3 it keeps its earlier value, 0 on a new instance, when
    /// SeeAds reads it.
    /// </summary>
    private int shopId;
    private Utility.Timer timer;

    public static void OpenAdsRewardPanel(int rewardType, Action<bool> callBack)
    {
        SingletonMonoBehaviour<UIManager>.Instance.OpenPanelFromBundle("AdsRewardPanel", PanelOpenType.PopUp, false
            , (UIPanelDecorator upd) => {
                SingletonMonoBehaviour<UIManager>.Instance.OpenUICamareEvent();
                var adsReward = (AdsRewardPanel)upd;
                adsReward.ShowPanel(rewardType, callBack);
            });
    }


    protected override void OnDestruct()
    {
        base.OnDestruct();
        // The timer callback writes to countDown, so it must be removed before the label is gone.
        Singleton<TimerManager>.Instance.RemoveTimer(timer);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        Singleton<TweenerTools>.Instance.OpenTween(() => { }, twObj, true);
    }

    void ShowHint()
    {
        hitObj.SetActive(true);
        ShowTime(20);
    }

    /// <summary>
    /// The label is hidden when there is no cooldown record or the finish time has passed;
    /// otherwise it shows the remaining whole seconds and ticks down.
    /// </summary>
    void ShowTime(int id)
    {
        shopId = id;

        Proto.ShopCoolingTime time = Singleton<PlayerMgr>.Instance.GetShopCollingTime(id);
        if (time == null || time.finishTiem <= Singleton<SystemTime>.Instance.GetCurrMilliseconds())
        {
            countDown.gameObject.SetActive(false);
        }
        else
        {
            countDown.gameObject.SetActive(true);
            // Milliseconds become truncated seconds; for example, 90500 ms left gives (int)90.5 =
            // 90.
            int timeCount = (int)((time.finishTiem - Singleton<SystemTime>.Instance.GetCurrMilliseconds()) * 0.001f);
            countDown.text = timeCount.TimeLabel();
            // The timer ticks every second and decrements the captured local count. At 0 it shows
            // language text 1005041 and removes itself. It is stored in the field so that
            // OnDestruct can remove it too.
            timer = Singleton<TimerManager>.Instance.AddTimer(1, () =>
            {
                timeCount--;
                if (timeCount <= 0)
                {
                    countDown.text = Singleton<RTDataManager>.Instance.GetLanguageTxtById(1005041);
                    Singleton<TimerManager>.Instance.RemoveTimer(timer);
                }
                else
                {
                    countDown.text = timeCount.TimeLabel();
                }
            }, Utility.Timer.TimerType.Suspendable);
        }
    }

    void ShowVit()
    {
        vitObj.SetActive(true);
        ShowTime(21);
    }


    public void ShowPanel(int rewardType, Action<bool> callBack)
    {
        isReward = false;
        this.callBack = callBack;
        this.rewardType = rewardType;
        switch (rewardType)
        {
            case 1:
                ShowVit();
                break;
            case 2:
                ShowHint();
                break;
            case 3:
                coinObj.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void OnClickShop()
    {
        SimpleShopPanel.OpenSimpleShop(SimpleShopPanel.Tab.ItemTab);
    }

    public void SeeAds()
    {
        ShopConfig config = Singleton<ConfigDataManager>.Instance.GetConfigData<ShopConfig>(shopId);
        // Only a true result grants the reward and closes the panel; on failure the panel stays
        // open.
        Singleton<PlayerMgr>.Instance.playerItemMar.BuyItem(config, (bool isOk) =>
        {
            if (isOk)
            {
                isReward = true;
                CloseAds();
            }
        });
    }

    /// <summary>
    /// Grants 1 stamina, one hint or 100 gold by reward type, marks the panel as rewarded, shows
    /// bubble hint 3002009 and dispatches SomethingChanged so listeners refresh.
    /// </summary>
    void Reward()
    {
        switch (rewardType)
        {
            case 1:
                Singleton<PlayerMgr>.Instance.StaminaMgr.AddStamina(1);
                break;
            case 2:
                GameSaveManager.Instance.gameData.hintCount++;
                break;
            case 3:
                Singleton<PlayerMgr>.Instance.GoldMgr.AddGold(100);
                break;
            default:
                break;
        }
        isReward = true;
        BubblingHintPanel.ShowBubbilingHint(3002009, new string[] { });
        Singleton<EventManager>.Instance.DispatchEvent(EventID.SomethingChanged);
    }

    public void CloseAds()
    {
        // The callback runs inside the close tween's completion, after HidePanel, so the caller
        // learns the result only once the panel is hidden.
        Singleton<TweenerTools>.Instance.CloseTween(() =>
        {
            SingletonMonoBehaviour<UIManager>.Instance.HidePanel(this, PanelHideType.Destroy);
            if (callBack != null)
            {
                callBack(isReward);
            }
        }, twObj);
    }
}
