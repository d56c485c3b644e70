using System;
using UnityEngine;
using Utility;
using Excel2Json;

/// <summary>
/// Run-time data: the constant row, the state of every story level, the guide flag and the
/// language texts.
/// </summary>
public class RTDataManager : Singleton<RTDataManager>
{
    private const int AppNameTxtId = 1000001;

    public ConstantConfig constant;
    public Map<int, ULevel> UD_Level = new Map<int, ULevel>();
    /// <summary>
    /// True while the current level is a guide level.
    /// </summary>
    public bool isGuide;

    /// <summary>
    /// Reads the constant row and makes a ULevel per level: those in initUnLockLevelList unlocked,
    /// the others locked.
    /// </summary>
    public void Init()
    {
        ConfigDataManager config = Singleton<ConfigDataManager>.Instance;
        constant = config.GetConfigData<ConstantConfig>(1);
        UD_Level.Clear();
        foreach (int id in config.GetConfigTable<LevelConfig>().Keys)
        {
            ULevel level = new ULevel();
            level.levelID = id;
            level.curTrophy = constant.initUnLockLevelList.Contains(id) ? GlobalConfig.TrophyType.UnLock : GlobalConfig.TrophyType.Lock;
            UD_Level.Add(id, level);
        }
    }

    /// <summary>
    /// The text in the language of the settings.
    /// </summary>
    public string GetLanguageTxtById(int id)
    {
        return GetLanguageTxt(id, GameSaveManager.Instance.localSettingData.languageSet);
    }

    /// <summary>
    /// Sets and saves the language, then tells the listeners of EventID.ChangeLanguage.
    /// </summary>
    public void ChangeLanguaSet(LanguageSetting language)
    {
        GameSaveManager.Instance.localSettingData.languageSet = language;
        GameSaveManager.Instance.SaveSetting();
        AlaterAppName(language);
        Singleton<EventManager>.Instance.DispatchEvent(EventID.ChangeLanguage);
    }

    /// <summary>
    /// Takes the app's name in this language (a device would rename its launcher entry).
    /// </summary>
    public void AlaterAppName(LanguageSetting language)
    {
        Debug.Log("App name: " + GetLanguageTxt(AppNameTxtId, language));
    }

    private string GetLanguageTxt(int id, LanguageSetting language)
    {
        ConfigDataManager config = Singleton<ConfigDataManager>.Instance;
        switch (language)
        {
            case LanguageSetting.Chinese: return config.GetConfigData<LanguageChineseConfig>(id).txt;
            case LanguageSetting.Chinesese: return config.GetConfigData<LanguageTChineseConfig>(id).txt;
            case LanguageSetting.Japanese: return config.GetConfigData<LanguageJapaneseConfig>(id).txt;
            case LanguageSetting.Portuguese: return config.GetConfigData<LanguagePortugueseConfig>(id).txt;
            case LanguageSetting.Spanish: return config.GetConfigData<LanguageSpanishConfig>(id).txt;
            case LanguageSetting.Russian: return config.GetConfigData<LanguageRussianConfig>(id).txt;
            case LanguageSetting.German: return config.GetConfigData<LanguageGermanConfig>(id).txt;
            case LanguageSetting.French: return config.GetConfigData<LanguageFrenchConfig>(id).txt;
            case LanguageSetting.Korean: return config.GetConfigData<LanguageKoreanConfig>(id).txt;
            default: return config.GetConfigData<LanguageEnglishConfig>(id).txt;
        }
    }
}

/// <summary>
/// The languages of the settings; saved as numbers, keep the order.
/// </summary>
public enum LanguageSetting
{
    English,
    Chinese,
    // traditional Chinese
    Chinesese,
    Japanese,
    Portuguese,
    Spanish,
    Russian,
    German,
    French,
    Korean,
}

/// <summary>
/// The player's state of one story level.
/// </summary>
[Serializable]
public class ULevel
{
    public int levelID;
    public GlobalConfig.TrophyType curTrophy;
    public bool isGetArrivedReward;
}

/// <summary>
/// How far the first-play guide has gone.
/// </summary>
public enum GuideStep
{
    None,
}
