namespace SyncData
{
    /// <summary>
    /// What an offline log entry records; the numbers are sent to the server, keep them.
    /// </summary>
    public enum BehaviorType
    {
        // param[0]: the custom level's GUID
        SaveLeve = 1,
        AlaterLevelName = 2,
        DeleteCusLevel = 3,
        // param: story level id
        RePlayLevel = 4,
        HintLevel = 5,
        // param: story level id; stamina was spent to enter it
        EnterLevel = 6,
        // param: story level id, blocks used, perfect
        StoryLevelClearing = 7,
    }
}
