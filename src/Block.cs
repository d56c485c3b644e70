/*
 * Normal block. On start it takes trail and placement effects from the object pool. When the
 * player steps on it, it shakes if its tween is enabled and, if it is movable, dispatches
 * BlockStepOn before the base handling runs.
 */
using UnityEngine;
using Utility;

public class Block : BlockBase
{
    public GameObject block;

    #region Ctrl
    protected override void OnStart()
    {
        base.OnStart();
		Utility.Singleton<Utility.ObjectPoolManager>.Instance.Acquire(Effect_Level_Normal.eff_normal_tuowei.ToString(),null,followFx.transform);
		Utility.Singleton<Utility.ObjectPoolManager>.Instance.Acquire(Effect_Level_Normal.eff_normal_tuowei_place.ToString(),null,putDownEffect.transform);
    }

  

    public override void PutDown()
    {
        base.PutDown();
    }

    public void PlayStand()
    {
        TweenPosition tween = block.transform.GetComponent<TweenPosition>();
        // The shake runs only after the block's tween has been enabled.
        if (!tween.enabled)
            return;
        StartCoroutine(BlockShake(block.transform));
    }

    public override void PlayerEnter()
    {
        PlayStand();
        if (!canNotMove)
        {
			Singleton<EventManager>.Instance.DispatchEvent(EventID.BlockStepOn, this);
        }
        base.PlayerEnter();
    }
    #endregion
}
