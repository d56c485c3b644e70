/// <summary>
/// Sprite names of the art that depends on the level type.
/// </summary>
public static class ConvertArtName
{
    public enum ArtNameType
    {
        Icon_Sign_Level,
        BlockSpr,
    }

    /// <summary>
    /// levelType -1 means the type of the level being played; e.g. BlockSpr_Balance.
    /// </summary>
    public static string GetBlockSprName(ArtNameType artType, int levelType)
    {
        if (levelType == -1)
        {
            levelType = (int)LevelLifeTime.Instance.levelCtrl.LevelData.LevelType;
        }
        return artType + "_" + (GlobalConfig.LevelType)levelType;
    }
}
