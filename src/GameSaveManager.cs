/*
 * Loads and saves the player's progress and device settings as JSON files under
 * GlobalConfig.GameDataSavePath, and stores an MD5 of each saved text in PlayerPrefs. The lazily
 * created Instance sets the save directory and settings file name on first access. InitSetting
 * must run before anything that uses GameDataSaveName, since the save file name comes from the
 * settings' playerGUID. Read or InitGameData fills gameData. SaveGameData copies current values
 * from the level, data and player managers into it, writes it, and then writes the settings as
 * well.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Globalization;
using Utility;

public class GameSaveManager
{
    private static GameSaveManager _instance;

    private static string SaveDataPath;
    public static string LocalSettingDataName;
    private GameData _gameData;
    private LocalSettingsData m_localSettingData;
    public static string GameDataSaveName
    {
        // Built from localSettingData's playerGUID, so reading it before InitSetting has loaded
        // the settings throws a null reference.
        get { return Instance.localSettingData.playerGUID + "lxz2.save"; }
    }
    public LocalSettingsData localSettingData
    {
        get { return m_localSettingData; }
    }
    public GameData gameData
    {
        get { return _gameData; }
    }

    private string gameSettingKey = "gameSetting";
    /// <summary>
    /// The hash key uses PlayerMgr's playerGUID, not the one in localSettingData.
    /// </summary>
    private string gameSaveKey
    {
        get { return "gameSave" + Utility.Singleton<PlayerMgr>.Instance.playerGUID; }
    }

    /// <summary>
    /// 保存本地设置的数据
    /// </summary>
    public void SaveSetting()
    {
        // The hash covers exactly the JSON text that is written to the file.
        string gameSetting = JsonUtility.ToJson(m_localSettingData);
        string MD5 = Utility.UtilTools.GetMD5(gameSetting);
        GlobalHelper.SaveDataFile(gameSetting, SaveDataPath + LocalSettingDataName);
        PlayerPrefs.SetString(gameSettingKey, MD5);
    }
    /// <summary>
    /// 保存游戏数据
    /// </summary>
    public bool SaveGameData()
    {

        // GetGameData refreshes the held _gameData in place; the method returns true on every
        // path.
        GameData gameData = GetGameData();
        string gameSave = JsonUtility.ToJson(gameData);
        string MD5 = Utility.UtilTools.GetMD5(gameSave);
        GlobalHelper.SaveDataFile(gameSave, SaveDataPath + GameDataSaveName);
        PlayerPrefs.SetString(gameSaveKey, MD5);

        SaveSetting();
        return true;
    }

    //读数据
    public bool Read()
    {
        // A missing file is not an error: a fresh GameData is used and true is returned, while
        // JSON that yields null returns false.
        string savePath = SaveDataPath + GameDataSaveName;
        if (File.Exists(savePath))
        {
            string gameSave = GlobalHelper.ReadDataFile(SaveDataPath + GameDataSaveName);
            string md5 = PlayerPrefs.GetString(gameSaveKey, null);
            _gameData = JsonUtility.FromJson<GameData>(gameSave);
            if (_gameData == null)
                return false;
            // DateTime.Parse throws when the string is empty or absent, so such a save fails here
            // instead of returning false.
            _gameData.lastStaminaChangeTime = DateTime.Parse(_gameData.lastStaminaChangeTimeStr);
            return true;
        }
        else
        {
            _gameData = new GameData();
            return true;
        }
    }

    /// <summary>
    /// 游戏存档是否存在
    /// </summary>
    /// <returns></returns>
    public bool IsSaveExist()
    {
        return File.Exists(SaveDataPath + GameDataSaveName);
    }



    /// <summary>
    /// 从各个模块获取游戏数据
    /// </summary>
    private GameData GetGameData()
    {
        // With no loaded data, a blank GameData is returned and nothing is copied from the
        // managers, so Read or InitGameData must run first for a real save.
        var result = gameData;
        if (result == null)
            return new GameData();
        result.curStageId = Singleton<LevelMgr>.Instance.curStage.ID;
        result.curLevelId = Singleton<LevelMgr>.Instance.curLevel.ID;

        // The level list is rebuilt from RTDataManager's UD_Level values on every save.
        result.ulevelList = new List<ULevel>
        (Singleton<RTDataManager>.Instance.UD_Level.Values);
        result.stamina = Singleton<PlayerMgr>.Instance.StaminaMgr.Stamina;
        result.goldCount = Singleton<PlayerMgr>.Instance.GoldMgr.GetGoldCount();

        result.noConfine = Singleton<PlayerMgr>.Instance.StaminaMgr.noConfine;
        result.lastStaminaChangeTime = Singleton<PlayerMgr>.Instance.StaminaMgr.lastChangeTime;
        // Keeps the string copy in step, since only it survives the JSON round trip; the round-trip
        // format reads back the same in any region.
        result.lastStaminaChangeTimeStr = result.lastStaminaChangeTime.ToString("o", CultureInfo.InvariantCulture);
        return result;
    }

    /// <summary>
    /// 初始化本地设置
    /// </summary>
    public void InitSetting()
    {
        string savePath = SaveDataPath + LocalSettingDataName;
        Debug.Log(savePath);
        // An existing settings file is used as is; the defaults below apply only when no file
        // exists and are not written until SaveSetting runs.
        if (GlobalHelper.FileExists(savePath))
        {
            string gameSetting = GlobalHelper.ReadDataFile(savePath);
            string md5 = PlayerPrefs.GetString(gameSettingKey, null);
            m_localSettingData = JsonUtility.FromJson<LocalSettingsData>(gameSetting);
        }
        else
        {
            //初始化设置参数
            m_localSettingData = new LocalSettingsData();
            SystemLanguage lanType = Application.systemLanguage;
            // English is the fallback for any system language not listed; Chinese and
            // ChineseSimplified share one setting, while ChineseTraditional has its own.
            LanguageSetting lan = LanguageSetting.English;
            Debug.Log("当前系统语言 : " + lanType);

            if (lanType == SystemLanguage.English) {
                lan = LanguageSetting.English;
            }
            else if (lanType == SystemLanguage.Chinese || lanType == SystemLanguage.ChineseSimplified)
            {
                lan = LanguageSetting.Chinese;
            }
            else if (lanType == SystemLanguage.ChineseTraditional)
            {
                lan = LanguageSetting.Chinesese;
            }
            else if (lanType == SystemLanguage.Japanese)
            {
                lan = LanguageSetting.Japanese;
            }
            else if (lanType == SystemLanguage.Portuguese)
            {
                lan = LanguageSetting.Portuguese;
            }
            else if (lanType == SystemLanguage.Spanish)
            {
                lan = LanguageSetting.Spanish;
            }
            else if (lanType == SystemLanguage.Russian)
            {
                lan = LanguageSetting.Russian;
            }
            else if (lanType == SystemLanguage.German) {
                lan = LanguageSetting.German;
            }
            else if (lanType == SystemLanguage.French)
            {
                lan = LanguageSetting.French;
            }
            else if (lanType == SystemLanguage.Korean)
            {
                lan = LanguageSetting.Korean;
            }
            Debug.Log("把游戏的默认语言设置为 : " + lanType);
            m_localSettingData.languageSet = lan;
            // The app name switches to the chosen language as soon as the default is picked.
            Singleton<RTDataManager>.Instance.AlaterAppName(lan);
            m_localSettingData.SoundOpen = true;
            m_localSettingData.MusicOpen = true;
            // This id feeds GameDataSaveName, so each new settings file leads to its own save file
            // name.
            m_localSettingData.playerGUID = "None" + UtilTools.GetGUID();
        }
    }

    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    public void InitGameData()
    {
        // Starts a new game at GlobalConfig's start stage and level with five hints, and fills
        // stamina to the configured maximum.
        _gameData = new GameData();
        _gameData.curLevelId = GlobalConfig.startLevelId;
        _gameData.curStageId = GlobalConfig.startStageId;
        _gameData.hintCount = 5;
        Singleton<PlayerMgr>.Instance.StaminaMgr.SetStamina(Singleton<RTDataManager>.Instance.constant.staminaMax);
    }

    public static GameSaveManager Instance
    {
        get
        {
            // SaveDataPath and LocalSettingDataName are set only here, so they stay null until
            // Instance has been read once.
            if (_instance == null)
            {
                _instance = new GameSaveManager();
                SaveDataPath = GlobalConfig.GameDataSavePath;
                LocalSettingDataName = "setting.save";
            }
            return _instance;
        }
    }

    /// <summary>
    /// 直接删掉存档
    /// </summary>
    public void DeleteSave()
    {
        // Removes only the game save; the settings file and the PlayerPrefs hashes remain.
        if (File.Exists(SaveDataPath + GameDataSaveName))
        {
            File.Delete(SaveDataPath + GameDataSaveName);
            Debug.Log("存档删除成功!");
        }
    }

    public override string ToString()
    {
        return SaveDataPath + GameDataSaveName;
    }
}





//为了能够使序列化时能够使用我们自定义的类，所以需要在自定义类前加上[System.Serializable]
[Serializable]
public class GameData
{
    //userInfo
    public string userName;
    /// <summary>
    /// Copied from StaminaMgr on every save.
    /// </summary>
    public int stamina;
    public bool noConfine;
    /// <summary>
    /// InitGameData starts a new game with 5.
    /// </summary>
    public int hintCount;
    public bool noAD;
    public int goldCount;

    public GuideStep guideStep;

    public int curStageId;
    public int curLevelId;
    /// <summary>
    /// Written by GetGameData and parsed back into lastStaminaChangeTime by Read.
    /// </summary>
    public string lastStaminaChangeTimeStr;
    public string LastSaveTimeStr;
    /// <summary>
    /// Restored by Read from lastStaminaChangeTimeStr after loading.
    /// </summary>
    public DateTime lastStaminaChangeTime;
    public long noConfineTime;
    public long firstConfineTime;
    public bool isGuideHint;
    /// <summary>
    /// 与商店换肤的时候，解释的步骤一样。先把第五个解释，等点击完换皮肤按钮（需要第6个指向的操作按钮），
    /// 这时候Index为5；下面这两个变量是为了应对中途退出游戏的的意外情况
    /// </summary>
    public int guideIndex = 0;//0 1 2 3
    public bool editorGuideEnd;//编辑器的引导结束

    /// <summary>
    /// Replaced as a whole by GetGameData on every save.
    /// </summary>
    public List<ULevel> ulevelList = new List<ULevel>();
    public List<Proto.ShopCoolingTime> ShopCoolingTimeList = new List<Proto.ShopCoolingTime>();
    public List<int> guideHintLevelType = new List<int>();
    public int playerSkinID = 14; //这个默认是14~~@@一定要与Json当中配置的一致~
    public bool isEnableRatingEliciting = true;
}
