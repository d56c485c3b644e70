/*
 * Exercises the game's shared infrastructure outside of play, each test driving its subject
 * through direct calls and EngineLoop frames and asserting the ordering and edge-case rules it
 * keeps. Only the back-key test starts the game; the others build their objects directly and rely
 * on the base class resetting singletons between tests. Escape presses the key and then runs two
 * frames so the frame-driven back-key handling has time to react.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;
using Xunit;

public class FrameworkTests : GameTest
{
    static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        EngineLoop.RunFrames(2);
    }

    [Fact]
    public void EscapeRunsTheTopBackKeyHandlerUnlessInputIsBlocked()
    {
        StartGame();
        AndroidReturnKeyCtrl keys = AndroidReturnKeyCtrl.Instance;
        List<string> ran = new List<string>();
        AndroidReturnKeyCtrl.ReturnKeyEvent first = () => ran.Add("first");
        AndroidReturnKeyCtrl.ReturnKeyEvent second = () => ran.Add("second");
        // The repeated push of second adds nothing: of the three escapes below, two run second
        // then first, and the third finds the stack empty.
        keys.UniquePush(first);
        keys.UniquePush(second);
        keys.UniquePush(second);
        // Neither blocked NGUI input nor isPause runs a handler, and neither removes one from the
        // stack.
        UICamera.ignoreAllEvents = true;
        Escape();
        UICamera.ignoreAllEvents = false;
        keys.isPause = true;
        Escape();
        Assert.Empty(ran);
        keys.isPause = false;
        Escape();
        Escape();
        Escape();
        Assert.Equal(new[] { "second", "first" }, ran);
        // OnlyPop drops the top handler without running it, so the next escape has nothing to run.
        keys.UniquePush(first);
        keys.OnlyPop();
        Escape();
        Assert.Equal(2, ran.Count);
    }

    [Fact]
    public void LoadingBarsStopAtTheirCapAndFinishOnSceneComplete()
    {
        // A fixed seed makes any random values in this test repeat across runs.
        Random.InitState(1);
        // The open screen starts inactive and must stay hidden while the bars load, then be shown
        // when the scene completes.
        GameObject screen = new GameObject("Screen");
        screen.SetActive(false);
        UIManager.Instance.curUIOpenObj = screen;
        UDPLoadingToLevel toLevel = null;
        // The level bar is taken and initialised in the open callback; the main bar is fetched
        // from UIManager afterwards.
        UDPLoadingToLevel.PanelSwitch(true, (panel) =>
        {
            toLevel = (UDPLoadingToLevel)panel;
            toLevel.MyInit();
        });
        UDPLoadingToMain.PanelSwitch(true);
        UDPLoadingToMain toMain = UIManager.Instance.GetPanelDecorator<UDPLoadingToMain>(false);
        EngineLoop.RunFrames(2);
        Assert.InRange(toLevel.slider.value, 0.01f, 0.3f);
        Assert.InRange(toMain.slider.value, 0.01f, 0.3f);
        // Five seconds let both bars reach their stopMax cap and hold within 0.05 of it.
        EngineLoop.RunSeconds(5);
        Assert.InRange(toLevel.slider.value, toLevel.stopMax - 0.05f, toLevel.stopMax);
        Assert.InRange(toMain.slider.value, toMain.stopMax - 0.05f, toMain.stopMax);
        Assert.False(screen.activeSelf);

        // Arriving while a step is pending: the bars still fill up and close.
        EventManager.Instance.DispatchEvent(EventID.CurrentSceneComplete);
        // Destroyed Unity objects compare equal to null, so the wait ends once both panels have
        // closed, within 300 frames, while the fields still give the last slider values.
        Run(() => toLevel == null && toMain == null, 300);
        Assert.True(screen.activeSelf);
        Assert.True(toLevel.slider.value >= 0.95f && toMain.slider.value >= 0.95f);
    }

    [Fact]
    public void TimersEventsMapAndCodecKeepTheirRules()
    {
        int normalRuns = 0, suspendableRuns = 0;
        // At time scale 0 the Normal timer still makes its 3 runs, one per 0.1 s, while the
        // Suspendable one is held; back at scale 1, 15 seconds cover all 10 of its 1-second runs.
        TimerManager.Instance.AddTimer(0.1f, () => normalRuns++, Timer.TimerType.Normal, 3);
        TimerManager.Instance.AddTimer(new Timer(1, () => suspendableRuns++, Timer.TimerType.Suspendable, 10));
        GlobalConfig.SystemTimeScale = 0;
        EngineLoop.RunSeconds(2);
        Assert.True(normalRuns == 3 && suspendableRuns == 0);
        GlobalConfig.SystemTimeScale = 1;
        EngineLoop.RunSeconds(15);
        Assert.Equal(10, suspendableRuns);

        // A listener may remove itself or a later one during the dispatch; duplicates are one.
        List<string> calls = new List<string>();
        System.Action<object[]> self = null, later = (args) => calls.Add("later");
        self = (args) =>
        {
            calls.Add("self" + args[0]);
            EventManager.Instance.RemoveEventListener(EventID.LevelHint, self);
            EventManager.Instance.RemoveEventListener(EventID.LevelHint, later);
        };
        EventManager.Instance.AddEventListener(EventID.LevelHint, self);
        EventManager.Instance.AddEventListener(EventID.LevelHint, self);
        EventManager.Instance.AddEventListener(EventID.LevelHint, later);
        // The duplicate add of self counts once; on the first dispatch self removes both, so later
        // never runs and the second dispatch reaches nobody.
        EventManager.Instance.DispatchEvent(EventID.LevelHint, 1);
        EventManager.Instance.DispatchEvent(EventID.LevelHint, 2);
        Assert.Equal(new[] { "self1" }, calls);

        Map<int, string> map = new Map<int, string> { { 1, "a" }, { 2, "b" }, { 3, "c" } };
        List<int> walked = new List<int>();
        // Walking keys 1, 2, 3: at 1 both 1 and 2 are removed, so the walk goes on to 3 and
        // removes it, giving 2 visits and an empty map.
        map.Begin();
        while (map.Next())
        {
            walked.Add(map.Key);
            map.Remove(map.Key);
            map.Remove(2);
        }
        Assert.True(walked.Count == 2 && walked[1] == 3 && map.Count == 0);

        byte[] plain = System.Text.Encoding.UTF8.GetBytes("{\"code\":1}");
        // The clone shows KeyEncryption leaves its input as it was; the encrypted bytes must
        // differ and decryption must restore them.
        byte[] kept = (byte[])plain.Clone();
        byte[] sent = UtilTools.KeyEncryption(plain);
        Assert.Equal(kept, plain);
        Assert.NotEqual(plain, sent);
        Assert.Equal(plain, UtilTools.KeyDecryption(sent));
        ZipTool zip = Singleton<ZipTool>.Instance;
        // The compression round trip must give back the original bytes.
        Assert.Equal(plain, zip.UnZipData(zip.GZipData(plain, 7)));
    }

    [Fact]
    public void GridKeepsOneCellPerObjectAcrossMovesAndClears()
    {
        GridOccupyInfo grid = new GridOccupyInfo();
        ConfigurableObject cube = new GameObject("Cube").AddComponent<ConfigurableObject>();
        ConfigurableObject coin = new GameObject("Coin").AddComponent<ConfigurableObject>();
        cube.transform.position = new Vector3(1, 2, 0);
        coin.transform.position = new Vector3(3, 0, 0);
        // Each query answers only for its own kind, so the cube's cell is no coin cell and the
        // reverse.
        grid.AddObj(cube, GlobalConfig.ConfigurableObjType.Cube);
        grid.AddObj(coin, GlobalConfig.ConfigurableObjType.Coin);
        Assert.True(grid.IsCubeOccupy(1, 2) && grid.IsCoinOccupy(3, 0));
        Assert.False(grid.IsCubeOccupy(3, 0) || grid.IsCoinOccupy(1, 2));

        // A move frees the old cell; a taken cell goes to the newcomer.
        cube.transform.position = new Vector3(2, 2, 0);
        grid.AddObj(cube, GlobalConfig.ConfigurableObjType.Cube);
        Assert.Null(grid.GetGridInfo(new Vector2(1, 2)));
        Assert.Same(cube, grid.GetGridInfo(new Vector2(2, 2)));
        coin.transform.position = new Vector3(2, 2, 0);
        grid.AddObj(coin, GlobalConfig.ConfigurableObjType.Coin);
        Assert.True(grid.IsCoinOccupy(2, 2));
        grid.RemoveObj(coin);
        Assert.Null(grid.GetGridInfo(new Vector2(2, 2)));
        // A removal frees the cell it was added at, even after a move.
        grid.AddObj(cube, GlobalConfig.ConfigurableObjType.Cube);
        cube.transform.position = new Vector3(5, 5, 0);
        grid.RemoveObj(cube);
        Assert.Null(grid.GetGridInfo(new Vector2(2, 2)));

        grid.AddObj(cube, GlobalConfig.ConfigurableObjType.Cube);
        // Clearing empties the table and sets each object's lstPos to the value checked below.
        grid.RemoveAllGriad();
        Assert.True(grid.gridDic.Count == 0);
        Assert.Equal(new Vector2(-88888, -88888), cube.lstPos);
    }
}
