// Shared test setup: a fresh engine and fresh game singletons for each test, the server
// stand-ins on free ports, and the game started through GameMgr as the host starts it.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Utility;
using Xunit;

public abstract class GameTest : IDisposable
{
    protected static readonly LogicServer Logic = new LogicServer();
    protected static readonly PayServer Pay = new PayServer();
    protected static readonly AssetServer Assets = new AssetServer();
    static readonly int logicPort = HttpStandIn.FreePort();
    static readonly int payPort = HttpStandIn.FreePort();
    static readonly int assetPort = HttpStandIn.FreePort();
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    static GameTest()
    {
        Application.persistentDataPath = DataPath;
        Logic.Start(logicPort);
        Pay.Start(payPort);
        Assets.Start(assetPort);
    }

    protected GameTest()
    {
        ClearGame();
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
        Directory.CreateDirectory(DataPath);
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UICamera.ignoreAllEvents = false;
        UICamera.hoveredObject = null;
        GlobalConfig.SystemTimeScale = 1;
        Logic.paid = false;
        Pay.paid = false;
        RewardedVideoAd.available = true;
        ServersOnline(true);
    }

    /// <summary>
    /// Destroys every object and forgets every game singleton, as quitting the game would; the
    /// data folder stays (a restart in a test: ClearGame, then StartGame).
    /// </summary>
    protected static void ClearGame()
    {
        EngineLoop.Reset();
        foreach (Type type in typeof(GameMgr).Assembly.GetTypes())
        {
            if (!type.ContainsGenericParameters)
            {
                ClearInstance(type);
            }
            if (type.BaseType != null && type.BaseType.IsConstructedGenericType)
            {
                ClearInstance(type.BaseType);
            }
        }
        // Used as Singleton<StaticUpdater> without deriving from it: its frame callbacks (old timers, back key) would outlive the test.
        ClearInstance(typeof(Singleton<StaticUpdater>));
    }

    // Singletons are static state: each test starts without them.
    static void ClearInstance(Type type)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!field.IsInitOnly && field.Name.TrimStart('_').Replace("m_", "").Equals("instance", StringComparison.OrdinalIgnoreCase))
            {
                field.SetValue(null, null);
            }
        }
    }

    /// <summary>
    /// Points the settings at the running stand-ins, or at a port where nothing answers.
    /// </summary>
    protected static void ServersOnline(bool online)
    {
        GameConfigManager config = Singleton<GameConfigManager>.Instance;
        config.logicServer = "http://127.0.0.1:" + (online ? logicPort : HttpStandIn.FreePort()) + "/";
        config.payServer = "http://127.0.0.1:" + payPort + "/";
        config.assetServer = "http://127.0.0.1:" + assetPort + "/assets";
    }

    /// <summary>
    /// Starts the game as the host does and waits until the saved level is playable.
    /// </summary>
    protected static GameMgr StartGame()
    {
        GameMgr game = new GameObject("GameMgr").AddComponent<GameMgr>();
        Run(() => LevelLoaded());
        return game;
    }

    /// <summary>
    /// Starts the game with no server: the player takes offline play when the login fails.
    /// </summary>
    protected static void StartOffline()
    {
        ServersOnline(false);
        new GameObject("GameMgr").AddComponent<GameMgr>();
        Run(() => GameObject.Find("HintBigPanel") != null);
        Click("HintBigPanel", "OnClickOk");
        Run(() => LevelLoaded());
    }

    // Quits and starts the game again on the files it saved.
    protected static void Restart(bool online)
    {
        ClearGame();
        if (online)
        {
            ServersOnline(true);
            StartGame();
            return;
        }
        StartOffline();
    }

    protected static LevelCtrl Ctrl
    {
        get { return LevelLifeTime.Instance.levelCtrl; }
    }

    protected static bool LevelLoaded()
    {
        return LevelLifeTime.Instance != null && LevelLifeTime.Instance.levelCtrl.Player != null
            && GameObject.Find("PN_Loading_ToLevel") == null;
    }

    // Leaves the level for the main scene, where the daily gift shows first.
    protected static UDPMain OpenMainScene()
    {
        LevelLifeTime.Instance.levelCtrl.BackMainScene();
        Run(() => LevelLifeTime.Instance == null && GameObject.Find("PN_Loading_ToMain") == null);
        return UIManager.Instance.GetPanelDecorator<UDPMain>(false);
    }

    /// <summary>
    /// Runs frames until the condition holds; fails the test when it never does.
    /// </summary>
    protected static void Run(Func<bool> until, int maxFrames = 3000)
    {
        Assert.True(EngineLoop.RunUntil(until, maxFrames), "the awaited state was not reached");
    }

    /// <summary>
    /// Clicks the button of an open dialog or panel (the method its NGUI button calls).
    /// </summary>
    protected static void Click(string objectName, string method)
    {
        GameObject go = GameObject.Find(objectName);
        Assert.True(go != null, objectName + " is not open");
        UICamera.Notify(go, method, null);
        EngineLoop.Frame();
    }

    public virtual void Dispose()
    {
        Assert.Empty(EngineLoop.Errors);
    }
}
