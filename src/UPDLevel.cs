/*
 * In-level UI panel that holds the level's inner panels and the hint control and relays between
 * them and LevelLifeTime's level controller. Init stores the live panel in the static instance,
 * which this class and UILevelTip use to reach it. After LevelLoadEnd, it shows the start panel,
 * or the HUD in guide mode, and closes the loading panel. The pause and ads panels stop the
 * character and pause the game, the pause and complete panels disable the main camera, and
 * BackToLevel reverses all three. Both replay and the return to the main menu first tear down the
 * hint tip.
 */
using UnityEngine;
using Utility;
using System.Collections.Generic;

public class UPDLevel : UIPanelDecorator
{
    public static UPDLevel instance;

    public PNLevel pnLevel;
    public PNPause pnPause;
    public PNComplete pnComplete;
    public PNStart pnStart;
    public PNTip pnTip;

    public PNAdFail pNAdFail;
    public PNSuggest pNSuggest;
    public PNPassless pNPassless;//通关界面
    public bool canNotDragBlock;
    public UILevelTip leveltip;

    public bool isAddCubes;    
   
    public void ResetInfo()
    {
        SwitchInnerPanel(pNPassless, false);
        SwitchInnerPanel(pnPause, false);
        pnLevel.ResetInfo();
    }
    /// <summary>
    /// Opens PN_Level as a popup from its bundle and casts the decorator to UPDLevel for the
    /// callback; closing the panel destroys it.
    /// </summary>
    public static void PanelSwitch(bool _flag, System.Action<UPDLevel> _callBack)
    {
        if (_flag)
            UIManager.Instance.OpenPanelFromBundle<UPDLevel>(
                "PN_Level", PanelOpenType.PopUp, false, (UIPanelDecorator pd) =>
                {
                    _callBack((UPDLevel)pd);
                });
        else UIManager.Instance.HidePanel("PN_Level", PanelHideType.Destroy);
    }


    //加载完成后设置当期UI于UIManager中的标识，作用为关卡切换时以供删除当前UI
    void EnterLevel(UIPanelDecorator obj)
    {
        UIManager.Instance.curUIOpenObj = obj.gameObject;
    }


    protected override void Init()
    {
        // Each Init overwrites the static instance, so it refers to the most recently opened
        // panel.
        instance = this;
        //默认显示关卡界面，方便历程走动
        pnLevel.gameObject.SetActive(true);
    }



    public void SwitchInnerPanel(IUIState uiState, bool isOpen)
    {
        uiState.Switch(isOpen);
    }


    /// <summary>
    /// 游戏种点击重新开始按钮
    /// </summary>
    public void RePlayLogic(IUIState uiState)
    {
        Socks.isHit = false;
        AudioManager.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        // Editor and guide levels replay without a stamina check, and the calling panel closes
        // only if the replay reports success. Story levels must pass the stamina check first; then
        // the panel closes, the loading panel shows, and the replay runs with no callback.
        if (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl || LevelLifeTime.Instance.levelCtrl is GuideLevelCtrl)
        {
            instance.ReplayCurrentLevel((isOk) =>
            {
                if (isOk)
                {
                    uiState.Switch(false);
                }
            });
        }
        else
        {
            //体力判断   
            PlayerMgr.Instance.StaminaMgr.CheckStaminaEnterLevel(LevelMgr.Instance.curLevel.ID, () =>
            {
                //进入体力的重玩埋点
                SyncDataManager.Instance.SendBehavior(SyncData.BehaviorType.RePlayLevel, new List<object>() { LevelMgr.Instance.curLevel.ID });

                //体力足够,关闭此界面
                uiState.Switch(false);
                //显示loading界面
                UIManager.Instance.loadingLevelPanel.ShowLoading();
                instance.ReplayCurrentLevel(null);
                // When a story level entry is being tracked, the replay is reported to TalkingData
                // as a failed mission.
                if (TalkingDtatTools.Instance.curStoryLevelEnterRequest != null)
                {
                    TDGAMission.OnFailed(TalkingDtatTools.Instance.curStoryLevelEnterRequest.levelId.ToString(), "重玩");
                }

            });
        }
    }



    //与PNStart中资源加载完成后进行通知通知关卡失败当前状态已准备就绪,Event监听时同时响应多次
    public void StartDispaly()
    {
        // LoadEnd removes this listener itself, so each call here covers a single LevelLoadEnd.
        EventManager.Instance.AddEventListener(EventID.LevelLoadEnd, LoadEnd);
    }


    //开关没有资源加载完成但其他状态已准备就绪
    public void StartDispalyLoadEnd()
    {
        // Runs the same end-of-load steps directly when there is no asset load to wait for;
        // LoadEnd ignores its argument, so null is passed.
        LoadEnd(null);
    }

    void LoadEnd(object[] obj)
    {
        // Even when instance is null, the loading panel still closes and the listener is removed.
        if (instance != null)
        {
            //当前关卡是否引导关卡
            if (!RTDataManager.Instance.isGuide)
            {
                isAddCubes = false;
                SwitchInnerPanel(pnStart, true);
            }
            else
            {
                SwitchInnerPanel(pnLevel, true);
            }
        }

        UIManager.Instance.loadingLevelPanel.CloseLoading();
        EventManager.Instance.RemoveEventListener(EventID.LevelLoadEnd, LoadEnd);
    }

    public void DisplayPausePanel()
    {
        LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = true;
        LevelLifeTime.Instance.levelCtrl.PauseGame();
        LevelLifeTime.Instance.levelCtrl.folCamera.mainCamera.enabled = false;
        SwitchInnerPanel(pnPause, true);
        pnLevel.ShowButtonAnim(false);
    }


    public void ShowPassless()
    {
        SwitchInnerPanel(pNPassless, true);
    }

    public void ShowAdsPanel()
    {
        LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = true;
        LevelLifeTime.Instance.levelCtrl.PauseGame();
        SwitchInnerPanel(pnTip, true);
    }

    /// <summary>
    /// 显示基础HUD
    /// </summary>
    public void ShowBaseInfo(System.Action callBack)
    {
        SwitchInnerPanel(pnLevel, true);
        pnLevel.ShowButtonAnim(true, callBack);
    }

    public void ShowLevelInfo(UILabel levelID, UILabel chapterName, UILabel passCount, UILabel lblStory, UISprite chapterIcon, UISprite chapterBlock, GameObject line)
    {
        string plot;
        string blockIconSprName;
        string blockSprName;

        // Editor levels take their name, story and type from the custom level info; other levels
        // use the current level's name, its plot text id, and -1 as the type for the sprite names.
        if (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl)
        {
            chapterName.text = LevelMgr.Instance.curCusLevelInfo.levelName;
            plot = LevelMgr.Instance.curCusLevelInfo.levelStory;
            GlobalConfig.LevelType _type = LevelMgr.Instance.curCusLevelInfo.levelTyp;
            blockIconSprName = ConvertArtName.GetBlockSprName(ConvertArtName.ArtNameType.Icon_Sign_Level, (int)_type);
            blockSprName = ConvertArtName.GetBlockSprName(ConvertArtName.ArtNameType.BlockSpr, (int)_type);
        }
        else
        {
            chapterName.text = LevelMgr.Instance.curLevelName;
            blockIconSprName = ConvertArtName.GetBlockSprName(ConvertArtName.ArtNameType.Icon_Sign_Level, -1);
            blockSprName = ConvertArtName.GetBlockSprName(ConvertArtName.ArtNameType.BlockSpr, -1);
            plot = RTDataManager.Instance.GetLanguageTxtById(LevelMgr.Instance.curLevel.plotText);
        }


        chapterIcon.spriteName = blockIconSprName;
        chapterIcon.MakePixelPerfect();
        chapterBlock.spriteName = blockSprName;

        // Shows the level's GoldNum, for example x 3.
        passCount.text = "x " + LevelLifeTime.Instance.levelCtrl.LevelData.GoldNum;

        // An empty plot hides both the story label and its divider line.
        if (plot != string.Empty)
        {
            lblStory.gameObject.SetActive(true);
            line.SetActive(true);
            lblStory.text = plot;
        }
        else
        {
            lblStory.gameObject.SetActive(false);
            line.SetActive(false);
        }
    }


    public void DisplayCompletePanel()
    {
        // The hint tip rows are cleared before the complete panel opens, so they do not remain
        // into the next level.
        leveltip.LevelEndCloseLevelTip();
        SwitchInnerPanel(pnComplete, true);
        LevelLifeTime.Instance.levelCtrl.folCamera.mainCamera.enabled = false;
        instance.pnLevel.ShowButtonAnim(false);
    }

    public void BackToLevel()
    {
        LevelLifeTime.Instance.levelCtrl.ContinueGame();
        LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = false;
        LevelLifeTime.Instance.levelCtrl.folCamera.mainCamera.enabled = true;
    }


    /// <summary>
    /// 回主菜单
    /// </summary>
    public void BackMainScene()
    {
        // The back button's collider is disabled first, so repeated clicks cannot start the exit
        // more than once.
        pnComplete.buttonBack.GetComponent<BoxCollider>().enabled = false;
        AudioManager.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        leveltip.LevelEndCloseLevelTip();
        StopAudio();
        LevelLifeTime.Instance.levelCtrl.FromLevel();
        LevelLifeTime.Instance.levelCtrl.BackMainScene();
    }

    void StopAudio()
    {
        AudioManager.Instance.StopBGM(AudioManager.Instance.currBGM);
    }

    public void ReplayCurrentLevel(System.Action<bool> callBack)
    {
        // Clears the hint tip and resumes the game, the character and the camera before the level
        // controller replays; callBack receives the replay result.
        leveltip.LevelEndCloseLevelTip();
        BackToLevel();
        LevelLifeTime.Instance.levelCtrl.ReplayCurLevel(callBack);
    }

    /// <summary>
    /// 金币文本上的加号的点击事件
    /// </summary>
    public void GoldBtnClick()
    {
        SimpleShopPanel.OpenSimpleShop(SimpleShopPanel.Tab.CoinTab);
    }

    /// <summary>
    /// The stamina and hint buttons both open the shop on the item tab, while the gold button opens
    /// the coin tab.
    /// </summary>
    public void StaminaBtnClick()
    {
        SimpleShopPanel.OpenSimpleShop(SimpleShopPanel.Tab.ItemTab);
    }

    public void TipBtnClick()
    {
        SimpleShopPanel.OpenSimpleShop(SimpleShopPanel.Tab.ItemTab);
    }


 
    public void ShowADFail()
    {
        SwitchInnerPanel(pNAdFail, true);
    }
}
