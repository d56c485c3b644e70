using System.Collections.Generic;
using Excel2Json;
using Utility;

/// <summary>
/// The current stage and level, and entering a level.
/// </summary>
public class LevelMgr : Singleton<LevelMgr>
{
    public StageConfig curStage;
    public LevelConfig curLevel;
    public ULevel curUlevel;
    public string curLevelName;
    /// <summary>
    /// The custom level being run (editor levels only).
    /// </summary>
    public CusLevelSaveInfo curCusLevelInfo;
    public bool isReplay;
    /// <summary>
    /// The reward type the server gave for the last level (for the ads reward panel).
    /// </summary>
    public int adsRewardType;

    /// <summary>
    /// Level types whose hint guide was shown already.
    /// </summary>
    public List<int> guideHint
    {
        get { return GameSaveManager.Instance.gameData.guideHintLevelType; }
    }

    /// <summary>
    /// Makes the level (and its stage and record) current without entering it.
    /// </summary>
    public void SetCurLevel(int levelId)
    {
        ConfigDataManager config = Singleton<ConfigDataManager>.Instance;
        curLevel = config.GetConfigData<LevelConfig>(levelId);
        curStage = config.GetConfigData<StageConfig>(curLevel.inStage);
        curUlevel = null;
        Singleton<RTDataManager>.Instance.UD_Level.TryGetValue(levelId, out curUlevel);
        curLevelName = curLevel.levelName;
    }

    /// <summary>
    /// Unlocks a locked level (-1 or an unknown id: nothing).
    /// </summary>
    public void UnlockLevel(int levelId)
    {
        ULevel level;
        if (Singleton<RTDataManager>.Instance.UD_Level.TryGetValue(levelId, out level) && level.curTrophy == GlobalConfig.TrophyType.Lock)
        {
            level.curTrophy = GlobalConfig.TrophyType.UnLock;
        }
    }

    /// <summary>
    /// Moves on to the next stage's first level, unlocked, and saves; nothing after the last stage.
    /// </summary>
    public void OpenNextStage()
    {
        Map<int, IConfigData> stages = Singleton<ConfigDataManager>.Instance.GetConfigTable<StageConfig>();
        if (!stages.ContainsKey(curStage.ID + 1))
        {
            return;
        }
        SetCurLevel(((StageConfig)stages[curStage.ID + 1]).startLevel);
        UnlockLevel(curLevel.ID);
        GameSaveManager.Instance.SaveGameData();
    }

    /// <summary>
    /// Leaves the running level if any, makes the level current and saves, opens the loading bar
    /// and the level's screen, then builds the level.
    /// </summary>
    public void EnterLevel(int id)
    {
        if (LevelLifeTime.Instance != null)
        {
            LevelLifeTime.Instance.levelCtrl.FromLevel();
        }
        SetCurLevel(id);
        GameSaveManager.Instance.SaveGameData();
        UIManager.Instance.HidePanel("UDPMain", PanelHideType.Hide);
        UDPLoadingToLevel.PanelSwitch(true, (loading) =>
        {
            ((UDPLoadingToLevel)loading).MyInit();
        });
        if (UPDLevel.instance != null)
        {
            StartLevel(UPDLevel.instance);
        }
        else
        {
            UPDLevel.PanelSwitch(true, StartLevel);
        }
    }

    void StartLevel(UPDLevel upd)
    {
        UIManager.Instance.curUIOpenObj = upd.gameObject;
        upd.ResetInfo();
        upd.StartDispaly();
        LevelData data = LevelData.Load(curLevel.levelData);
        LevelCtrl ctrl = Singleton<RTDataManager>.Instance.isGuide ? new GuideLevelCtrl() : new LevelCtrl();
        LevelLifeTime.Create(ctrl, data);
    }
}
