using System;

/// <summary>
/// A custom (player-made) level as the editor keeps it: levelDataJson is the LevelData as JSON, levelData
/// the loaded object. A GUID starting with "[Local]" was never saved on the server.
/// </summary>
[Serializable]
public class CusLevelSaveInfo
{
    /// <summary>
    /// Tag chosen when publishing, sent as EInternetLevelRequest.levelTag; All filters nothing.
    /// </summary>
    public enum LevelTag
    {
        All = 0,
    }

    public string levelGUID;
    public string levelDataJson;
    public string levelName;
    public LevelTag levelTag;
    public string levelStory;
    public GlobalConfig.LevelType levelTyp;

    [NonSerialized]
    public LevelData levelData;
}
