using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
/// Path helpers for the running level.
/// </summary>
public class PathingAss : Singleton<PathingAss>
{
    /// <summary>
    /// The cube right under the character's cell under the current gravity, or null.
    /// </summary>
    public Cube GetStandingCube()
    {
        LevelCtrl ctrl = LevelLifeTime.Instance.levelCtrl;
        Vector2 pos = ctrl.Player.transform.position.IntV3To2();
        RaycastHit2D hit = Physics2D.Raycast(pos, ctrl.gravityConvter.CurGravityState.DownDir, 1f, GravityConverter.CubeMask);
        return hit.collider != null ? hit.collider.GetComponent<Cube>() : null;
    }
}

/// <summary>
/// Finds the way between two platforms over the recorded links and lays out its points.
/// </summary>
public class PathFinding
{
    /// <summary>
    /// Set for a tap on a coin of the own platform: the path jumps up and back in place.
    /// </summary>
    public static bool jumpInPlace;
    public List<Vector2> tmpAblePath = new List<Vector2>();
    CharacterControl cc;

    public PathFinding(CharacterControl cc)
    {
        this.cc = cc;
    }

    /// <summary>
    /// Starts the path from the standing cube's platform to the tapped cube's one: to each link's
    /// take-off point, to its landing point, then on to endPos. False when it can't be reached.
    /// </summary>
    public bool Finding()
    {
        PlatformControl plaControl = LevelLifeTime.Instance.levelCtrl.plaControl;
        plaControl.FindPlatformLink();
        List<PlatformLink> route = Route(plaControl, cc.standingCube.onwerPlatform, cc.myHitCube.onwerPlatform);
        if (route == null)
        {
            return false;
        }
        tmpAblePath.Clear();
        foreach (PlatformLink link in route)
        {
            tmpAblePath.Add(link.takeOff);
            tmpAblePath.Add(link.land);
        }
        tmpAblePath.Add(cc.endPos);
        cc.pathControl.InitPathInfo(tmpAblePath);
        cc.pathControl.PathMove();
        return true;
    }

    /// <summary>
    /// The fewest links from one platform to the other (breadth first), or null.
    /// </summary>
    public static List<PlatformLink> Route(PlatformControl plaControl, Platform from, Platform to)
    {
        Dictionary<Platform, PlatformLink> cameBy = new Dictionary<Platform, PlatformLink>();
        Queue<Platform> open = new Queue<Platform>();
        open.Enqueue(from);
        cameBy[from] = null;
        while (open.Count > 0)
        {
            Platform p = open.Dequeue();
            if (p == to)
            {
                List<PlatformLink> route = new List<PlatformLink>();
                for (PlatformLink l = cameBy[p]; l != null; l = cameBy[l.from])
                {
                    route.Insert(0, l);
                }
                return route;
            }
            List<PlatformLink> next;
            if (!plaControl.links.TryGetValue(p, out next))
            {
                continue;
            }
            foreach (PlatformLink l in next)
            {
                if (!cameBy.ContainsKey(l.to))
                {
                    cameBy[l.to] = l;
                    open.Enqueue(l.to);
                }
            }
        }
        return null;
    }
}

/// <summary>
/// Moves the character along the path's points over frames: runs along cubes, jumps elsewhere,
/// turns round when the direction changes, collects what lies in the cells it passes.
/// </summary>
public class PathControl : IUpdater
{
    /// <summary>
    /// How long a move stays paused by a clip (the turn) before the clip's closing events run;
    /// the clips here carry no events of their own.
    /// </summary>
    public const float PauseTime = 0.2f;
    public const float JumpHeight = 1f;
    public const float MinJumpTime = 0.4f;

    public bool isPathing;
    public string lstAnimName = GlobalConfig.PlayerBehaviour.Idle.ToString();
    public GlobalConfig.PlayerBehaviour lstBehaviour = GlobalConfig.PlayerBehaviour.Idle;

    CharacterControl cc;
    List<Vector2> points = new List<Vector2>();
    int index;
    Vector2 from, to;
    float t, duration, arc;
    bool paused;
    float pausedFor;
    Vector2 lastCell;

    public PathControl(CharacterControl cc)
    {
        this.cc = cc;
    }

    public void InitPathInfo(List<Vector2> path)
    {
        ForceDonePathing();
        points.Clear();
        points.AddRange(path);
        index = 0;
    }

    public void PathMove()
    {
        isPathing = true;
        paused = false;
        lastCell = cc.NormalizingPlayerPos;
        LevelLifeTime.Instance.AddUpdateCallback(this);
        NextSegment();
    }

    public void PauseMove()
    {
        paused = true;
        pausedFor = 0;
    }

    public void PlayMove(bool playLstAnim)
    {
        paused = false;
        if (playLstAnim)
        {
            cc.animator.Play(lstAnimName);
        }
    }

    /// <summary>
    /// Stops where the character is.
    /// </summary>
    public void ForceDonePathing()
    {
        isPathing = false;
        paused = false;
        index = points.Count;
        LevelLifeTime.Instance.RemoveUpdateCallback(this);
        // However the path ended (done, the gate, a replay), blocks may be dragged again.
        UPDLevel.instance.canNotDragBlock = false;
    }

    public void ResetInfo()
    {
        points.Clear();
        index = 0;
        SetBehaviour(GlobalConfig.PlayerBehaviour.Idle);
        cc.animator.Play(lstAnimName);
    }

    void SetBehaviour(GlobalConfig.PlayerBehaviour behaviour)
    {
        lstBehaviour = behaviour;
        lstAnimName = behaviour.ToString();
        cc.playerBehaviour = behaviour;
    }

    /// <summary>
    /// Starts the move to the next point that is not where the character already is.
    /// </summary>
    void NextSegment()
    {
        while (index < points.Count && points[index] == cc.PlayerPos)
        {
            index++;
        }
        if (index >= points.Count)
        {
            Finish();
            return;
        }
        GravityState g = LevelLifeTime.Instance.levelCtrl.gravityConvter.CurGravityState;
        from = cc.PlayerPos;
        to = points[index];
        t = 0;
        float dy = g.Height(to) - g.Height(from);
        float dist = Vector2.Distance(from, to);
        if (dy == 0 && IsOnCubes(g, from, to))
        {
            SetBehaviour(GlobalConfig.PlayerBehaviour.Run);
            duration = dist / cc.moveSpeed;
        }
        else
        {
            SetBehaviour(dy > 0 ? GlobalConfig.PlayerBehaviour.JumpUp : GlobalConfig.PlayerBehaviour.JumpDown);
            duration = Mathf.Max(MinJumpTime, dist / cc.moveSpeed);
        }
        // A jump straight up to a coin and back goes without the arc.
        arc = PathFinding.jumpInPlace && g.Along(from) == g.Along(to) ? 0f : JumpHeight;
        cc.animator.Play(lstAnimName);
        cc.SetOrientation(g.Along(from), g.Along(to));
    }

    /// <summary>
    /// Whether every cell from a to b (same height) has a cube under it.
    /// </summary>
    static bool IsOnCubes(GravityState g, Vector2 a, Vector2 b)
    {
        GridOccupyInfo grid = LevelLifeTime.Instance.levelCtrl.gridInfo;
        float step = Mathf.Sign(g.Along(b) - g.Along(a));
        int count = (int)Mathf.Abs(g.Along(b) - g.Along(a));
        for (int i = 0; i <= count; i++)
        {
            Vector2 under = g.Point(g.Along(a) + step * i, g.Height(a)) + g.DownDir;
            if (!grid.IsCubeOccupy(under))
            {
                return false;
            }
        }
        return true;
    }

    public void OnUpdate()
    {
        if (!isPathing)
        {
            return;
        }
        if (paused)
        {
            pausedFor += Time.deltaTime;
            if (pausedFor >= PauseTime)
            {
                EndPause();
            }
            return;
        }
        t = Mathf.Min(1f, t + Time.deltaTime / duration);
        Vector2 pos = Vector2.Lerp(from, to, t);
        if (lstBehaviour != GlobalConfig.PlayerBehaviour.Run)
        {
            pos += LevelLifeTime.Instance.levelCtrl.gravityConvter.CurGravityState.Up * (arc * 4f * t * (1f - t));
        }
        cc.PlayerPos = pos;
        // Picks the standing cube up again after a jump lost it, so the character's tracking goes on.
        cc.ReCheckStandingCube();
        CheckCell();
        if (!isPathing || t < 1f)
        {
            return;
        }
        if (lstBehaviour != GlobalConfig.PlayerBehaviour.Run)
        {
            cc.PlayLandEffect();
        }
        index++;
        NextSegment();
    }

    /// <summary>
    /// Runs the pausing clip's events: the turn's resume and flip, then a plain resume if the
    /// next move is a jump (which only replays its animation).
    /// </summary>
    void EndPause()
    {
        AnimEvent animEvent = cc.animator.GetComponent<AnimEvent>();
        animEvent.RecoverMoveWithLastAnim();
        animEvent.FlipPlayer();
        if (paused)
        {
            animEvent.RecoverMove();
        }
    }

    /// <summary>
    /// On entering a new cell, lets the coin or gate there react.
    /// </summary>
    void CheckCell()
    {
        Vector2 cell = cc.NormalizingPlayerPos;
        if (cell == lastCell)
        {
            return;
        }
        lastCell = cell;
        ConfigurableObject obj = LevelLifeTime.Instance.levelCtrl.gridInfo.GetGridInfo(cell);
        if (obj != null && obj.cubeBehaviour != null)
        {
            obj.cubeBehaviour.OnPlayerEnter();
        }
    }

    void Finish()
    {
        ForceDonePathing();
        SetBehaviour(GlobalConfig.PlayerBehaviour.Idle);
        cc.animator.Play(lstAnimName);
    }
}
