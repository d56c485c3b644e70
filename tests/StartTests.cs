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
        Assert.Equal(4, Singleton<PlayerMgr>.Instance.StaminaMgr.Stamina);

        // Online, the new account starts as the new game did and spends what was logged.
        Restart(true);
        Assert.True(Singleton<PlayerMgr>.Instance.isInternet);
        Assert.Equal(4, Singleton<PlayerMgr>.Instance.StaminaMgr.Stamina);
    }

    [Fact]
    public void ResetStartsAgainInTheSavedLevelAndLeavingReachesTheMainScene()
    {
        GameMgr game = StartGame();
        Singleton<LevelMgr>.Instance.SetCurLevel(3);
        GameSaveManager.Instance.SaveGameData();
        game.ResetGame();
        Run(() => LevelLoaded() && LevelLifeTime.Instance.levelCtrl.LevelData.name == "Level_3");
        Assert.Equal(3, Singleton<LevelMgr>.Instance.curLevel.ID);

        LevelLifeTime.Instance.levelCtrl.BackMainScene();
        Run(() => LevelLifeTime.Instance == null && GameObject.Find("PN_Loading_ToMain") == null);
        UDPMain main = UIManager.Instance.GetPanelDecorator<UDPMain>(false);
        Assert.True(main != null);
        Assert.True(GameObject.Find("PN_Level") == null || !GameObject.Find("PN_Level").activeInHierarchy);
        Click("UDPMain", "OnClickPlay");
        Run(() => LevelLoaded());
        Assert.Equal("Level_3", Ctrl.LevelData.name);
    }
}
