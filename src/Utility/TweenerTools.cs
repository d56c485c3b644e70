using System;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Fades a panel's transform in or out with its TweenAlpha (added if missing), then calls back.
    /// </summary>
    public class TweenerTools : Singleton<TweenerTools>
    {
        const float duration = 0.25f;

        /// <summary>
        /// Fades in from 0 to 1; lockEvents blocks NGUI input until it is done.
        /// </summary>
        public void OpenTween(Action callBack, Transform twObj, bool lockEvents)
        {
            Play(twObj, 0f, 1f, lockEvents, callBack);
        }

        /// <summary>
        /// Fades out from 1 to 0, blocking NGUI input meanwhile.
        /// </summary>
        public void CloseTween(Action callBack, Transform twObj)
        {
            Play(twObj, 1f, 0f, true, callBack);
        }

        /// <summary>
        /// Plays the last fade on twObj backwards.
        /// </summary>
        public void ReverseTween(Action callBack, Transform twObj)
        {
            TweenAlpha tween = twObj.gameObject.AddOrGetComponent<TweenAlpha>();
            Play(twObj, tween.to, tween.from, false, callBack);
        }

        void Play(Transform twObj, float from, float to, bool lockEvents, Action callBack)
        {
            TweenAlpha tween = twObj.gameObject.AddOrGetComponent<TweenAlpha>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.onFinished.Clear();
            if (lockEvents)
            {
                UICamera.ignoreAllEvents = true;
            }
            tween.AddOnFinished(() =>
            {
                if (lockEvents)
                {
                    UICamera.ignoreAllEvents = false;
                }
                callBack();
            });
            tween.tweenFactor = 0f;
            tween.PlayForward();
        }
    }
}
