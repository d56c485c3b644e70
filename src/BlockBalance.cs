/*
 * Balance-mode block. On start it takes pooled trail and placement effects. Starting a drag stops
 * other blocks from being dragged, and releasing a started drag turns off balance input. Stepping
 * onto a movable one shakes it, shows cirrus and plays the lock sound. Putting it down marks it as
 * unable to go back and plays its tween.
 */
using UnityEngine;
using Utility;
public class BlockBalance : BlockBase
{
    public SpriteRenderer block;
    bool isFirstLeave;

    protected override void OnStart()
    {
        base.OnStart();
		Utility.Singleton<Utility.ObjectPoolManager>.Instance.Acquire(Effect_Level_Balance.eff_balance_tuowei.ToString(),null,followFx.transform);
		Utility.Singleton<Utility.ObjectPoolManager>.Instance.Acquire(Effect_Level_Balance.eff_balance_tuowei_place.ToString(),null,putDownEffect.transform);
    }

    protected override void OnDragStart()
    {
        base.OnDragStart();
        // This level-wide flag is set when any balance block starts a drag, so other blocks can't
        // be dragged while it stays true.
        UPDLevel.instance.canNotDragBlock = true;
    }

    /// <summary>
    /// 拖动方块结束
    /// </summary>
    public override void OnDragRealse()
    {
        base.OnDragRealse();
        if (startDrag)
        {
            LevelLifeTime.Instance.levelCtrl.BalanceCtrl.DisableInput();
        }
    }


    /// <summary>
    /// 自动开始人
    /// </summary>
    public override void PlayerEnter()
    {
        if (!canNotMove)
        {
            StartCoroutine(BlockShake(block.transform));
            cirrus.SetActive(true);
            SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion(AudionClipName.LockBlock.ToString());
        }
        base.PlayerEnter();
    }


    protected override void DragEnd(bool isFromUI = false)
    {
        base.DragEnd(isFromUI);
        // Recorded after the base drag end, so the level knows which block changed last.
        LevelLifeTime.Instance.levelCtrl.lastChangeBlock = this;
    }

    /// <summary>
    /// 仅仅把方块拿起来,拖动结束
    /// </summary>
    public override void PutDown()
    {
        base.PutDown();
        // Set after base.PutDown, so the base call still sees the old value.
        _cantBack = true;

        TweenPosition tween = block.GetComponent<TweenPosition>();
        tween.enabled = true;
        tween.PlayForward();
    }
}
