/*
 * Stores a configurable scene object's base data, extra occupied offsets, last grid cell, grid
 * key, position and type, caches its transform, and copies its live position and name into new
 * BaseData.
 */
using UnityEngine;
using Utility;

public class ConfigurableObject : MonoBehaviour
{
    /// <summary>
    /// 基础数据
    /// </summary>
    public BaseData baseData;

    private Transform mTrans;
    /// <summary>
    /// 额外的占领空间
    /// </summary>
    public Vector2[] extraOff;
    public int lstX;
    public int lstY;
    public int gridKey;
    public Vector2 lstPos;
    public GlobalConfig.ConfigurableObjType myType;
    public ICubeBehaviour cubeBehaviour;

    public Transform Trans
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    public BaseData GetPartBaseData()
    {


        // The copy takes only unit from baseData, so baseData must be assigned before this is
        // called.
        return new BaseData()
        {
            position =
             new Vector2(transform.position.x, transform.position.y),
            prefabName = gameObject.name,
            unit = baseData.unit

        };
    }
}
