using System.Collections.Generic;

/// <summary>
/// One row of a config table, keyed by its id.
/// </summary>
public interface IConfigData
{
    int GetId();
}

/// <summary>
/// A config table as read from its JSON: its rows and their type.
/// </summary>
public interface IConfigDataHolder
{
    List<IConfigData> GetDataList();
    System.Type GetConfigType();
}
