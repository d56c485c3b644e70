using UnityEngine;

/// <summary>
/// Directions under one gravity: down, up and the character's right, with grid projections.
/// </summary>
public class GravityState
{
    public Vector2 DownDir;
    public Vector2 Up;
    public Vector2 Right;

    public GravityState(GlobalConfig.Gravity gravity)
    {
        switch (gravity)
        {
            case GlobalConfig.Gravity.Left: DownDir = Vector2.left; break;
            case GlobalConfig.Gravity.Up: DownDir = Vector2.up; break;
            case GlobalConfig.Gravity.Right: DownDir = Vector2.right; break;
            default: DownDir = Vector2.down; break;
        }
        Up = -DownDir;
        // Up turned a quarter clockwise.
        Right = new Vector2(Up.y, -Up.x);
    }

    /// <summary>
    /// The grid column of a point along Right.
    /// </summary>
    public float Along(Vector2 p)
    {
        return Mathf.Round(Vector2.Dot(p, Right));
    }

    /// <summary>
    /// The grid row of a point along Up.
    /// </summary>
    public float Height(Vector2 p)
    {
        return Mathf.Round(Vector2.Dot(p, Up));
    }

    public Vector2 Point(float along, float height)
    {
        return Right * along + Up * height;
    }

    /// <summary>
    /// The cell to jump up from to reach the tapped point: under it, at the standing height of the
    /// destination.
    /// </summary>
    public Vector2 GetSituJumpPoi(Vector2 hit, Vector2 playerPos, Vector2 endPos)
    {
        return Point(Along(hit), Height(endPos));
    }
}

/// <summary>
/// Keeps the level's gravity and (re)builds the platforms from the cubes under it.
/// </summary>
public class GravityConverter
{
    public const int CubeMask = (1 << 12) | (1 << 13);

    public GravityState CurGravityState = new GravityState(GlobalConfig.Gravity.Down);
    public bool isRotating;

    /// <summary>
    /// The gravity of the running level.
    /// </summary>
    public static GravityState Current
    {
        get { return LevelLifeTime.Instance.levelCtrl.gravityConvter.CurGravityState; }
    }

    /// <summary>
    /// Places every cube still in play into the platforms and puts coins and the gate back in the
    /// grid (the grid was wiped before).
    /// </summary>
    public void PlaceCubes()
    {
        LevelCtrl ctrl = LevelLifeTime.Instance.levelCtrl;
        foreach (Cube cube in ctrl.cubeCtrl.allCubeList)
        {
            if (cube == null || !cube.gameObject.activeInHierarchy || ctrl.cubeCtrl.destroiedDestroiableCube.Contains(cube) || cube.CubeTrans.position.y > 200f)
            {
                continue;
            }
            ctrl.cubeCtrl.PlaceCube(cube.CubeTrans);
        }
        foreach (ConfigurableObject obj in ctrl.objList)
        {
            if (obj.cubeBehaviour != null && obj.gameObject.activeInHierarchy && obj.Trans.position.y <= 200f)
            {
                ctrl.gridInfo.AddObj(obj, obj.myType);
            }
        }
    }

    /// <summary>
    /// The nearest cubes within dis to the left [0] and right [1] of pos under the current gravity.
    /// </summary>
    public RaycastHit2D[] GetMySideCube(Vector2 pos, float dis)
    {
        return new RaycastHit2D[]
        {
            Physics2D.Raycast(pos, -CurGravityState.Right, dis, CubeMask),
            Physics2D.Raycast(pos, CurGravityState.Right, dis, CubeMask),
        };
    }
}
