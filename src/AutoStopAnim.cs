/*
 * Lets an animation event switch off its own Animator. CoinAudio does nothing.
 */
using UnityEngine;

public class AutoStopAnim : MonoBehaviour {

    public Animator animator;
    public void DisableAnimator()
    {
        animator.enabled = false;
    }
    public void CoinAudio() 
    {
        
    }
}
