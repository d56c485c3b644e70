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

    public T GetConfigData<T>(int id) where T : IConfigData
    {
        return (T)GetConfigTable<T>()[id];
    }
}
