/*
 * Tracks which ConfigurableObject occupies each integer grid cell, keyed by one int built from the
 * rounded x and y. AddObj registers an object at its current rounded position, evicting any other
 * occupant, and stores the key and position on the object so its old entry can be found when it
 * moves. Lookups, coin and cube checks and removals all round the given position the same way.
 */
using UnityEngine;
using Utility;

/// <summary>
/// 逻辑Z(跟地图坐标一致),逻辑X,逻辑Y,确保层的对应。
/// </summary>
public class GridOccupyInfo
{
    private const int MAX_VALUE = 65536;
    private const int MAX_ABSOLUTE = 10000;

    public Map<int, ConfigurableObject> gridDic = new Map<int, ConfigurableObject>();

    /// <summary>
    /// Packs x and y as (x + 10000) * 65536 + y + 10000; x = 2, y = 3 gives 10002 * 65536 + 10003 =
    /// 655501075. Cells get distinct keys while y + 10000 stays within 0 to 65535 and x stays below
    /// 22768, so the product fits an int.
    /// </summary>
    int GenerateKey(int x, int y)
    {
        return (x + MAX_ABSOLUTE) * MAX_VALUE + y + MAX_ABSOLUTE;
    }

    public void RemoveAllGriad()
    {
        gridDic.Begin();
        while (gridDic.Next())
        {
            // The far-off lstPos keeps a later AddObj of the same object from matching its old
            // cell and returning early.
            gridDic.Value.lstPos = new Vector2(-88888, -88888);
            gridDic.Remove(gridDic.Key);
        }
        gridDic.Clear();
    }

    /// <summary>
    /// 在指定位置创建物体
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="objType"></param>
    public void AddObj(ConfigurableObject obj, GlobalConfig.ConfigurableObjType objType)
    {
        obj.myType = objType;
        Vector2 pos = obj.Trans.position.IntV3To2();
        int key = GenerateKey(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y));
        // An occupied cell whose position equals this object's last recorded position is taken as
        // already registered, so nothing changes; any other occupant is logged and evicted.
        if (gridDic.ContainsKey(key))
        {
            //是普通移动的对象，是自己就返回
            if (pos.Equals(obj.lstPos))
            {
                return;
            }
            //在已经有记录的情况下，此种情况属于数据有错
            Debug.Log("重复使用格子: " + pos);
            gridDic.Remove(key);
        }
        // If the object sits at another cell, its old entry is found through gridKey and removed,
        // so each object holds at most one cell.
        if (gridDic.ContainsValue(obj)) //如果存在记录，移除
        {
            gridDic.Remove(obj.gridKey);
        }
        gridDic.Add(key, obj);
        obj.gridKey = key;
        obj.lstPos = pos;
    }

    /// <summary>
    /// 移除格子标记
    /// </summary>
    /// <param name="pos"></param>
    public void RemoveObj(Vector2 pos)
    {
        // A cell without an entry is only logged; nothing is removed.
        int key = GenerateKey(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y));
        if (gridDic.ContainsKey(key))
        {
            gridDic.Remove(key);
        }
        else
        {
            Debug.LogError("移除一个没有加入格子的对象？ obj: [pos] " + pos);
        }
    }

    /// <summary>
    /// 移除格子标记
    /// </summary>
    /// <param name="value"></param>
    public void RemoveObj(ConfigurableObject value)
    {
        // The cell it was added at, where its entry stands even if it moved since.
        RemoveObj(value.lstPos);
    }

    /// <summary>
    /// 在对应位置是否有金币
    /// </summary>
    public bool IsCoinOccupy(int x, int y)
    {
        return IsCoinOccupy(new Vector2(x, y));
    }

    public bool IsCoinOccupy(Vector2 gridPos)
    {
        ConfigurableObject obj = GetGridInfo(gridPos.IntV2());
        if (obj != null && obj.myType == GlobalConfig.ConfigurableObjType.Coin)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 在对应位置是否有方块
    /// </summary>
    public bool IsCubeOccupy(int x, int y)
    {
        return IsCubeOccupy(new Vector2(x, y));
    }

    public bool IsCubeOccupy(Vector2 gridPos)
    {
        ConfigurableObject obj = GetGridInfo(gridPos.IntV2());
        if (obj != null && obj.myType == GlobalConfig.ConfigurableObjType.Cube)
        {
            return true;
        }
        return false;
    }
    

    /// <summary>
    /// 获得格子坐标的信息
    /// </summary>
    /// <returns></returns>
    public ConfigurableObject GetGridInfo(Vector2 pos)
    {
        int key = GenerateKey(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y));
        if (gridDic.ContainsKey(key))
        {
            // A stored object whose current position differs from pos has moved without AddObj
            // being called again; the error is logged but the object is still returned.
            if (!pos.Equally((Vector2)gridDic[key].Trans.position))
            {
                Debug.LogError("获得了一个错误数据：想检测的 pos :" + pos + " | 实际的Pos ：" + (Vector2)gridDic[key].Trans.position + " | 可能错误的对象：" + gridDic[key].GetInstanceID()
                    + " | 关卡ID=" + LevelMgr.Instance.curLevel.ID+ " | 是编辑关卡吗？" + (LevelLifeTime.Instance.levelCtrl is EditorLevelCtrl).ToString()
                    );
            }
            return gridDic[key];
        }
        return null;
    }
}
