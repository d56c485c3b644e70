/*
 * Lets the player drag a copy of the current level block from a UI button into the scene.
 * OnDragStart passes a chain of guards, then clones the block off-screen, flags it as dragging and
 * hands it to the cube controller. It also locks the character, the camera and further drags
 * through shared level flags. OnDrag cancels the clone if the pointer comes back over the button
 * after leaving it. OnDragEnd either tweens the clone back and deletes it or registers it in the
 * level's cube and block lists. IsShowAddPaenl opens the ads panel once the perfect-cube supply is
 * spent.
 */
using UnityEngine;
using Utility;

public class BlockBtn : UIDragDropItem
{
    /// <summary>
    /// This holds the clone being dragged, or null when no drag is active; OnDrag and OnDragEnd do
    /// nothing while it is null.
    /// </summary>
    GameObject mDragingCube;
    private BlockBase mBlockBase;
    /// <summary>
    /// Set once the pointer leaves the button during a drag; a later hover back over the button
    /// cancels the drag.
    /// </summary>
    bool isDragOut;
    PNLevel pnLevel;
    Vector3 startPos;

    public GameObject DragingCube
    {
        get { return mDragingCube; }
        set { mDragingCube = value; }
    }

    protected override void Start()
    {
        pnLevel = transform.GetComponentInParent<PNLevel>();
    }

    protected override void OnDragStart()
    {
        // Drag starts are rejected for multi-touch, an active drag lock, a missing block, a
        // pathing character, a sleeping block, no cubes left, or a shown add-cube panel.
        if (UnityEngine.Input.touchCount >= 2)
        {
            return;
        }
        if (UPDLevel.instance.canNotDragBlock)
        {
            return;
        }
        if (LevelLifeTime.Instance.levelCtrl.CurrentBlock.gameObject == null)
        {
            return;
        }
        if (LevelLifeTime.Instance.levelCtrl.characterControl.pathControl.isPathing)
        {
            return;
        }
        if (LevelLifeTime.Instance.levelCtrl.CurrentBlock.gameObject.GetComponent<BlockBase>() is BlockSleep)
        {
            return;
        }
        if (pnLevel.TotalAbleCubeNum() <= 0)
        {
            return;
        }
        if (IsShowAddPaenl())
        {
            return;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion(AudionClipName.Click_7.ToString());
        // When this drag uses the last cube, the button icon switches to none before the clone
        // appears.
        if (pnLevel.IsLastOneCube())
        {
            UPDLevel.instance.pnLevel.SetNoneIcon();
        }
        LevelLifeTime.Instance.levelCtrl.characterControl.canNotMove = true;
        LevelLifeTime.Instance.levelCtrl.folCamera.canNotMove = true;
        // The cancel paths reset this lock, but an accepted drop in OnDragEnd leaves it set.
        UPDLevel.instance.canNotDragBlock = true;
        LevelLifeTime.Instance.SetAssistLineVisible(true);
        // Vector3.left * 100 spawns the clone at x = -100, out of view until PlaceCube positions
        // it.
        mDragingCube = GameObject.Instantiate(LevelLifeTime.Instance.levelCtrl.CurrentBlock.gameObject, Vector3.left * 100, Quaternion.identity);
        // On gravity levels the clone copies the rotation of pnLevel.cubeDrag.
        if (LevelLifeTime.Instance.levelCtrl.LevelData.LevelType == GlobalConfig.LevelType.Gravity)
        {
            mDragingCube.transform.eulerAngles = pnLevel.cubeDrag.transform.eulerAngles;
        }
        mBlockBase = mDragingCube.GetComponent<BlockBase>();
        mBlockBase.drag = true;
        mBlockBase.canNotMove = true;
        mDragingCube.SetActive(true);
        mBlockBase.SwitchFollowEffect(true);
        LevelLifeTime.Instance.levelCtrl.cubeCtrl.PlaceCube(mDragingCube.transform);
        // This pointer world position is where a rejected drop tweens back to.
        startPos = Camera.main.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
        isDragOut = false;
    }

    protected override void OnDrag(Vector2 delta)
    {
        if (mDragingCube == null)
        {
            return;
        }
        mBlockBase.Dragging();
        if (UICamera.hoveredObject != this.gameObject && isDragOut == false)
        {
            isDragOut = true;
        }

        // Returning to the button after leaving it undoes the drag: it releases the lock, destroys
        // the clone and restores the drag icon.
        if (UICamera.hoveredObject == this.gameObject && isDragOut == true)
        {
            isDragOut = false;
            UPDLevel.instance.canNotDragBlock = false;
            DeleteBlock();
            UPDLevel.instance.pnLevel.SetDragCubeIcon();
        }
    }

    private void DeleteBlock()
    {
        // The drag flag is cleared before DestroyProcess, and the reference is nulled so later
        // drag events stop early.
        mBlockBase.drag = false;
        mBlockBase.DestroyProcess();
        mDragingCube = null;
    }

    protected override void OnDragEnd()
    {
        if (mDragingCube == null)
        {
            return;
        }
        // A clone at z >= 100 ends the drag with nothing done: the clone stays in place and the
        // drag lock stays set.
        if (mDragingCube.transform.position.z >= 100)
        {
            return;
        }
        // A zero blockLimitPos means no limit; otherwise a drop more than 0.5 units away tweens
        // back to the start point and is removed, as is a drop where the block can't stand (it
        // never left its spawn point).
        if (!mBlockBase.startDrag || pnLevel.blockLimitPos != Vector3.zero && Vector2.Distance(mDragingCube.transform.position, pnLevel.blockLimitPos) > 0.5f)
        {
            TweenPosition.Begin(mBlockBase.gameObject, 0.3f, startPos, true).AddOnFinished(() =>
            {
                isDragOut = false;
                UPDLevel.instance.canNotDragBlock = false;
                DeleteBlock();
                UPDLevel.instance.pnLevel.SetDragCubeIcon();
            }).oneShot = true;
            return;
        }
        else
        {
            // An accepted block joins both the cube list and the block list before DragEndProcess
            // runs.
            LevelLifeTime.Instance.levelCtrl.cubeCtrl.allCubeList.Add(mBlockBase.GetComponent<Cube>());
            LevelLifeTime.Instance.levelCtrl.BlockList.Add(mBlockBase);
            mBlockBase.DragEndProcess(true);
            mDragingCube = null;
        }
    }

    /// <summary>
    /// Returns true only when the perfect cubes are used up, no cubes have been added yet and the
    /// level type isn't Sleep; in that case it also opens the ads panel.
    /// </summary>
    public bool IsShowAddPaenl()
    {
        if (!pnLevel.PerfectAbleCubeIsOver())
        {
            return false;
        }
        if (UPDLevel.instance.isAddCubes)
        {
            return false;
        }
        if (LevelLifeTime.Instance.levelCtrl.LevelData.LevelType == GlobalConfig.LevelType.Sleep)
        {
            return false;
        }
        UPDLevel.instance.ShowAdsPanel();
        return true;
    }

    public void OnClickAddCube()
    {
        // The result is ignored; the call is made only for its side effect of opening the ads
        // panel.
        IsShowAddPaenl();
    }
}
