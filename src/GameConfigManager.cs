using UnityEngine;
using Utility;

/// <summary>
/// Server addresses and the online flag, read from Resources/Settings.json when first used.
/// </summary>
public class GameConfigManager : Singleton<GameConfigManager>
{
    public string logicServer;
    public string payServer;
    public string assetServer;
    public bool isOnline;

    public GameConfigManager()
    {
        TextAsset settings = Resources.Load<TextAsset>("Settings");
        JsonUtility.FromJsonOverwrite(settings.text, this);
    }
}
