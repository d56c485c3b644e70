using UnityEngine;

/// <summary>
/// The controller of a custom level run from the level editor. Nothing in this build enters the
/// editor; the level screens only ask whether the running level is one.
/// </summary>
public class EditorLevelCtrl : LevelCtrl
{
    /// <summary>
    /// The editor's last test run before publishing, whose moves are recorded.
    /// </summary>
    public bool finalTest;
    public EditorLevelTip levelTip = new EditorLevelTip();
}

/// <summary>
/// Makes the records of an editor test run's moves.
/// </summary>
public class EditorLevelTip
{
    public EditorFrameRecord GetRecord(string action, object target, bool flag1, bool flag2, bool flag3, bool flag4, Vector2[] blockPos)
    {
        return new EditorFrameRecord
        {
            action = action,
            target = target,
            flags = new bool[] { flag1, flag2, flag3, flag4 },
            blockPos = blockPos,
        };
    }
}

/// <summary>
/// One recorded move of an editor test run: what was done and where the blocks stood after it.
/// </summary>
public class EditorFrameRecord
{
    public string action;
    public object target;
    public bool[] flags;
    public Vector2[] blockPos;
}

/// <summary>
/// The level editor's state: the custom level being run and how its run ends.
/// </summary>
public class CustomEditorLevelManager
{
    public static CustomEditorLevelManager instance;
    public CusLevelSaveInfo cusLevelInfo;
    public EditorRunType currRunType = new EditorRunType();
}

/// <summary>
/// How a run of a custom level ends.
/// </summary>
public class EditorRunType
{
    /// <summary>
    /// Ends the run: back to the main scene.
    /// </summary>
    public void EndRun()
    {
        LevelLifeTime.Instance.levelCtrl.BackMainScene();
    }
}
