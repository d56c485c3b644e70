/// <summary>
/// Something the character stands on that reacts when it steps on or off (blocks).
/// </summary>
public interface IColliderAble
{
    void OnPlayerEnterCube();
    void OnPlayerLeaveCube();
}

/// <summary>
/// A cube that reacts to a tap on it.
/// </summary>
public interface IBlock
{
    void OnClick();
}

/// <summary>
/// Called once a frame by LevelLifeTime while the level is not paused.
/// </summary>
public interface IUpdater
{
    void OnUpdate();
}

/// <summary>
/// A part of the level controller that is set up on entering and torn down on leaving.
/// </summary>
public interface IController
{
    void OnLine();
    void OffLine();
}

/// <summary>
/// What a level object (coin, gate) does when the character reaches its grid cell.
/// </summary>
public interface ICubeBehaviour
{
    void OnPlayerEnter();
}
