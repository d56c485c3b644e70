/*
 * Forwards animation-event calls to the linked CharacterControl, and each one does nothing unless
 * isRecAniEve is set. RecoverMoveWithLastAnim sets isFlip, so the next FlipPlayer call turns the
 * character back once.
 */
using UnityEngine;

public class AnimEvent : MonoBehaviour {

    public CharacterControl cc;
    public bool isRecAniEve;
    public bool isFlip;

    public void RecoverMove()
    {
        if (!isRecAniEve)
            return;
        cc.RecoverMove(true);
    }

    public void FlipPlayer()
    {
        if (!isRecAniEve)
            return;
        if (isFlip)
        {
            cc.TurnBack();
            isFlip = false;
        }
    }

    public void RecoverMoveWithLastAnim()
    {
        if (!isRecAniEve)
            return;
        isFlip = true;
        // The last behaviour comes from the level's own character control, not from cc. A jump
        // replays the last animation instead of resuming movement.
        GlobalConfig.PlayerBehaviour behaviour = LevelLifeTime.Instance.levelCtrl.characterControl.pathControl.lstBehaviour;
        if (behaviour == GlobalConfig.PlayerBehaviour.JumpDown || behaviour == GlobalConfig.PlayerBehaviour.JumpUp)
        {
            cc.PlayLstAnim();
        }
        else
        {
            cc.RecoverMove(true);
        }

    }

    public void PauseMove()
    {
        if (!isRecAniEve)
            return;
        cc.PauseMove();
    }
	
}
