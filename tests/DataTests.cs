/*
 * Checks what survives quitting and starting again: language setting, player GUID, level progress,
 * stamina, gold, hints, and the offline behaviour log that goes out with the next login. Tests use
 * the base class's StartGame, StartOffline and Restart, so every assertion after a Restart reads
 * state rebuilt from the saved files rather than the objects set earlier. Progress gathers the
 * values a restart must bring back for comparison as whole arrays, and OfflineLog rereads the
 * stored sync data on each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SyncData;
using UnityEngine;
using Utility;
using Xunit;

public class DataTests : GameTest
{
    /// <summary>
    /// Resolved per access; a cached reference would keep the instance ClearGame discarded.
    /// </summary>
    static PlayerMgr Player
    {
        get { return Singleton<PlayerMgr>.Instance; }
    }

    // The level, stamina, gold and hints a restart is to give back.
    static int[] Progress()
    {
        return new[] { Singleton<LevelMgr>.Instance.curLevel.ID, Player.StaminaMgr.Stamina, Player.GoldMgr.GetGoldCount(), GameSaveManager.Instance.gameData.hintCount };
    }

    static List<SyncBehaviorData> OfflineLog()
    {
        return Singleton<SyncDataManager>.Instance.LoadSyncData().syncBehavior;
    }

    [Fact]
    public void FirstSettingsFollowTheSystemLanguageAndASavedGameResumes()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // Only the first start, with no setting file yet, reads the system language; the finally
        // puts the host culture back even if startup fails.
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try
        {
            StartOffline();
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        GameSaveManager save = GameSaveManager.Instance;
        string guid = save.localSettingData.playerGUID;
        Assert.Equal(LanguageSetting.German, save.localSettingData.languageSet);
        // An offline first start gives a GUID beginning with "None", which every later restart
        // must keep.
        Assert.StartsWith("None", guid);
        Assert.True(save.IsSaveExist());

        Player.GoldMgr.AddGold(7);
        save.gameData.hintCount = 2;
        Player.StaminaMgr.SetStamina(2);
        // Five minutes back, so the restored time can be checked against a one-second tolerance.
        DateTime staminaTime = DateTime.Now.AddSeconds(-300);
        Player.StaminaMgr.lastChangeTime = staminaTime;
        // Saved in one region's format and read in another's.
        CultureInfo region = CultureInfo.CurrentCulture;
        // Progress is made under German number and date formats and read back under US ones, so
        // the values must not depend on the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Singleton<LevelMgr>.Instance.OpenNextStage();

        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        try
        {
            Restart(false);
        }
        finally
        {
            CultureInfo.CurrentCulture = region;
        }
        save = GameSaveManager.Instance;
        Assert.Equal(guid, save.localSettingData.playerGUID);
        Assert.Equal(LanguageSetting.German, save.localSettingData.languageSet);
        // Opening the next stage from level 2 leaves level 3 current and unlocked after the
        // restart.
        Assert.Equal(3, Singleton<LevelMgr>.Instance.curLevel.ID);
        Assert.Equal(GlobalConfig.TrophyType.UnLock, Singleton<RTDataManager>.Instance.UD_Level[3].curTrophy);
        Assert.Equal(7, Player.GoldMgr.GetGoldCount());
        Assert.Equal(2, save.gameData.hintCount);
        Assert.Equal(2, Player.StaminaMgr.Stamina);
        Assert.True(Math.Abs((Player.StaminaMgr.lastChangeTime - staminaTime).TotalSeconds) < 1);

        // With the save deleted, progress starts over at level 1 with no gold, while the language
        // setting and the GUID, kept apart from it, remain.
        save.DeleteSave();
        Assert.False(save.IsSaveExist());
        Restart(false);
        Assert.Equal(1, Singleton<LevelMgr>.Instance.curLevel.ID);
        Assert.Equal(0, Player.GoldMgr.GetGoldCount());
        Assert.Equal(LanguageSetting.German, GameSaveManager.Instance.localSettingData.languageSet);
        Assert.Equal(guid, Player.playerGUID);
    }

    [Fact]
    public void StaminaRecoversOverTimeAndGatesEnteringALevel()
    {
        StartGame();
        StaminaMgr stamina = Player.StaminaMgr;
        // one point per 600 s, up to 5
        stamina.SetStamina(1);
        // From 1 point and 1250 s: two whole periods add 2, giving 3, and the 50 s left over stay
        // counted, so lastChangeTime moves to about 50 s ago; 49 to 52 allows for timing.
        stamina.lastChangeTime = DateTime.Now.AddSeconds(-1250);
        Assert.Equal(3, stamina.Stamina);
        Assert.InRange((DateTime.Now - stamina.lastChangeTime).TotalSeconds, 49, 52);
        // A day back would give far more than the cap, so stamina stops at 5.
        stamina.lastChangeTime = DateTime.Now.AddDays(-1);
        Assert.Equal(5, stamina.Stamina);

        int entered = 0;
        // Online, one point is spent on the server and on the client; the callback comes after the
        // answer, hence the wait.
        stamina.CheckStaminaEnterLevel(1, () => entered++);
        Run(() => entered == 1);
        Assert.Equal(4, Logic.players[Player.playerGUID].data.vit);
        Assert.Equal(4, stamina.Stamina);

        // Offline the entry goes through at once, spends the last point and is logged as
        // EnterLevel with the level number as text.
        Player.isInternet = false;
        stamina.SetStamina(1);
        stamina.CheckStaminaEnterLevel(2, () => entered++);
        Assert.Equal(2, entered);
        Assert.Equal(0, stamina.Stamina);
        SyncBehaviorData logged = Assert.Single(OfflineLog());
        Assert.Equal((int)BehaviorType.EnterLevel, logged.behaviorType);
        Assert.Equal("2", logged.param[0]);

        // At zero stamina the callback is not called and the ads reward panel opens on the next
        // frame.
        stamina.CheckStaminaEnterLevel(2, () => entered++);
        EngineLoop.Frame();
        Assert.Equal(2, entered);
        Assert.NotNull(GameObject.Find("AdsRewardPanel"));
    }

    [Fact]
    public void EnteringOrReplayingALevelSavesItAndTheStaminaSpent()
    {
        StartOffline();
        ScreenTests.BeginPlay();
        RewardTests.ClearAtGate();
        Click("PNComplete", "NextLevel");
        Run(() => LevelLoaded() && Singleton<LevelMgr>.Instance.curLevel.ID == 2);
        int[] played = Progress();
        // The entry into level 2 must already be saved, with no further step, when the game is
        // quit.
        Restart(false);
        Assert.Equal(played, Progress());

        Click("PN_Level", "DisplayPausePanel");
        Click("PNPause", "OnClickReplay");
        Run(() => LevelLoaded() && UPDLevel.instance.pnStart.gameObject.activeSelf);
        played = Progress();
        // Replaying spends stamina as well; played[1] is the stamina, expected to be 3 here.
        Assert.Equal(3, played[1]);
        Restart(false);
        Assert.Equal(played, Progress());
    }

    [Fact]
    public void LanguageDialogOfTheSettingsSwitchesTheTextsClosesOnTheBackKeyAndFollowsChangesMadeElsewhere()
    {
        StartGame();
        Assert.Equal("The path begins.", UPDLevel.instance.pnStart.lblStory.text);
        OpenMainScene();
        Click("UDPMain", "OnClickSetting");
        Click("LanguageSetUI", "OnOpen");
        // Half a second lets the dialog's tween finish before its state is read.
        EngineLoop.RunSeconds(0.5f);
        LanguageSetUI dialog = GameObject.Find("LanguageSetUI").GetComponent<LanguageSetUI>();
        // Every language is listed in enum order, and only the current one, English at first, is
        // toggled.
        Assert.Equal(Enum.GetValues<LanguageSetting>(), dialog.languages.Select(l => l.language));
        Assert.Equal(new[] { LanguageSetting.English }, dialog.languages.Where(l => l.toggle.value).Select(l => l.language));
        Assert.True(dialog.tmpMask.activeSelf);

        Click("German", "OnClickSelectLanguage");
        EngineLoop.RunSeconds(0.5f);
        // A hidden mask and zero alpha show the dialog has closed after the choice.
        Assert.False(dialog.tmpMask.activeSelf);
        Assert.Equal(0f, dialog.twObj.GetComponent<UIWidget>().alpha);
        Assert.Equal(new[] { LanguageSetting.German }, dialog.languages.Where(l => l.toggle.value).Select(l => l.language));
        // The choice is written to setting.save at once, as a JSON field.
        Assert.Contains("\"languageSet\":7", File.ReadAllText(DataPath + "/setting.save"));

        Click("SettingFrame", "CloseFrame");
        Click("UDPMain", "OnClickPlay");
        Run(() => LevelLoaded());
        Assert.Equal("Der Weg beginnt.", UPDLevel.instance.pnStart.lblStory.text);

        OpenMainScene();
        Click("UDPMain", "OnClickSetting");
        // A change made elsewhere, through RTDataManager, updates the toggles without the dialog
        // being opened.
        Singleton<RTDataManager>.Instance.ChangeLanguaSet(LanguageSetting.English);
        Assert.Equal(new[] { LanguageSetting.English }, dialog.languages.Where(l => l.toggle.value).Select(l => l.language));
        Click("LanguageSetUI", "OnOpen");
        EngineLoop.RunSeconds(0.5f);
        // The back key closes the dialog the same way a selection does.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.RunSeconds(0.5f);
        Assert.False(dialog.tmpMask.activeSelf);
        Assert.Equal(0f, dialog.twObj.GetComponent<UIWidget>().alpha);
        Assert.Equal("Stage 1", Singleton<RTDataManager>.Instance.GetLanguageTxtById(2001001));
    }

    [Fact]
    public void OfflineBehavioursAreAppliedWithTheNextLoginAndThenCleared()
    {
        StartGame();
        string guid = Player.playerGUID;
        // The first start was online; the offline restart makes this session log its behaviours
        // instead of sending them.
        Restart(false);
        Assert.False(Player.isInternet);
        Click("PN_Level", "DisplayPausePanel");
        Click("PNPause", "OnClickReplay");
        Run(() => LevelLoaded());
        // The start and the replay have each logged one entry by now.
        Assert.Equal(2, OfflineLog().Count);
        // A hint and a first clear.
        ScreenTests.BeginPlay();
        UPDLevel.instance.leveltip.TipBtn();
        Run(() => !LevelLifeTime.Instance.pauseGame);
        RewardTests.ClearAtGate();
        int[] played = Progress();

        Restart(true);
        Assert.Equal(guid, Player.playerGUID);
        Assert.Equal(played, Progress());
        var sent = JsonUtility.FromJson<SyncGameData>(Logic.players[guid].syncGameData).syncBehavior;
        Assert.Equal((int)BehaviorType.EnterLevel, sent[0].behaviorType);
        Assert.Equal((int)BehaviorType.RePlayLevel, sent[1].behaviorType);
        Assert.Equal("1", sent[1].param[0]);
        Assert.Empty(OfflineLog());
        Singleton<SyncDataManager>.Instance.SendBehavior(BehaviorType.HintLevel);
        Assert.Empty(OfflineLog());
    }

    [Fact]
    public void OfflineLogKeepsOneSaveOrRenamePerLevelAndDropsTheSaveOfADeletedLevel()
    {
        StartOffline();
        SyncDataManager log = Singleton<SyncDataManager>.Instance;
        // A second SaveLeve or AlaterLevelName for level A replaces the first of its type, so each
        // keeps only "second".
        foreach (BehaviorType type in new[] { BehaviorType.SaveLeve, BehaviorType.AlaterLevelName })
        {
            log.SendBehavior(type, new List<object> { "A", "first" });
            log.SendBehavior(type, new List<object> { "A", "second" });
        }
        // Deleting C is kept as an entry, while deleting B removes B's pending save and leaves no
        // entry of its own, so 3 remain.
        log.SendBehavior(BehaviorType.DeleteCusLevel, new List<object> { "C" });
        log.SendBehavior(BehaviorType.SaveLeve, new List<object> { "B" });
        log.SendBehavior(BehaviorType.DeleteCusLevel, new List<object> { "B" });

        List<SyncBehaviorData> entries = OfflineLog();
        Assert.Equal(3, entries.Count);
        Assert.Equal(new[] { "A", "second" }, entries[0].param);
        Assert.Equal((int)BehaviorType.AlaterLevelName, entries[1].behaviorType);
        Assert.Equal(new[] { "A", "second" }, entries[1].param);
        Assert.Equal((int)BehaviorType.DeleteCusLevel, entries[2].behaviorType);
        Assert.Equal("C", entries[2].param[0]);
    }

    [Fact]
    public void MailButtonShowsOneRowPerMailAndClosesTheList()
    {
        StartGame();
        // The mails exist before the main scene opens, so the list is built from them.
        Player.MailMgr.mailList.Add(new MailData { title = "Welcome", content = "Have fun" });
        Player.MailMgr.mailList.Add(new MailData { title = "Gift", content = "5 coins" });
        OpenMainScene();
        Click("UDPMain", "OnClickMail");

        Transform grid = GameObject.Find("MailView").GetComponent<MailView>().itemParent.transform;
        Assert.Equal(2, grid.childCount);
        MailItem second = grid.GetChild(1).GetComponent<MailItem>();
        Assert.True(second.gameObject.activeInHierarchy);
        Assert.Equal("Gift", second.title.text);
        Assert.Equal("5 coins", second.content.text);
        Assert.Equal("Have fun", grid.GetChild(0).GetComponent<MailItem>().content.text);
        // Rows follow the order the mails were added, at distinct positions; a second click on the
        // button closes the view.
        Assert.NotEqual(grid.GetChild(0).localPosition, grid.GetChild(1).localPosition);
        Click("UDPMain", "OnClickMail");
        Assert.Null(GameObject.Find("MailView"));
    }
}
