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
    /// Reads the levels kept on this device (a CusLevelList as JSON) and loads each one's
    /// LevelData; none kept leaves the list empty.
    /// </summary>
    public void LoadOffLineLevelInfo()
    {
        levelList.Clear();
        string path = Singleton<PlayerMgr>.Instance.GetFileName("cuslevel.save");
        if (!GlobalHelper.FileExists(path))
        {
            return;
        }
        CusLevelList list = JsonUtility.FromJson<CusLevelList>(GlobalHelper.ReadDataFile(path));
        foreach (CusLevelSaveInfo info in list.levels)
        {
            info.levelData = ScriptableObject.CreateInstance<LevelData>();
            JsonUtility.FromJsonOverwrite(info.levelDataJson, info.levelData);
            levelList.Add(info);
        }
    }
}
