/*
 * Drives block building end to end by sending simulated NGUI drags and taps into a started level,
 * then checks the block list, grid lookups, platform membership and the HUD counter. Each test
 * calls Play first; Drag and Tap then step the engine loop one frame per move so the game reacts
 * as it would to a real touch. LooseBlocks compares block objects in the scene against the
 * controller's list, which is how the tests catch a dropped block that is being discarded rather
 * than kept.
 */
using UnityEngine;
using Utility;
using Xunit;

public class BuildingTests : GameTest
{
    /// <summary>
    /// Read on every access instead of cached, so it follows whichever level UI is current after a
    /// replay or a restart.
    /// </summary>
    static PNLevel Hud
    {
        get { return UPDLevel.instance.pnLevel; }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this is null whenever the button is hidden.
    /// </summary>
    static GameObject Btn
    {
        get { return GameObject.Find("BlockBtn"); }
    }

    /// <summary>
    /// Starts the game in the given level and clicks its intro away.
    /// </summary>
    static void Play(int level)
    {
        StartGame();
        // A fresh game starts in level 1, so only other levels are entered; the wait also checks
        // the ID so the old level's controller is not taken for the new one.
        if (level != 1)
        {
            Singleton<LevelMgr>.Instance.EnterLevel(level);
            Run(() => LevelLoaded() && Singleton<LevelMgr>.Instance.curLevel.ID == level);
        }
        BeginGame();
    }

    static void BeginGame()
    {
        // Click fails when its object can't be found, so the start panel must be showing first.
        Run(() => UPDLevel.instance.pnStart.gameObject.activeSelf);
        Click("PNStart", "BeginGame");
        // Control returns only once the character may move, so later drags land in a playable
        // level.
        Run(() => !Ctrl.characterControl.canNotMove);
    }

    /// <summary>
    /// NGUI's events for a drag of an object over level cells, released over endOver.
    /// </summary>
    static void Drag(GameObject go, GameObject endOver, params Vector2[] cells)
    {
        // Press and drag start are sent while the source is hovered, as a real touch on it would
        // be.
        UICamera.hoveredObject = go;
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnDragStart", null);
        foreach (Vector2 cell in cells)
        {
            // Each cell is a world position turned into the mouse's screen point; clearing the
            // hover makes the drag read as over the level, not over a widget.
            Input.mousePosition = Camera.main.WorldToScreenPoint(cell);
            UICamera.hoveredObject = null;
            UICamera.Notify(go, "OnDrag", Vector2.one);
            EngineLoop.Frame();
        }
        // Passing the button here reproduces dropping back onto it; null means a release over the
        // level.
        UICamera.hoveredObject = endOver;
        UICamera.Notify(go, "OnDrag", Vector2.zero);
        UICamera.Notify(go, "OnDragEnd", null);
        UICamera.Notify(go, "OnPress", false);
        UICamera.hoveredObject = null;
    }

    /// <summary>
    /// A press frame then a release frame at one screen point, making one click.
    /// </summary>
    static void Tap(Vector2 cell)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(cell);
        Input.SetMouse(screen, true);
        EngineLoop.Frame();
        Input.SetMouse(screen, false);
        EngineLoop.Frame();
    }

    /// <summary>
    /// Null for an empty cell or for one holding something other than a Cube, because of the as
    /// cast.
    /// </summary>
    static Cube CubeAt(float x, float y)
    {
        return Ctrl.gridInfo.GetGridInfo(new Vector2(x, y)) as Cube;
    }

    /// <summary>
    /// Example: one placed block plus one being discarded gives 2 scene blocks minus 1 listed, so
    /// 1.
    /// </summary>
    static int LooseBlocks()
    {
        return Object.FindObjectsOfType<BlockBase>().Length - Ctrl.BlockList.Count;
    }

    [Fact]
    public void ADragFromTheButtonPlacesABlockThatJoinsThePlatformAndCounts()
    {
        Play(1);
        // The drag passes (8,3) but only the release cell (4,0) gets the block, which joins the
        // platform of (3,0), raising it to 5 cubes, and the counter goes from 1 to 0.
        Drag(Btn, null, new Vector2(8, 3), new Vector2(4, 0));
        Assert.Single(Ctrl.BlockList);
        Cube block = CubeAt(4, 0);
        Assert.Same(Ctrl.BlockList[0].gameObject, block.gameObject);
        Assert.Null(CubeAt(8, 3));
        Assert.Same(CubeAt(3, 0).onwerPlatform, block.onwerPlatform);
        Assert.Equal(5, block.onwerPlatform.myCubes.Count);
        Assert.Equal("0", Hud.cubeNum.text);
    }

    [Fact]
    public void ABlockOnOneHalfSlidesTheHalvesWithInputBlockedThenRebuildsThePlatforms()
    {
        Play(2);
        // A block at (3,3) on level 2 sets the halves sliding; NGUI input and the character stay
        // locked until balancing ends.
        Drag(Btn, null, new Vector2(3, 3));
        Assert.True(UICamera.ignoreAllEvents && Ctrl.characterControl.canNotMove);
        Run(() => !Ctrl.BalanceCtrl.balancing);
        Assert.False(UICamera.ignoreAllEvents || Ctrl.characterControl.canNotMove);
        // After the slide the character stands at (0,3), that cell holds no cube, and the block
        // has moved down to (3,2) on the platform of (0,2).
        Assert.Equal(new Vector3(0, 3, 0), Ctrl.Player.transform.position);
        Assert.NotNull(CubeAt(5, 8));
        Assert.Null(CubeAt(0, 3));
        Assert.Same(CubeAt(0, 2).onwerPlatform, Ctrl.BlockList[0].GetComponent<Cube>().onwerPlatform);
        Assert.Equal(new Vector3(3, 2, 0), Ctrl.BlockList[0].transform.position);
    }

    [Fact]
    public void DragsBackOntoTheButtonOntoATakenCellOrTooFarFromTheLimitAreRemoved()
    {
        Play(1);
        Platform platform = CubeAt(3, 0).onwerPlatform;
        // Releasing over the button takes the block back; the extra frame lets that finish before
        // the next drag.
        Drag(Btn, Btn, new Vector2(4, 0));
        EngineLoop.Frame();
        // Back from under a cube, where its own platform rejects it.
        Drag(Btn, Btn, new Vector2(4, 0), new Vector2(5, 1));
        // Dropped on a cube or on the character's cell, where it can't stand.
        foreach (Vector2 taken in new[] { new Vector2(3, 0), new Vector2(0, 1) })
        {
            // Each rejected drop leaves exactly one loose block right after release, which
            // disappears over later frames, not at once.
            Drag(Btn, null, taken);
            Assert.Equal(1, LooseBlocks());
            Run(() => LooseBlocks() == 0);
        }
        Assert.Empty(Ctrl.BlockList);
        // Moving the limit marker to (8,1) makes (4,0) too far, so that drop is rejected too,
        // while (8,1) itself is accepted afterwards.
        Hud.blockLimitPos = new Vector3(8, 1, 0);
        Drag(Btn, null, new Vector2(4, 0));
        Assert.Equal(1, LooseBlocks());
        Run(() => LooseBlocks() == 0);
        Assert.Empty(Ctrl.BlockList);
        Assert.Null(CubeAt(4, 0));
        // No rejected drop changed the platform, locked the character or spent a block.
        Assert.Equal(4, platform.myCubes.Count);
        Assert.False(Ctrl.characterControl.canNotMove);
        Assert.Equal("1", Hud.cubeNum.text);

        Drag(Btn, null, new Vector2(8, 1));
        Assert.NotNull(CubeAt(8, 1));
    }

    [Fact]
    public void WhenThePerfectCountIsUsedUpTheAdsPanelOpensAndAWatchedVideoHandsOutMore()
    {
        Play(1);
        // The first block spends the only one; the second drag opens the tip panel instead of
        // creating a block.
        Drag(Btn, null, new Vector2(4, 0));
        Drag(Btn, null, new Vector2(8, 1));
        Assert.True(UPDLevel.instance.pnTip.gameObject.activeSelf);
        Assert.Single(Ctrl.BlockList);
        Assert.Equal(0, LooseBlocks());

        // The video is available by default from the base setup; watching it sets the counter to
        // 98 and placing works again.
        Click("PNTip", "OnClickAdd");
        Run(() => !UPDLevel.instance.pnTip.gameObject.activeSelf);
        Assert.Equal("98", Hud.cubeNum.text);
        Drag(Btn, null, new Vector2(8, 1));
        Assert.Equal(2, Ctrl.BlockList.Count);
    }

    [Fact]
    public void ASleepLevelsBlockIsNotHandedOut()
    {
        // Level 4 hands out nothing: no block object, no tip panel, and the character stays free.
        Play(4);
        Drag(Btn, null, new Vector2(6, 1));
        Assert.Empty(Object.FindObjectsOfType<BlockBase>());
        Assert.False(UPDLevel.instance.pnTip.gameObject.activeSelf);
        Assert.False(Ctrl.characterControl.canNotMove);
    }

    [Fact]
    public void AfterTheGateTheReplayHandsOutBlocksAgain()
    {
        Play(1);
        Drag(Btn, null, new Vector2(8, 1));
        // The tap at (12,0) reaches the gate; after Replay the list is empty and blocks are handed
        // out again.
        Tap(new Vector2(12, 0));
        Run(() => UPDLevel.instance.pnComplete.gameObject.activeSelf);
        Click("PNComplete", "Replay");
        BeginGame();
        Assert.Empty(Ctrl.BlockList);
        Drag(Btn, null, new Vector2(4, 0));
        Assert.Single(Ctrl.BlockList);
    }

    [Fact]
    public void AMoveWithinAHalfLeavesTheBalanceAndReplayResetsIt()
    {
        Play(2);
        Drag(Btn, null, new Vector2(3, 3));
        Run(() => !Ctrl.BalanceCtrl.balancing);
        GameObject block = Ctrl.BlockList[0].gameObject;
        // Moving the block from (3,3) to (3,1) stays within one half, so no balance starts and
        // (0,2) keeps its place.
        Drag(block, null, new Vector2(3, 1));
        Assert.False(Ctrl.BalanceCtrl.balancing || UICamera.ignoreAllEvents);
        Assert.Same(block.GetComponent<Cube>(), CubeAt(3, 1));
        Assert.Equal(new Vector3(0, 2, 0), CubeAt(0, 2).transform.position);

        // Replay restores the original layout and the border; a block at (4,7) then shifts the
        // halves from (0,3) and (5,7) to (0,4) and (5,6).
        Click("PN_Level", "DisplayPausePanel");
        Click("PNPause", "OnClickReplay");
        BeginGame();
        Assert.NotNull(CubeAt(0, 3));
        Assert.NotNull(CubeAt(5, 7));
        Assert.True(Ctrl.BalanceCtrl.Upborder.gameObject.activeSelf);
        Drag(Btn, null, new Vector2(4, 7));
        Run(() => !Ctrl.BalanceCtrl.balancing);
        Assert.NotNull(CubeAt(0, 4));
        Assert.NotNull(CubeAt(5, 6));
    }
}
