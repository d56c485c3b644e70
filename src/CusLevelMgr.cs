using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// The player's custom levels. Offline the server's copies are out of reach, so the ones kept on
/// this device are read instead.
/// </summary>
public class CusLevelMgr : Singleton<CusLevelMgr>
{
    [Serializable]
    public class CusLevelList
    {
        public List<CusLevelSaveInfo> levels = new List<CusLevelSaveInfo>();
    }

    public List<CusLevelSaveInfo> levelList = new List<CusLevelSaveInfo>();

    /// <summary>
    /// The device's copy of the player's custom levels, a CusLevelList as JSON.
    /// </summary>
    public string OffLineFilePath
    {
        get { return Singleton<PlayerMgr>.Instance.GetFileName("cuslevel.save"); }
    }

    /// <summary>
    /// Reads the levels kept on this device and loads each one's LevelData; none kept leaves the list empty.
    /// </summary>
    public void LoadOffLineLevelInfo()
    {
        levelList.Clear();
        if (!GlobalHelper.FileExists(OffLineFilePath))
        {
            return;
        }
        CusLevelList list = JsonUtility.FromJson<CusLevelList>(GlobalHelper.ReadDataFile(OffLineFilePath));
        foreach (CusLevelSaveInfo info in list.levels)
        {
            info.levelData = ScriptableObject.CreateInstance<LevelData>();
            JsonUtility.FromJsonOverwrite(info.levelDataJson, info.levelData);
            levelList.Add(info);
        }
    }
}
