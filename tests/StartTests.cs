/*
 * Checks the game's start paths: a connected first start, an offline start that later goes online,
 * and a reset that resumes the saved level. It also checks that the main screen's play button is
 * gated by stamina. Each test starts through the GameTest helpers, then reads state from
 * singletons, the logic server's players and the save file under DataPath.
 */
using System.Linq;
using UnityEngine;
using Utility;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartLogsInSavesAndEntersLevelOne()
    {
        StartGame();
        PlayerMgr player = Singleton<PlayerMgr>.Instance;
        // An online start has a session, a server player under the local GUID, and a written
        // setting.save.
        Assert.True(player.isInternet);
        Assert.False(string.IsNullOrEmpty(player.session));
        Assert.Equal(1, Singleton<LevelMgr>.Instance.curLevel.ID);
        string guid = GameSaveManager.Instance.localSettingData.playerGUID;
        Assert.True(Logic.players.ContainsKey(guid));
        Assert.True(System.IO.File.Exists(DataPath + "/setting.save"));
    }
}

public class StartPathTests : GameTest
{
    [Fact]
    public void WithoutServerTheStartOffersOfflinePlayAndEntersLevelOne()
    {
        StartOffline();
        Assert.False(Singleton<PlayerMgr>.Instance.isInternet);
        Assert.Equal(1, Singleton<LevelMgr>.Instance.curLevel.ID);
        Click("PN_Level", "DisplayPausePanel");
        Click("PNPause", "OnClickReplay");
        // The offline replay leaves 4 stamina.
        Assert.Equal(4, Singleton<PlayerMgr>.Instance.StaminaMgr.Stamina);

        // Online, the new account starts as the new game did and spends what was logged.
        Restart(true);
        Assert.True(Singleton<PlayerMgr>.Instance.isInternet);
        Assert.Equal(4, Singleton<PlayerMgr>.Instance.StaminaMgr.Stamina);
    }

    [Fact]
    public void ResetClosesTheDialogsAndStartsAgainInTheSavedLevelAndPlayFromMainChecksStamina()
    {
        GameMgr game = StartGame();
        // Level 3 is made current and saved, and the shop is opened through the gold button before
        // the reset.
        Singleton<LevelMgr>.Instance.SetCurLevel(3);
        GameSaveManager.Instance.SaveGameData();
        Click("PN_Level", "GoldBtnClick");
        // The reset reloads straight into Level_3, and the shop panel no longer exists.
        game.ResetGame();
        Run(() => LevelLoaded() && LevelLifeTime.Instance.levelCtrl.LevelData.name == "Level_3");
        Assert.Equal(3, Singleton<LevelMgr>.Instance.curLevel.ID);
        Assert.Null(GameObject.Find("SimpleShopPanel"));

        LevelLifeTime.Instance.levelCtrl.BackMainScene();
        // Waits until both the level lifetime and the loading panel are gone before using the main
        // panel.
        Run(() => LevelLifeTime.Instance == null && GameObject.Find("PN_Loading_ToMain") == null);
        UDPMain main = UIManager.Instance.GetPanelDecorator<UDPMain>(false);
        Assert.True(main != null);
        Assert.True(GameObject.Find("PN_Level") == null || !GameObject.Find("PN_Level").activeInHierarchy);
        // No stamina: the stamina ads panel instead of the level.
        StaminaMgr stamina = Singleton<PlayerMgr>.Instance.StaminaMgr;
        // The count is kept so play can be restored after the zero-stamina check. Closing the ads
        // and playing again then loads Level_3, the saved level.
        int left = stamina.Stamina;
        stamina.SetStamina(0);
        Click("UDPMain", "OnClickPlay");
        Assert.True(GameObject.Find("Tw/Vit") != null);
        Assert.Null(LevelLifeTime.Instance);
        Click("AdsRewardPanel", "CloseAds");
        stamina.SetStamina(left);
        Click("UDPMain", "OnClickPlay");
        Run(() => LevelLoaded());
        Assert.Equal("Level_3", Ctrl.LevelData.name);
    }
}
