/*
 * Drives a started level through its screens by calling UI handlers by object name and method,
 * stepping frames and waiting on conditions. It then checks the scene, the local save and the
 * logic server's player record. Each test begins from StartGame or StartOffline, and BeginPlay
 * then clears the intro so taps and buttons act on a level in play. Hint counts are checked both
 * in the save data and on the server player, and a re-read of the save confirms what was written.
 */
using System.Linq;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>
/// The level's screens (intro, pause, replay, back to main), the hint, the assist line and
/// the perfect-pass text.
/// </summary>
public class ScreenTests : GameTest
{
    /// <summary>
    /// Read through the singleton on each access rather than held, so the test sees whatever
    /// gameData the manager holds at that moment, including after Read().
    /// </summary>
    static GameData Save
    {
        get { return GameSaveManager.Instance.gameData; }
    }

    /// <summary>
    /// A tap on a point of the level, as a finger gives it.
    /// </summary>
    internal static void Tap(Vector3 world)
    {
        // Converts through the main camera so the tap lands where that world point is drawn on
        // screen.
        Vector3 screen = CurrMainCamera.mainCamera.WorldToScreenPoint(world);
        // Press and release go in separate frames: one frame with the button held, then one with
        // it released.
        Input.SetMouse(screen, true);
        EngineLoop.Frame();
        Input.SetMouse(screen, false);
        EngineLoop.Frame();
    }

    /// <summary>
    /// Clicks the intro away and waits until the character may move.
    /// </summary>
    internal static void BeginPlay()
    {
        Click("PNStart", "OnClickScreen");
        // Waiting on canNotMove lets the calls after BeginPlay act on a character that is free to
        // move.
        Run(() => !LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove);
    }

    static int ShownTipMarks()
    {
        // FindObjectsOfType skips inactive objects, so only tip marks currently shown are counted.
        return Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name.StartsWith("TipBlock"));
    }

    [Fact]
    public void IntroClickPauseResumeAndBackToMain()
    {
        StartGame();
        PNStart intro = UPDLevel.instance.pnStart;
        Assert.Equal("1-1", intro.chapterName.text);
        Assert.Equal("The path begins.", intro.lblStory.text);
        Assert.Equal("x 1", intro.passCount.text);
        // The character is held while the intro is up.
        Assert.True(Ctrl.characterControl.canNotMove);
        BeginPlay();
        Assert.False(intro.gameObject.activeSelf);
        Assert.True(Ctrl.folCamera.isStart);

        // The pause comes right after the tap, so 30 frames with no change in position show the
        // walk is held. After Continue the player finishes at (3,1), one unit above the tapped
        // point.
        Tap(new Vector3(3, 0));
        Click("PN_Level", "DisplayPausePanel");
        Vector3 stopped = Ctrl.Player.transform.position;
        EngineLoop.RunFrames(30);
        Assert.Equal(stopped, Ctrl.Player.transform.position);
        // Pausing disables the follow camera's main camera, and Continue enables it again.
        Assert.False(Ctrl.folCamera.mainCamera.enabled);
        Click("PNPause", "OnClickContinue");
        Run(() => Ctrl.Player.transform.position == new Vector3(3, 1));
        Assert.True(Ctrl.folCamera.mainCamera.enabled);

        Click("PN_Level", "DisplayPausePanel");
        Click("PNPause", "OnClickBack");
        // Back leaves the level: the main panel appears, and the level lifetime singleton and the
        // level panel are gone.
        Run(() => GameObject.Find("UDPMain") != null);
        Assert.Null(LevelLifeTime.Instance);
        Assert.Null(GameObject.Find("PN_Level"));
    }

    [Fact]
    public void ReplaySpendsStaminaExceptOnGuideLevels()
    {
        StartGame();
        LogicServer.Player player = Logic.players[GameSaveManager.Instance.localSettingData.playerGUID];
        // The server player is found by the locally saved GUID; vit 1 allows exactly one replay.
        player.data.vit = 1;
        BeginPlay();
        Tap(new Vector3(3, 0));
        Run(() => Ctrl.Player.transform.position == new Vector3(3, 1));
        Click("PN_Level", "DisplayPausePanel");
        Click("PNPause", "OnClickReplay");
        // The replay costs that one point: vit and the stamina manager both reach 0, the player is
        // back at (0,1), and the intro shows again with the pause panel closed.
        Run(() => UPDLevel.instance.pnStart.gameObject.activeSelf);
        Assert.Equal(0, player.data.vit);
        Assert.Equal(0, Singleton<PlayerMgr>.Instance.StaminaMgr.Stamina);
        Assert.Equal(new Vector3(0, 1), Ctrl.Player.transform.position);
        Assert.False(UPDLevel.instance.pnPause.gameObject.activeSelf);

        // No stamina left: the stamina ads panel instead of a replay.
        BeginPlay();
        Click("PN_Level", "DisplayPausePanel");
        Click("PNPause", "OnClickReplay");
        // With vit at 0 the ads panel opens, the pause panel stays up and no intro is shown.
        Assert.True(GameObject.Find("Tw/Vit") != null);
        Assert.True(UPDLevel.instance.pnPause.gameObject.activeSelf);
        Assert.False(UPDLevel.instance.pnStart.gameObject.activeSelf);

        // A guide level replays without the check and without the intro.
        Singleton<RTDataManager>.Instance.isGuide = true;
        // Entering a level with isGuide set loads a GuideLevelCtrl. Its replay keeps vit at 0,
        // shows no intro and leaves the character free.
        Singleton<LevelMgr>.Instance.EnterLevel(1);
        Run(() => LevelLoaded() && Ctrl is GuideLevelCtrl);
        Click("PN_Level", "DisplayPausePanel");
        Click("PNPause", "OnClickReplay");
        Assert.False(UPDLevel.instance.pnPause.gameObject.activeSelf);
        Assert.False(UPDLevel.instance.pnStart.gameObject.activeSelf);
        Assert.False(Ctrl.characterControl.canNotMove);
        Assert.Equal(0, player.data.vit);
    }

    [Fact]
    public void HintOnlineSpendsOneShowsTheTipAndTheLevelEndClosesIt()
    {
        StartGame();
        LogicServer.Player player = Logic.players[GameSaveManager.Instance.localSettingData.playerGUID];
        BeginPlay();
        // The HUD's hint button (its click calls the tip on its hidden object).
        Click("BtnTip", "OnClick");
        // One hint is spent, leaving 4 in both the save and the server player.
        Run(() => Save.hintCount == 4);
        Assert.Equal(4, player.data.hintCount);
        // Waits for the game to be unpaused, then for a tip mark at (8,1).
        Run(() => !LevelLifeTime.Instance.pauseGame);
        Run(() => Object.FindObjectsOfType<SpriteRenderer>().Any(r => r.name.StartsWith("TipBlock") && r.transform.position == new Vector3(8, 1)));
        // The normal level type is recorded in guideHint, and one GuideBasic object is present.
        Assert.Contains((int)GlobalConfig.LevelType.Normal, Singleton<LevelMgr>.Instance.guideHint);
        Assert.Single(Object.FindObjectsOfType<GuideBasic>());

        // Once per level: another click spends nothing.
        Click("BtnTip", "OnClick");
        EngineLoop.RunFrames(30);
        Assert.Equal(4, player.data.hintCount);
        Assert.Equal(4, Save.hintCount);
        // Reading the save back from storage still gives 4, so the spent hint was written out.
        GameSaveManager.Instance.Read();
        Assert.Equal(4, Save.hintCount);

        // Calling the gate's enter directly ends the level. Once the complete panel shows, no tip
        // mark remains.
        Object.FindObjectOfType<Gate>().OnPlayerEnter();
        Run(() => UPDLevel.instance.pnComplete.gameObject.activeSelf);
        Assert.Equal(0, ShownTipMarks());
    }

    [Fact]
    public void HintOfflineLogsItBalanceArrowsAndNoneLeftOpensAds()
    {
        StartOffline();
        // Level 2 is a Balance level; the wait checks its type before play.
        Singleton<LevelMgr>.Instance.EnterLevel(2);
        Run(() => LevelLoaded() && Ctrl.LevelData.LevelType == GlobalConfig.LevelType.Balance);
        BeginPlay();
        UILevelTip tip = UPDLevel.instance.leveltip;
        // Called directly rather than by click. Offline, the spend is logged as a HintLevel
        // behavior in the sync data.
        tip.TipBtn();
        Run(() => !LevelLifeTime.Instance.pauseGame);
        Assert.Equal(4, Save.hintCount);
        Assert.Contains(Singleton<SyncDataManager>.Instance.LoadSyncData().syncBehavior, b => b.behaviorType == (int)SyncData.BehaviorType.HintLevel);
        // One tip row with one right-hand sign: one arrow, on the left, without a count.
        Assert.True(tip.gameObject.activeSelf);
        Transform row = tip.LineParent.transform;
        Assert.Equal(1, row.childCount);
        Assert.Equal(new Vector3(-41, 0), row.GetChild(0).localPosition);
        Assert.Equal(1, ShownTipMarks());

        // The level's end closes the tip and its arrows.
        Object.FindObjectOfType<Gate>().OnPlayerEnter();
        Run(() => UPDLevel.instance.pnComplete.gameObject.activeSelf);
        // The checks follow one more frame after the complete panel shows.
        EngineLoop.Frame();
        Assert.False(tip.gameObject.activeSelf);
        Assert.Equal(0, row.childCount);
        Assert.Equal(0, ShownTipMarks());

        // None left: the hint ads panel.
        Click("PNComplete", "Replay");
        BeginPlay();
        // With the count forced to 0, TipBtn opens the hint ads panel and the count stays at 0.
        Save.hintCount = 0;
        tip.TipBtn();
        Assert.True(GameObject.Find("Tw/Hint") != null);
        Assert.Equal(0, Save.hintCount);
    }

    [Fact]
    public void AssistLineTogglesAndPerfectPassTextTypesOut()
    {
        StartGame();
        BeginPlay();
        // Each click flips the assist line, and FromUIClick follows its state.
        Click("BtnAssistLine", "SwitchAssistLine");
        Assert.True(LevelLifeTime.Instance.AssistLine.activeSelf);
        Assert.True(LevelLifeTime.Instance.FromUIClick);
        Click("BtnAssistLine", "SwitchAssistLine");
        Assert.False(LevelLifeTime.Instance.AssistLine.activeSelf);
        Assert.False(LevelLifeTime.Instance.FromUIClick);

        UITextLogic logic = new UITextLogic();
        string desc = logic.GetPftPssDesc();
        // The level's perfect-pass text holds a five-underscore blank in place of the block count.
        Assert.Equal("Get 1 coins with _____ blocks", desc);
        UILabel label = UPDLevel.instance.pnStart.levelID;
        // Cleared first, so its final text is only what the animation wrote.
        label.text = "";
        bool done = false;
        // The coroutine runs on the level lifetime object, and Run waits for its callback to set
        // done. The typed result drops the underscores and keeps both spaces around them: "with
        // _____ blocks" ends as "with  blocks".
        LevelLifeTime.Instance.StartCoroutine(logic.ShoTxtWithAnim(() => done = true, desc.ToCharArray(), label));
        Run(() => done);
        Assert.Equal("Get 1 coins with  blocks", label.text);
    }
}
