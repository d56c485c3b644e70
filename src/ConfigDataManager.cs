using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// Loads every table that ConfigMapper names from Resources/Config/&lt;Table&gt;.json, once, into
/// maps of rows by id, kept per row type.
/// </summary>
public class ConfigDataManager : Singleton<ConfigDataManager>
{
    private Dictionary<Type, Map<int, IConfigData>> tables = new Dictionary<Type, Map<int, IConfigData>>();

    public ConfigDataManager()
    {
        foreach (KeyValuePair<string, Type> table in ConfigMapper.GetMapperDict())
        {
            TextAsset text = Resources.Load<TextAsset>("Config/" + table.Key);
            IConfigDataHolder holder = (IConfigDataHolder)JsonUtility.FromJson(text.text, table.Value);
            Map<int, IConfigData> rows = new Map<int, IConfigData>();
            foreach (IConfigData row in holder.GetDataList())
            {
                rows.Add(row.GetId(), row);
            }
            tables[holder.GetConfigType()] = rows;
        }
    }

    /// <summary>
    /// The rows of the table whose row type is T, by id.
    /// </summary>
    public Map<int, IConfigData> GetConfigTable<T>() where T : IConfigData
    {
        return tables[typeof(T)];
    }

    /// <summary>
    /// A typed copy of the table whose row type is T.
    /// </summary>
    public Map<int, T> GetConfigMap<T>() where T : IConfigData
    {
        Map<int, T> map = new Map<int, T>();
        GlobalHelper.ConvertConfigDictionary(GetConfigTable<T>(), map);
        return map;
    }

    /// <summary>
    /// The row with this id; an unknown id logs an error and gives the default row.
    /// </summary>
    public T GetConfigData<T>(int id) where T : IConfigData
    {
        Map<int, IConfigData> rows = GetConfigTable<T>();
        if (!rows.ContainsKey(id))
        {
            Debug.LogError(typeof(T).Name + " has no row " + id);
            return default(T);
        }
        return (T)rows[id];
    }
}
