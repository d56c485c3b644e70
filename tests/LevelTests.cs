using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;
using Xunit;

// The level at run time and walking, on the level files, from the game's own start.
public class LevelTests : GameTest
{
    static CharacterControl Cc
    {
        get { return Ctrl.characterControl; }
    }

    /// <summary>
    /// Starts the game and clicks the level's intro away, so the character may move.
    /// </summary>
    static void Play()
    {
        Run(() => LevelLoaded());
        Click("PNStart", "OnClickScreen");
        Run(() => !Cc.canNotMove);
    }

    /// <summary>
    /// Presses and releases the mouse on the screen point of a world cell.
    /// </summary>
    static void Tap(float x, float y)
    {
        Vector3 screen = CurrMainCamera.mainCamera.WorldToScreenPoint(new Vector3(x, y, 0));
        Input.SetMouse(screen, true);
        EngineLoop.Frame();
        Input.SetMouse(screen, false);
        EngineLoop.Frame();
    }

    static void Walk(float x, float y)
    {
        Tap(x, y);
        Run(() => !Cc.pathControl.isPathing);
    }

    /// <summary>
    /// Drags a block from the block button to a cell, as NGUI sends the drag.
    /// </summary>
    internal static void PlaceBlock(float x, float y)
    {
        GameObject button = GameObject.Find("BlockBtn");
        Input.SetMouse(CurrMainCamera.mainCamera.WorldToScreenPoint(new Vector3(x, y, 0)), false);
        UICamera.Notify(button, "OnDragStart", null);
        UICamera.Notify(button, "OnDrag", Vector2.zero);
        UICamera.Notify(button, "OnDragEnd", null);
        EngineLoop.Frame();
    }

    /// <summary>
    /// A new cube (the level's block) put into the level at a cell through CubeControl.
    /// </summary>
    static Cube NewCube(float x, float y)
    {
        GameObject go = Object.Instantiate(Ctrl.CurrentBlock, new Vector3(x, y, 0), Quaternion.identity);
        go.SetActive(true);
        Ctrl.cubeCtrl.PlaceCube(go.transform);
        return go.GetComponent<Cube>();
    }

    static Cube CubeAt(float x, float y)
    {
        return Ctrl.cubeCtrl.allCubeList.First(c => (Vector2)c.transform.position == new Vector2(x, y));
    }

    static Platform Pla(float x, float y)
    {
        return CubeAt(x, y).onwerPlatform;
    }

    static int Effects(string name)
    {
        return Object.FindObjectsOfType<StandFx>().Count(fx => fx.poolObjName == name);
    }

    static int Gold()
    {
        return Singleton<PlayerMgr>.Instance.GoldMgr.GetGoldCount();
    }

    [Fact]
    public void EnteringLevelOnePlacesItsFileAndAPlacedCubeJoinsItsPlatform()
    {
        StartGame();
        LevelCtrl ctrl = Ctrl;
        Assert.Equal("Level_1", ctrl.LevelData.name);
        Assert.Equal(new Vector2(0, 1), (Vector2)ctrl.Player.transform.position);
        foreach (BaseData data in ctrl.LevelData.baseDataList.Where(d => d.unit != MapUnit.Block))
        {
            Assert.Contains(ctrl.objList, o => o.baseData == data && (Vector2)o.transform.position == data.position);
        }
        // Each run of cubes is one platform; the grid knows each cube and the coin.
        Assert.Equal(3, ctrl.plaControl.platforms.Count);
        Assert.Equal(4, Pla(0, 0).myCubes.Count);
        Assert.Same(Pla(5, 2), Pla(6, 2));
        Assert.All(ctrl.cubeCtrl.allCubeList, c => Assert.True(ctrl.gridInfo.IsCubeOccupy(c.transform.position)));
        Assert.True(ctrl.gridInfo.IsCoinOccupy(2, 1));

        Cube cube = NewCube(4, 0);
        Assert.Same(Pla(0, 0), cube.onwerPlatform);
        Assert.Equal(5, Pla(0, 0).myCubes.Count);
        Assert.True(ctrl.gridInfo.IsCubeOccupy(4, 0));
        ctrl.cubeCtrl.RemoveCube(cube);
        Assert.Equal(4, Pla(0, 0).myCubes.Count);
        Assert.False(ctrl.gridInfo.IsCubeOccupy(4, 0));
    }

    [Fact]
    public void PlacedCubesMergeOrMakePlatformsAndRemovedOnesSplitThem()
    {
        StartGame();
        PlatformControl plas = Ctrl.plaControl;
        Cube alone = NewCube(8, 0);
        Assert.Equal(4, plas.platforms.Count);
        Assert.Single(alone.onwerPlatform.myCubes);
        Cube between = NewCube(9, 0);
        Assert.Equal(3, plas.platforms.Count);
        Assert.Same(alone.onwerPlatform, Pla(12, 0));
        Assert.Equal(new[] { 8f, 9f, 10f, 11f, 12f }, Pla(12, 0).myCubes.Select(c => c.transform.position.x));

        // A middle cube taken out: two platforms once the platforms are read again.
        Ctrl.cubeCtrl.RemoveCube(CubeAt(10, 0));
        plas.FindPlatformLink();
        Assert.Equal(2, between.onwerPlatform.myCubes.Count);
        Assert.Equal(2, Pla(11, 0).myCubes.Count);
        Assert.NotSame(between.onwerPlatform, Pla(11, 0));

        // A block dragged back leaves its platform and the grid and is destroyed.
        Ctrl.cubeCtrl.DragCubeBack(alone.gameObject);
        EngineLoop.Frame();
        Assert.True(alone == null);
        Assert.False(Ctrl.gridInfo.IsCubeOccupy(8, 0));
        Assert.Single(between.onwerPlatform.myCubes);

        // A hidden cube leaves its platform and the grid.
        Ctrl.cubeCtrl.HideCube(CubeAt(5, 2).transform);
        Assert.Null(CubeAt(5, 2).onwerPlatform);
        Assert.False(Ctrl.gridInfo.IsCubeOccupy(5, 2));
        Assert.Single(Pla(6, 2).myCubes);

        // A covered cube can't be stood on: its platform splits around it.
        NewCube(1, 1);
        plas.FindPlatformLink();
        Assert.Null(CubeAt(1, 0).onwerPlatform);
        Assert.NotSame(Pla(0, 0), Pla(2, 0));
    }

    [Fact]
    public void PlatformsLinkWithinTheCharactersReachAndNeverThroughACube()
    {
        StartGame();
        PlatformControl plas = Ctrl.plaControl;
        PlatformLink up = plas.links[Pla(0, 0)].Single();
        Assert.Same(Pla(5, 2), up.to);
        Assert.Equal(new Vector2(3, 1), up.takeOff);
        Assert.Equal(new Vector2(5, 3), up.land);
        // Four cells across is beyond powerX.
        Assert.Empty(plas.links[Pla(10, 0)]);
        Assert.Null(PathFinding.Route(plas, Pla(0, 0), Pla(10, 0)));

        NewCube(8, 1);
        plas.FindPlatformLink();
        Assert.Equal(3, PathFinding.Route(plas, Pla(0, 0), Pla(10, 0)).Count);

        // A cube between two platforms at one height: over it, not through it.
        Cube wall = NewCube(11, 1);
        plas.FindPlatformLink();
        List<PlatformLink> route = PathFinding.Route(plas, Pla(10, 0), Pla(12, 0));
        Assert.Equal(2, route.Count);
        Assert.Same(wall.onwerPlatform, route[0].to);

        // Two cells up is beyond a lower powerY.
        Cc.powerY = 1;
        plas.FindPlatformLink();
        Assert.Empty(plas.links[Pla(0, 0)]);
    }

    [Fact]
    public void TapOnTheGateCubeWalksThereOverTheCoinAndEndsTheLevel()
    {
        StartGame();
        Play();
        int gold = Gold();
        PlaceBlock(8, 1);
        Tap(12, 0);
        Run(() => UPDLevel.instance.pnComplete.gameObject.activeSelf);

        Assert.Equal(new Vector2(12, 1), Cc.PlayerPos);
        // The coin gives no gold; the first clear gives the panel's 30.
        Assert.Equal(gold + 30, Gold());
        Assert.False(Ctrl.gridInfo.IsCoinOccupy(2, 1));
        Assert.True(Ctrl.isPrefect);
        Assert.True(Ctrl.firstReward);
        Assert.Equal(GlobalConfig.TrophyType.Prefect, Singleton<LevelMgr>.Instance.curUlevel.curTrophy);
        LogicServer.Player player = Logic.players[GameSaveManager.Instance.localSettingData.playerGUID];
        Assert.Equal(2, player.data.passStoryLevel.Single(l => l.levelID == 1).levelState);
        Assert.True(GameSaveManager.Instance.Read());
        Assert.Equal(GlobalConfig.TrophyType.Prefect, GameSaveManager.Instance.gameData.ulevelList.Single(l => l.levelID == 1).curTrophy);
    }

    [Fact]
    public void TapsLeadingNowhereDoNotMoveAndPathsJumpTurnAndGoOverBlocks()
    {
        StartGame();
        Play();
        Tap(0, 0);
        Assert.Equal(0, Effects("eff_Common_Click_invalid"));
        Tap(8, 4);
        Tap(11, 0);
        Assert.False(Cc.pathControl.isPathing);
        Assert.Equal(new Vector2(0, 1), Cc.PlayerPos);
        Assert.Equal(2, Effects("eff_Common_Click_invalid"));
        Assert.Equal(0, Effects("eff_Common_Click_Effective"));

        Walk(3, 0);
        Assert.Equal(new Vector2(3, 1), Cc.PlayerPos);
        Walk(6, 2);
        Assert.Equal(new List<Vector2> { new Vector2(3, 1), new Vector2(5, 3), new Vector2(6, 3) }, Cc.pathFinding.tmpAblePath);
        Assert.Equal(new Vector2(6, 3), Cc.PlayerPos);
        Assert.True(Cc.facingRight);

        // Going back left the character turns round (AnimEvent), then jumps down.
        Walk(5, 2);
        Assert.Equal(new Vector2(5, 3), Cc.PlayerPos);
        Assert.False(Cc.facingRight);
        Assert.Equal(-1f, Cc.transform.localScale.x);
        Walk(1, 0);
        Assert.Equal(new Vector2(1, 1), Cc.PlayerPos);

        // A block put in the way is jumped onto and off, not walked through.
        PlaceBlock(2, 1);
        Walk(3, 0);
        Assert.Contains(new Vector2(2, 2), Cc.pathFinding.tmpAblePath);
        Assert.Equal(new Vector2(3, 1), Cc.PlayerPos);
    }

    [Fact]
    public void AnotherLevelReplacesTheRunningOneAndATapOnAFloatingCoinJumpsToIt()
    {
        StartGame();
        Singleton<LevelMgr>.Instance.EnterLevel(3);
        Play();
        Assert.Equal("Level_3", Ctrl.LevelData.name);
        Assert.Equal(8, Object.FindObjectsOfType<Cube>().Length);
        Assert.Single(Object.FindObjectsOfType<CharacterControl>());
        Walk(5, 2);
        Assert.Equal(new Vector2(5, 1), Cc.PlayerPos);
        int gold = Gold();
        Walk(5, 2);
        Assert.Equal(new List<Vector2> { new Vector2(5, 2), new Vector2(5, 1) }, Cc.pathFinding.tmpAblePath);
        Assert.Equal(new Vector2(5, 1), Cc.PlayerPos);
        Assert.Equal(gold, Gold());
    }

    [Fact]
    public void OfflineTheClearIsLoggedAndReplayRestoresTheLevelForAClearWithoutFirstReward()
    {
        StartOffline();
        Play();
        PlaceBlock(8, 1);
        Walk(12, 0);
        Run(() => UPDLevel.instance.pnComplete.gameObject.activeSelf);
        Assert.True(Ctrl.firstReward);

        Click("PNComplete", "Replay");
        Assert.Equal(new Vector2(0, 1), Cc.PlayerPos);
        Assert.Empty(Ctrl.BlockList);
        Assert.True(Ctrl.gridInfo.IsCoinOccupy(2, 1));
        Assert.Equal(3, Ctrl.plaControl.platforms.Count);
        Assert.True(Cc.canNotMove);

        Play();
        PlaceBlock(8, 1);
        Walk(12, 0);
        Run(() => UPDLevel.instance.pnComplete.gameObject.activeSelf);
        Assert.False(Ctrl.firstReward);
        List<SyncData.SyncBehaviorData> log = Singleton<SyncDataManager>.Instance.LoadSyncData().syncBehavior
            .FindAll(b => b.behaviorType == (int)SyncData.BehaviorType.StoryLevelClearing);
        Assert.Equal(2, log.Count);
        Assert.Equal(new[] { "1", "1", "True" }, log[0].param);
    }
}
