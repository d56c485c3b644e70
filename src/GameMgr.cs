using Proto;
using UnityEngine;
using Utility;

/// <summary>
/// The game's start: reads the settings and the save, loads the offline log, logs in (or plays
/// offline when the server can't be reached) and enters the saved current level.
/// </summary>
public class GameMgr : SingletonMonoBehaviour<GameMgr>
{
    /// <summary>
    /// The festival activity is open (from the login reply).
    /// </summary>
    public bool isOpenActivity;
    /// <summary>
    /// The daily gift was taken already (from the login reply).
    /// </summary>
    public bool isGetReward = true;

    void Awake()
    {
        Singleton<AndroidReturnKeyCtrl>.Instance.Init();
    }

    void Start()
    {
        StartGame();
    }

    void StartGame()
    {
        Singleton<RTDataManager>.Instance.Init();
        GameSaveManager save = GameSaveManager.Instance;
        save.InitSetting();
        save.SaveSetting();
        if (save.IsSaveExist() && save.Read())
        {
            Singleton<PlayerMgr>.Instance.ApplyGameData(save.gameData);
        }
        else
        {
            save.InitGameData();
        }
        Singleton<LevelMgr>.Instance.SetCurLevel(save.gameData.curLevelId);
        Singleton<PlayerMgr>.Instance.isInternet = false;
        SyncData.SyncGameData syncData = Singleton<SyncDataManager>.Instance.LoadSyncData();
        Singleton<NetworkSendManager>.Instance.SendLogin(JsonUtility.ToJson(syncData), (response) =>
        {
            if (response.resultCode != 1)
            {
                return;
            }
            PlayerData playerData = ((LoginResponse)response).playerData;
            Singleton<PlayerMgr>.Instance.isInternet = true;
            Singleton<GameConfigManager>.Instance.isOnline = true;
            Singleton<PlayerMgr>.Instance.ApplyPlayerData(playerData);
            // A new player gets the id the server made for it.
            save.localSettingData.playerGUID = response.playerGUID;
            isOpenActivity = playerData.isOpenActivity;
            isGetReward = playerData.isGetReward;
            // The server has taken the offline log with the login.
            Singleton<SyncDataManager>.Instance.CloseAllData();
            save.SaveGameData();
            EnterSavedLevel();
        }, EnterSavedLevel);
    }

    void EnterSavedLevel()
    {
        Singleton<LevelMgr>.Instance.EnterLevel(Singleton<LevelMgr>.Instance.curLevel.ID);
    }

    /// <summary>
    /// Leaves the level and the screens that are open, and starts again.
    /// </summary>
    public void ResetGame()
    {
        if (LevelLifeTime.Instance != null)
        {
            LevelLifeTime.Instance.levelCtrl.FromLevel();
        }
        UIManager.Instance.HideAllPanels();
        StartGame();
    }
}
