using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level as stored in Resources/Levels/&lt;name&gt;.json: its objects, size and rules.
/// </summary>
public class LevelData : ScriptableObject
{
    public List<BaseData> baseDataList = new List<BaseData>();
    /// <summary>
    /// Blocks that may be used for a perfect clear.
    /// </summary>
    public int GoldNum;
    /// <summary>
    /// Name of the controller class that runs the level; empty for the normal one.
    /// </summary>
    public string levelCtr;
    public GlobalConfig.LevelType LevelType;
    public bool DontDisplayTip;
    public GlobalConfig.Gravity gateGravity;
    /// <summary>
    /// Height (cells along y) and width (cells along x) of the level.
    /// </summary>
    public int Row;
    public int Line;
    public Vector2 PlayerPos;
    public List<BlockTipData> TipData = new List<BlockTipData>();

    /// <summary>
    /// Reads Resources/Levels/fileName.json.
    /// </summary>
    public static LevelData Load(string fileName)
    {
        LevelData data = CreateInstance<LevelData>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Levels/" + fileName).text, data);
        data.name = fileName;
        return data;
    }
}

/// <summary>
/// One hint step: the cells where the hinted blocks go, and for a Balance level the side each
/// goes to (1 right, anything else left).
/// </summary>
[System.Serializable]
public class BlockTipData
{
    public List<Vector2> blockPos = new List<Vector2>();
    public List<int> dirSign = new List<int>();
}

/// <summary>
/// The kinds of objects a level file places.
/// </summary>
public enum MapUnit
{
    Null = 0,
    Cube,       // a cube the character can stand on
    Block,      // the block the block button hands out (kept as a hidden template)
    Coin,
    Gate,
    Visible,    // a cube that is only shown
}

/// <summary>
/// A decoration drawn on a placed unit (BaseData.decorates); no level here has one.
/// </summary>
[System.Serializable]
public class DecorateInfo
{
}
