using System.Collections;
using UnityEngine;

/// <summary>
/// A block the player builds with: handed out by BlockBtn or picked up again in the level (NGUI
/// drag events), it follows the pointer snapped to the grid and joins the platforms as it moves.
/// Once the character steps on it, it is locked.
/// </summary>
public class BlockBase : MonoBehaviour, IColliderAble
{
    public GameObject followFx;     // anchor of the trail effect shown while dragging
    public GameObject putDownEffect; // anchor of the effect played on placing
    public GameObject cirrus;       // lock sign shown once the block can no longer move

    public bool drag;               // being dragged now
    public bool canNotMove;         // locked: can't be picked up
    public bool startDrag;          // the pointer really moved the block in this drag
    protected bool _cantBack;       // placed in the level: a new drag starts from here

    void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
        putDownEffect.SetActive(false);
        cirrus.SetActive(false);
        SwitchFollowEffect(drag);
    }

    public void SwitchFollowEffect(bool isOn)
    {
        followFx.SetActive(isOn);
    }

    #region Drag in the level (NGUI events)
    protected virtual void OnDragStart()
    {
        drag = !canNotMove && _cantBack && !UPDLevel.instance.canNotDragBlock && !LevelLifeTime.Instance.levelCtrl.characterControl.pathControl.isPathing;
        startDrag = false;
    }

    void OnDrag(Vector2 delta)
    {
        if (drag && _cantBack)
        {
            Dragging();
        }
    }

    void OnDragEnd()
    {
        if (!_cantBack)
        {
            return;
        }
        OnDragRealse();
        if (startDrag)
        {
            DragEndProcess();
        }
        else
        {
            drag = false;
            UPDLevel.instance.canNotDragBlock = false;
        }
    }

    /// <summary>
    /// The pointer let go of a block picked up in the level.
    /// </summary>
    public virtual void OnDragRealse()
    {
        SwitchFollowEffect(false);
    }
    #endregion

    /// <summary>
    /// Moves the block to the free grid cell under the pointer, inside the level, and joins it to
    /// the platforms there.
    /// </summary>
    public void Dragging()
    {
        LevelCtrl ctrl = LevelLifeTime.Instance.levelCtrl;
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 cell = new Vector2(Mathf.Clamp(Mathf.Round(world.x), 0, ctrl.LevelData.Line - 1), Mathf.Clamp(Mathf.Round(world.y), 0, ctrl.LevelData.Row - 1));
        if (cell == (Vector2)transform.position || ctrl.gridInfo.GetGridInfo(cell) != null)
        {
            return;
        }
        Vector3 playerPos = ctrl.Player.transform.position;
        if (Mathf.Round(playerPos.x) == cell.x && Mathf.Round(playerPos.y) == cell.y)
        {
            return;
        }
        if (!startDrag)
        {
            // The first move freezes the character and the camera, as BlockBtn does for its drags.
            startDrag = true;
            ctrl.characterControl.canNotMove = true;
            ctrl.folCamera.canNotMove = true;
            LevelLifeTime.Instance.SetAssistLineVisible(true);
            SwitchFollowEffect(true);
        }
        transform.position = new Vector3(cell.x, cell.y, transform.position.z);
        ctrl.cubeCtrl.PlaceCube(transform);
    }

    /// <summary>
    /// Places the dragged block for good; a Balance level then balances its halves.
    /// </summary>
    public void DragEndProcess(bool isFromUI = false)
    {
        LevelCtrl ctrl = LevelLifeTime.Instance.levelCtrl;
        // Placed, it can be picked up again until the character steps on it.
        drag = false;
        canNotMove = false;
        SwitchFollowEffect(false);
        ctrl.cubeCtrl.PlaceCube(transform);
        // The platforms are read again: a cube the block covers can no longer be walked over.
        ctrl.plaControl.FindPlatformLink();
        PutDown();
        DragEnd(isFromUI);
        if (ctrl.LevelData.LevelType == GlobalConfig.LevelType.Balance)
        {
            ctrl.BalanceCtrl.MakeBalance();
        }
    }

    protected virtual void DragEnd(bool isFromUI = false)
    {
        startDrag = false;
        ReleaseLevel();
        UPDLevel.instance.canNotDragBlock = false;
        if (isFromUI)
        {
            UPDLevel.instance.pnLevel.SetDragCubeIcon();
        }
    }

    /// <summary>
    /// Marks the block as standing in the level and plays the placing effect.
    /// </summary>
    public virtual void PutDown()
    {
        _cantBack = true;
        putDownEffect.SetActive(false);
        putDownEffect.SetActive(true);
    }

    /// <summary>
    /// A cancelled drag: the block leaves its platform and the grid and is destroyed.
    /// </summary>
    public void DestroyProcess()
    {
        LevelLifeTime.Instance.levelCtrl.cubeCtrl.DragCubeBack(gameObject);
        ReleaseLevel();
    }

    /// <summary>
    /// Lets the character and the camera move again and hides the assist line unless the player
    /// switched it on.
    /// </summary>
    void ReleaseLevel()
    {
        LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = false;
        LevelLifeTime.Instance.levelCtrl.folCamera.canNotMove = false;
        if (!LevelLifeTime.Instance.FromUIClick)
        {
            LevelLifeTime.Instance.SetAssistLineVisible(false);
        }
    }

    /// <summary>
    /// The character stepped on the block: from now on it stays where it is.
    /// </summary>
    public virtual void PlayerEnter()
    {
        canNotMove = true;
    }

    public void OnPlayerEnterCube()
    {
        PlayerEnter();
    }

    public void OnPlayerLeaveCube()
    {
        // A locked block stays locked when the character leaves it: nothing to undo.
    }

    /// <summary>
    /// Dips the block's art and brings it back over a few frames.
    /// </summary>
    protected IEnumerator BlockShake(Transform target)
    {
        Vector3 origin = target.localPosition;
        float[] dips = { -0.08f, -0.12f, -0.06f, 0f };
        for (int i = 0; i < dips.Length; i++)
        {
            target.localPosition = origin + Vector3.up * dips[i];
            yield return null;
        }
    }
}
