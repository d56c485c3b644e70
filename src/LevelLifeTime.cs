using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One per running level: holds its controller and calls the level's update callbacks each frame
/// unless the game is paused.
/// </summary>
public class LevelLifeTime : MonoBehaviour
{
    public static LevelLifeTime Instance;

    public LevelCtrl levelCtrl;
    public bool pauseGame;
    /// <summary>
    /// The grid lines shown while a block is dragged.
    /// </summary>
    public GameObject AssistLine;
    /// <summary>
    /// Set when the player switched the assist line on from its button.
    /// </summary>
    public bool FromUIClick;

    List<IUpdater> updaters = new List<IUpdater>();

    /// <summary>
    /// Makes the level's lifetime object and brings the controller on line with the level data.
    /// </summary>
    public static void Create(LevelCtrl ctrl, LevelData data)
    {
        new GameObject("LevelLifeTime").AddComponent<LevelLifeTime>().levelCtrl = ctrl;
        ctrl.OnLine(data);
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void AddUpdateCallback(IUpdater updater)
    {
        if (!updaters.Contains(updater))
        {
            updaters.Add(updater);
        }
    }

    public void RemoveUpdateCallback(IUpdater updater)
    {
        updaters.Remove(updater);
    }

    void Update()
    {
        if (pauseGame)
        {
            return;
        }
        foreach (IUpdater updater in updaters.ToArray())
        {
            updater.OnUpdate();
        }
    }

    public void SetAssistLineVisible(bool visible)
    {
        AssistLine.SetActive(visible);
    }
}
