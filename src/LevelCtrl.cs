using System.Collections;
using System.Collections.Generic;
using Proto;
using UnityEngine;
using Utility;

/// <summary>
/// Runs one level: places its objects from the level data, keeps its parts (cubes, platforms,
/// grid, gravity, camera, character, balance) and takes the level through replay, completion and
/// leaving.
/// </summary>
public class LevelCtrl
{
    public GravityConverter gravityConvter;
    public LevelData LevelData;
    public BalanceControl BalanceCtrl;
    public FollowCamera folCamera;
    public GameObject Player;
    public CharacterControl characterControl;
    public CubeControl cubeCtrl;
    public PlatformControl plaControl;
    public GridOccupyInfo gridInfo;
    /// <summary>
    /// Blocks placed from the block button.
    /// </summary>
    public List<BlockBase> BlockList = new List<BlockBase>();
    /// <summary>
    /// Every object the level file placed, cubes included, except the player and the block template.
    /// </summary>
    public List<ConfigurableObject> objList = new List<ConfigurableObject>();
    /// <summary>
    /// The hidden template of the block the button hands out.
    /// </summary>
    public GameObject CurrentBlock;
    public BlockBase lastChangeBlock;
    public TipCtrl tipCtrl;
    public bool isPrefect;
    public bool firstReward;

    bool offLine;

    static GameObject Spawn(string viewName, Vector2 position)
    {
        GameObject go = null;
        Singleton<AssetsManagerFor5>.Instance.AddAssetTask(viewName + ".prefab", (obj, userData) =>
        {
            go = (GameObject)obj;
        });
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Takes an object out of the scene now (no more ray hits) and destroys it.
    /// </summary>
    static void Remove(Component c)
    {
        if (c != null)
        {
            c.gameObject.SetActive(false);
            Object.Destroy(c.gameObject);
        }
    }

    public virtual void OnLine(LevelData data)
    {
        LevelData = data;
        gravityConvter = new GravityConverter();
        gridInfo = new GridOccupyInfo();
        cubeCtrl = new CubeControl();
        plaControl = new PlatformControl();
        plaControl.OnLine();
        tipCtrl = new TipCtrl();

        Player = Spawn("Player", data.PlayerPos);
        Player.GetComponent<ConfigurableObject>().baseData = new BaseData { prefabName = "Player", position = data.PlayerPos };
        characterControl = Player.GetComponent<CharacterControl>();
        folCamera = Spawn("LevelCamera", Vector2.zero).GetComponent<FollowCamera>();
        folCamera.Init(data, Player.transform);
        LevelLifeTime.Instance.AssistLine = Spawn("AssistLine", new Vector2((data.Line - 1) / 2f, (data.Row - 1) / 2f));
        LevelLifeTime.Instance.AssistLine.SetActive(false);

        foreach (BaseData baseData in data.baseDataList)
        {
            Place(baseData);
        }
        cubeCtrl.OnLine();
        plaControl.FindPlatformLink();
        characterControl.OnLine();
        if (data.LevelType == GlobalConfig.LevelType.Balance)
        {
            MakeBalanceCtrl();
        }
        AudioManager.Instance.PlayAudion(AudionClipName.BGM_Level.ToString());
        Singleton<EventManager>.Instance.DispatchEvent(EventID.LevelLoadEnd);
        Singleton<EventManager>.Instance.DispatchEvent(EventID.CurrentSceneComplete);
    }

    void Place(BaseData baseData)
    {
        GameObject go = Spawn(baseData.prefabName, baseData.position);
        ConfigurableObject obj = go.GetComponent<ConfigurableObject>();
        obj.baseData = baseData;
        switch (baseData.unit)
        {
            case MapUnit.Block:
                CurrentBlock = go;
                go.SetActive(false);
                return;
            case MapUnit.Cube:
                cubeCtrl.allCubeList.Add((Cube)obj);
                break;
            case MapUnit.Visible:
                cubeCtrl.visibleCubeList.Add((CubeVisible)obj);
                break;
        }
        objList.Add(obj);
    }

    /// <summary>
    /// The balance controller with its two borders, slid in at the top and bottom of the view.
    /// </summary>
    void MakeBalanceCtrl()
    {
        BalanceCtrl = new BalanceControl(LevelData);
        BalanceCtrl.Upborder = Spawn("BalanceBorder_Up", Vector2.zero).GetComponent<BalanceBorder>();
        BalanceCtrl.Downborder = Spawn("BalanceBorder_Down", Vector2.zero).GetComponent<BalanceBorder>();
        float x = folCamera.transform.position.x, y = folCamera.mainCamera.orthographicSize * 0.95f;
        BalanceCtrl.Upborder.SetOffSet(x, y);
        BalanceCtrl.Downborder.SetOffSet(x, -y);
        BalanceCtrl.BorderEnable();
    }

    public void PauseGame()
    {
        LevelLifeTime.Instance.pauseGame = true;
        GlobalConfig.SystemTimeScale = 0;
    }

    public void ContinueGame()
    {
        LevelLifeTime.Instance.pauseGame = false;
        GlobalConfig.SystemTimeScale = 1;
    }

    /// <summary>
    /// Puts the level back as it started (placed blocks gone, removed cubes and coins back, the
    /// character at its start), saves the stamina its replay spent, shows its intro again, then
    /// calls back.
    /// </summary>
    public virtual void ReplayCurLevel(System.Action<bool> callBack)
    {
        characterControl.pathControl.ForceDonePathing();
        foreach (BlockBase block in BlockList)
        {
            cubeCtrl.allCubeList.Remove(block.GetComponent<Cube>());
            Remove(block);
        }
        BlockList.Clear();
        lastChangeBlock = null;
        foreach (Cube cube in cubeCtrl.destroiedDestroiableCube)
        {
            cube.GetComponent<BoxCollider2D>().enabled = true;
        }
        cubeCtrl.destroiedDestroiableCube.Clear();
        Player.transform.parent = null;
        foreach (ConfigurableObject obj in objList)
        {
            obj.Trans.parent = null;
            obj.Trans.position = obj.baseData.position;
            obj.gameObject.SetActive(true);
        }
        if (BalanceCtrl != null)
        {
            BalanceCtrl.ResetInfo();
            BalanceCtrl.BorderEnable();
        }
        cubeCtrl.ReCreatePlatform();
        plaControl.FindPlatformLink();
        characterControl.Reset();
        folCamera.Init(LevelData, Player.transform);
        folCamera.isStart = false;
        LevelLifeTime.Instance.pauseGame = false;
        Singleton<LevelMgr>.Instance.isReplay = true;
        GameSaveManager.Instance.SaveGameData();
        UPDLevel.instance.ResetInfo();
        UPDLevel.instance.StartDispalyLoadEnd();
        if (callBack != null)
        {
            callBack(true);
        }
    }

    /// <summary>
    /// The character reached the gate: it fades out, the result is rated and reported, the record,
    /// the first clear's coins and the save are updated and the completion panel follows the fade.
    /// </summary>
    public void LevelComplete()
    {
        characterControl.pathControl.ForceDonePathing();
        characterControl.canNotMove = true;
        characterControl.DoEndInvisible();
        LevelMgr mgr = Singleton<LevelMgr>.Instance;
        int levelId = mgr.curLevel.ID;
        int used = BlockList.Count;
        isPrefect = used <= LevelData.GoldNum;
        firstReward = mgr.curUlevel.curTrophy < GlobalConfig.TrophyType.Pass;
        if (Singleton<PlayerMgr>.Instance.isInternet)
        {
            NetworkSendManager.Instance.SendStoryLevelClearing(levelId, used, isPrefect, (res) =>
            {
                if (res.resultCode == 1 && res is StoryLevelClearingResponse)
                {
                    mgr.adsRewardType = ((StoryLevelClearingResponse)res).adsRewardType;
                }
            }, null);
        }
        else
        {
            Singleton<SyncDataManager>.Instance.SendBehavior(SyncData.BehaviorType.StoryLevelClearing, new List<object> { levelId, used, isPrefect });
        }
        GlobalConfig.TrophyType trophy = isPrefect ? GlobalConfig.TrophyType.Prefect : GlobalConfig.TrophyType.Pass;
        if (trophy > mgr.curUlevel.curTrophy)
        {
            mgr.curUlevel.curTrophy = trophy;
        }
        mgr.UnlockLevel(mgr.curLevel.nextLevel);
        if (firstReward)
        {
            Singleton<PlayerMgr>.Instance.GoldMgr.AddGold(mgr.curLevel.normalRewardAmount[0] + mgr.curLevel.perfectRewardAmount[0]);
        }
        GameSaveManager.Instance.SaveGameData();
        LevelLifeTime.Instance.StartCoroutine(ShowComplete());
    }

    IEnumerator ShowComplete()
    {
        yield return new WaitForSeconds(1f);
        UPDLevel.instance.DisplayCompletePanel();
    }

    /// <summary>
    /// Takes every object of the level out of the scene; once only.
    /// </summary>
    public void FromLevel()
    {
        if (offLine)
        {
            return;
        }
        offLine = true;
        GlobalConfig.SystemTimeScale = 1;
        characterControl.OffLine();
        if (BalanceCtrl != null)
        {
            BalanceCtrl.ResetInfo();
            BalanceCtrl.OffLine();
            Remove(BalanceCtrl.Upborder);
            Remove(BalanceCtrl.Downborder);
            Remove(BalanceCtrl.leftSide);
            Remove(BalanceCtrl.rightSide);
        }
        foreach (BlockBase block in BlockList)
        {
            Remove(block);
        }
        foreach (ConfigurableObject obj in objList)
        {
            Remove(obj);
        }
        plaControl.OffLine();
        cubeCtrl.OffLine();
        gridInfo.RemoveAllGriad();
        if (CurrentBlock != null)
        {
            Remove(CurrentBlock.transform);
        }
        Remove(folCamera);
        Remove(LevelLifeTime.Instance.AssistLine.transform);
        Remove(LevelLifeTime.Instance);
        UICamera.ignoreAllEvents = false;
    }

    /// <summary>
    /// Leaves the level for the main scene, with its loading bar.
    /// </summary>
    public void BackMainScene()
    {
        FromLevel();
        Singleton<LevelMgr>.Instance.isReplay = false;
        UPDLevel.PanelSwitch(false, null);
        UDPLoadingToMain.PanelSwitch(true);
        UIManager.Instance.OpenPanelFromBundle("UDPMain", PanelOpenType.PopUp, false, (panel) =>
        {
            UIManager.Instance.curUIOpenObj = panel.gameObject;
        });
        Singleton<EventManager>.Instance.DispatchEvent(EventID.CurrentSceneComplete);
    }
}

/// <summary>
/// The controller of a guide level: no intro, the character may move at once.
/// </summary>
public class GuideLevelCtrl : LevelCtrl
{
    public override void OnLine(LevelData data)
    {
        base.OnLine(data);
        Begin();
    }

    public override void ReplayCurLevel(System.Action<bool> callBack)
    {
        base.ReplayCurLevel(callBack);
        Begin();
    }

    void Begin()
    {
        characterControl.canNotMove = false;
        folCamera.isStart = true;
    }
}
