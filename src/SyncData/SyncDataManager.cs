/*
 * Keeps a journal of player actions as JSON in a per-player file. LoadSyncData must run first,
 * since it creates or reads the in-memory journal. While the player is flagged offline,
 * SendBehavior appends timestamped entries and rewrites the file. It also drops older save or
 * rename entries for the same level, and lets a delete cancel a pending save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Utility;

namespace SyncData
{
    [Serializable]
    public class SyncGameData
    {
        public long creationTime;
        public List<SyncBehaviorData> syncBehavior = new List<SyncBehaviorData>();
    }

    /// <summary>
    /// 同步行为
    /// </summary>
    [Serializable]
    public class SyncBehaviorData
    {
        // 操作类型
        public int behaviorType;
        // 操作时间
        public long operationTime;
        // 操作次数
        public long operationCount;
        public List<string> param = new List<string>();
    }
}

public class SyncDataManager : Singleton<SyncDataManager>
{
    /// <summary>
    /// The path is recomputed through PlayerMgr on every read.
    /// </summary>
    private string SyncDataPath { get { return Utility.Singleton<PlayerMgr>.Instance.GetFileName("SyncGameData.cl"); } }
    private SyncData.SyncGameData syncGameData;


    /// <summary>
    /// 加载游戏数据
    /// </summary>
    /// <returns></returns>
    public SyncData.SyncGameData LoadSyncData()
    {
        // An existing file replaces the in-memory journal. Without one, a new empty journal is
        // started and stamped with the current time.
        if (File.Exists(SyncDataPath))
        {
            string str = File.ReadAllText(SyncDataPath);
            syncGameData = JsonUtility.FromJson<SyncData.SyncGameData>(str);
        }
        else
        {
            Debug.Log("还没有离线数据");
            syncGameData = new SyncData.SyncGameData();
            syncGameData.creationTime = GetTimeStamp();
        }
        return syncGameData;
    }

    public void SendBehavior(SyncData.BehaviorType behavior, List<object> data = null)
    {
        // Nothing is recorded while the player is flagged online.
        if (Utility.Singleton<PlayerMgr>.Instance.isInternet) { return; }
        // For save and rename, data[0] must hold the level GUID. The first earlier entry of the
        // same type for that GUID is removed, so saving "g1" twice leaves one entry, at the end
        // with the newer time.
        if (behavior == SyncData.BehaviorType.SaveLeve || behavior == SyncData.BehaviorType.AlaterLevelName)
        {
            SyncData.SyncBehaviorData syncBehaviorData = GetSaveLevelData(data[0].ToString(), behavior);
            if (syncBehaviorData != null)
            {
                syncGameData.syncBehavior.Remove(syncBehaviorData);
            }
        }

        // Deleting a level with a pending save entry removes that entry and records nothing more.
        // Otherwise a delete entry is appended as usual.
        if (behavior == SyncData.BehaviorType.DeleteCusLevel)
        {
            SyncData.SyncBehaviorData syncBehaviorData = GetSaveLevelData(data[0].ToString(), SyncData.BehaviorType.SaveLeve);
            if (syncBehaviorData != null)
            {
                syncGameData.syncBehavior.Remove(syncBehaviorData);
                SaveData();
                return;
            }
        }

        long timeStamp = GetTimeStamp();
        Debug.Log(timeStamp);
        SyncData.SyncBehaviorData addBehavior = new SyncData.SyncBehaviorData();
        addBehavior.behaviorType = (int)behavior;
        // Each parameter is stored through ToString; a null list gives an entry with no
        // parameters.
        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                addBehavior.param.Add(data[i].ToString());
            }
        }
        addBehavior.operationTime = timeStamp;
        syncGameData.syncBehavior.Add(addBehavior);
        SaveData();
    }

    /// <summary>
    /// Returns the first entry whose type matches and whose first parameter equals the GUID, or
    /// null.
    /// </summary>
    private SyncData.SyncBehaviorData GetSaveLevelData(string levelGUID, SyncData.BehaviorType behaviorType)
    {
        for (int i = 0; i < syncGameData.syncBehavior.Count; i++)
        {
            if (syncGameData.syncBehavior[i].behaviorType == (int)behaviorType && syncGameData.syncBehavior[i].param[0].Equals(levelGUID))
            {
                return syncGameData.syncBehavior[i];
            }
        }
        return null;
    }

    // 关闭记录
    public void CloseAllData()
    {
        // Does nothing before the journal exists. Otherwise it empties the entries but keeps
        // creationTime, then writes the file.
        if (syncGameData == null)
        { return; }
        syncGameData.syncBehavior.Clear();
        SaveData();
    }

    /// <summary>
    /// 保存同步数据
    /// </summary>
    public void SaveData()
    {
        string str = JsonUtility.ToJson(syncGameData);
        Debug.Log(str);
        File.WriteAllText(SyncDataPath, str);
    }

    /// <summary>
    /// 获取时间戳
    /// </summary>
    /// <returns></returns>
    private long GetTimeStamp()
    {
        // Multiplies the SystemTime value by 1000, so 1700 becomes 1700000.
        return Singleton<SystemTime>.Instance.systemCurrTime * 1000;
    }

}
