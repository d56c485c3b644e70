using UnityEngine;

/// <summary>
/// A cube of the level (or a placed block): the platform that owns it, or the platform that holds
/// it without letting the character stand on it because another cube covers it.
/// </summary>
public class Cube : ConfigurableObject, System.IComparable<Cube>
{
    public Platform onwerPlatform;
    /// <summary>
    /// The platform that rejects this cube (it is covered).
    /// </summary>
    public Platform myMonther;
    public bool ignoreRaycast;

    public Transform CubeTrans
    {
        get { return Trans; }
    }

    /// <summary>
    /// The cell on top of the cube under the current gravity, where the character stands.
    /// </summary>
    public Vector2 JumpPos
    {
        get
        {
            GravityState g = GravityConverter.Current;
            Vector2 top = (Vector2)CubeTrans.position + g.Up;
            return g.Point(g.Along(top), g.Height(top));
        }
    }

    /// <summary>
    /// Orders cubes along the current gravity's right, then upward.
    /// </summary>
    public int CompareTo(Cube other)
    {
        GravityState g = GravityConverter.Current;
        int c = g.Along(CubeTrans.position).CompareTo(g.Along(other.CubeTrans.position));
        return c != 0 ? c : g.Height(CubeTrans.position).CompareTo(g.Height(other.CubeTrans.position));
    }
}

/// <summary>
/// A cube that is only shown: no collider, not part of any platform.
/// </summary>
public class CubeVisible : ConfigurableObject
{
}

/// <summary>
/// A coin: collected when the character reaches its cell.
/// </summary>
public class Coin : ConfigurableObject, ICubeBehaviour
{
    void Awake()
    {
        cubeBehaviour = this;
        myType = GlobalConfig.ConfigurableObjType.Coin;
    }

    public void OnPlayerEnter()
    {
        LevelLifeTime.Instance.levelCtrl.gridInfo.RemoveObj(this);
        // Parked far up (above 200, which the level treats as gone), out of reach.
        Trans.position += Vector3.up * 1000f;
    }
}

/// <summary>
/// The gate: reaching it ends the level.
/// </summary>
public class Gate : ConfigurableObject, ICubeBehaviour
{
    void Awake()
    {
        cubeBehaviour = this;
        myType = GlobalConfig.ConfigurableObjType.Gate;
    }

    /// <summary>
    /// The character stops on the gate's cell and the level ends.
    /// </summary>
    public void OnPlayerEnter()
    {
        LevelLifeTime.Instance.levelCtrl.characterControl.PlayerPos = Trans.position;
        LevelLifeTime.Instance.levelCtrl.LevelComplete();
    }
}
