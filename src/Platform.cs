using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A run of side-by-side cubes, which are its children: the ones the character can stand on in
/// order (myCubes, start to end) and the covered ones it holds but rejects.
/// </summary>
public class Platform : MonoBehaviour
{
    public List<Cube> myCubes = new List<Cube>();
    public List<Cube> myRejectCubes = new List<Cube>();
    public Cube start;
    public Cube end;
    public Transform slfTra;

    void Awake()
    {
        slfTra = transform;
    }

    /// <summary>
    /// Takes the cube out of this platform (and out of its children).
    /// </summary>
    public void CleanCube(Cube c)
    {
        myCubes.Remove(c);
        myRejectCubes.Remove(c);
        if (c.onwerPlatform == this)
        {
            c.onwerPlatform = null;
        }
        if (c.CubeTrans.parent == slfTra)
        {
            c.CubeTrans.parent = null;
        }
        UpdateStartAndEnd();
    }

    public void UpdateStartAndEnd()
    {
        myCubes.Sort();
        start = myCubes.Count > 0 ? myCubes[0] : null;
        end = myCubes.Count > 0 ? myCubes[myCubes.Count - 1] : null;
    }

    /// <summary>
    /// Reads the cubes from the children: a cube with another cube on top is rejected.
    /// </summary>
    public void UpdateMyCube()
    {
        myCubes.Clear();
        myRejectCubes.Clear();
        for (int i = 0; i < slfTra.childCount; i++)
        {
            Cube c = slfTra.GetChild(i).GetComponent<Cube>();
            if (c == null)
            {
                continue;
            }
            if (Physics2D.Raycast(c.JumpPos, GravityConverter.Current.Up, 0.1f, GravityConverter.CubeMask).collider != null)
            {
                myRejectCubes.Add(c);
                c.myMonther = this;
                if (c.onwerPlatform == this)
                {
                    c.onwerPlatform = null;
                }
            }
            else
            {
                myCubes.Add(c);
                c.onwerPlatform = this;
                if (c.myMonther == this)
                {
                    c.myMonther = null;
                }
            }
        }
        UpdateStartAndEnd();
    }
}

/// <summary>
/// A way from one platform to another: walk to takeOff on the first, then jump (or step) to land.
/// </summary>
public class PlatformLink
{
    public Platform from;
    public Platform to;
    public Vector2 takeOff;
    public Vector2 land;
}

/// <summary>
/// Keeps the level's platforms and the links between them.
/// </summary>
public class PlatformControl : IController
{
    public List<Platform> platforms = new List<Platform>();
    public Dictionary<Platform, List<PlatformLink>> links = new Dictionary<Platform, List<PlatformLink>>();
    GameObject template;

    public void OnLine()
    {
        template = Resources.Load<GameObject>("Prefabs/Platform");
    }

    public void OffLine()
    {
        CleanUpAllPla();
    }

    /// <summary>
    /// A new empty platform object (not yet registered: see AddPlatform).
    /// </summary>
    public GameObject GetPlatformObj()
    {
        return Object.Instantiate(template);
    }

    public void AddPlatform(Platform pla)
    {
        if (!platforms.Contains(pla))
        {
            platforms.Add(pla);
        }
    }

    /// <summary>
    /// Lets go of the platform's cubes and destroys it.
    /// </summary>
    public void CleanUpPla(Platform pla)
    {
        if (!platforms.Remove(pla))
        {
            return;
        }
        links.Remove(pla);
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < pla.slfTra.childCount; i++)
        {
            children.Add(pla.slfTra.GetChild(i));
        }
        foreach (Transform child in children)
        {
            Cube c = child.GetComponent<Cube>();
            if (c != null)
            {
                if (c.onwerPlatform == pla) c.onwerPlatform = null;
                if (c.myMonther == pla) c.myMonther = null;
            }
            child.parent = null;
        }
        pla.myCubes.Clear();
        pla.myRejectCubes.Clear();
        Object.Destroy(pla.gameObject);
    }

    public void CleanUpAllPla()
    {
        foreach (Platform pla in platforms.ToArray())
        {
            CleanUpPla(pla);
        }
        links.Clear();
    }

    /// <summary>
    /// Splits a platform whose standable cubes no longer touch into one platform per run; the
    /// first run stays on it. A platform left with no cube is cleaned up.
    /// </summary>
    public void ReGroupAndCreatePla(Platform pla)
    {
        pla.UpdateMyCube();
        GravityState g = GravityConverter.Current;
        List<Cube> cubes = new List<Cube>(pla.myCubes);
        Platform current = pla;
        for (int i = 1; i < cubes.Count; i++)
        {
            Vector2 a = cubes[i - 1].CubeTrans.position, b = cubes[i].CubeTrans.position;
            if (g.Height(a) != g.Height(b) || g.Along(b) - g.Along(a) != 1)
            {
                GameObject obj = GetPlatformObj();
                obj.transform.position = cubes[i].CubeTrans.position;
                current = obj.GetComponent<Platform>();
                AddPlatform(current);
            }
            if (current != pla)
            {
                cubes[i].CubeTrans.SetParent(current.slfTra);
                current.UpdateMyCube();
            }
        }
        pla.UpdateMyCube();
        if (pla.myCubes.Count == 0 && pla.myRejectCubes.Count == 0)
        {
            CleanUpPla(pla);
        }
    }

    /// <summary>
    /// Refreshes the platforms, then records for every pair the shortest way the character can
    /// walk or jump from one to the other within its reach (powerX along, powerY up or down).
    /// </summary>
    public void FindPlatformLink()
    {
        foreach (Platform pla in platforms.ToArray())
        {
            ReGroupAndCreatePla(pla);
        }
        MergeTouching();
        links.Clear();
        CharacterControl cc = LevelLifeTime.Instance.levelCtrl.characterControl;
        foreach (Platform a in platforms)
        {
            List<PlatformLink> list = new List<PlatformLink>();
            foreach (Platform b in platforms)
            {
                PlatformLink link = a == b ? null : FindLink(a, b, cc.powerX, cc.powerY);
                if (link != null)
                {
                    list.Add(link);
                }
            }
            links[a] = list;
        }
    }

    /// <summary>
    /// Joins the platforms whose end cubes touch (a cube that split them went away).
    /// </summary>
    void MergeTouching()
    {
        GravityState g = GravityConverter.Current;
        foreach (Platform a in platforms)
        {
            foreach (Platform b in platforms)
            {
                if (a == b || a.end == null || b.start == null)
                {
                    continue;
                }
                Vector2 pa = a.end.CubeTrans.position, pb = b.start.CubeTrans.position;
                if (g.Height(pa) == g.Height(pb) && g.Along(pb) - g.Along(pa) == 1)
                {
                    while (b.slfTra.childCount > 0)
                    {
                        b.slfTra.GetChild(0).SetParent(a.slfTra);
                    }
                    CleanUpPla(b);
                    a.UpdateMyCube();
                    // The list changed: the next pair is looked for afresh.
                    MergeTouching();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Going level or down, the character leaves from the end of a facing b and lands past a;
    /// going up, it lands on the end of b facing it, from a cell not under b; never through a cube.
    /// </summary>
    public static PlatformLink FindLink(Platform a, Platform b, float powerX, float powerY)
    {
        if (a.myCubes.Count == 0 || b.myCubes.Count == 0)
        {
            return null;
        }
        GravityState g = GravityConverter.Current;
        float aMin = g.Along(a.start.CubeTrans.position), aMax = g.Along(a.end.CubeTrans.position);
        float bMin = g.Along(b.start.CubeTrans.position), bMax = g.Along(b.end.CubeTrans.position);
        PlatformLink best = null;
        float bestCost = float.MaxValue;
        foreach (Cube ca in a.myCubes)
        {
            float ax = g.Along(ca.CubeTrans.position), ay = g.Height(ca.CubeTrans.position);
            foreach (Cube cb in b.myCubes)
            {
                float bx = g.Along(cb.CubeTrans.position), by = g.Height(cb.CubeTrans.position);
                float dx = bx - ax, dy = by - ay;
                if (dx == 0 || Mathf.Abs(dx) > powerX || Mathf.Abs(dy) > powerY)
                {
                    continue;
                }
                bool ok = dy <= 0
                    ? ax == (dx > 0 ? aMax : aMin) && (bx > aMax || bx < aMin)
                    : bx == (dx > 0 ? bMin : bMax) && (ax > bMax || ax < bMin);
                float cost = Mathf.Abs(dx) + Mathf.Abs(dy);
                if (ok && cost < bestCost && !Blocked(g, ax, bx, ay + 1, by + 1))
                {
                    bestCost = cost;
                    best = new PlatformLink { from = a, to = b, takeOff = ca.JumpPos, land = cb.JumpPos };
                }
            }
        }
        return best;
    }

    /// <summary>
    /// Whether a cube stands in the columns between the two, from one standing height to the other.
    /// </summary>
    static bool Blocked(GravityState g, float ax, float bx, float ah, float bh)
    {
        GridOccupyInfo grid = LevelLifeTime.Instance.levelCtrl.gridInfo;
        for (float x = Mathf.Min(ax, bx) + 1; x < Mathf.Max(ax, bx); x++)
        {
            for (float h = Mathf.Min(ah, bh); h <= Mathf.Max(ah, bh); h++)
            {
                if (grid.IsCubeOccupy(g.Point(x, h)))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
