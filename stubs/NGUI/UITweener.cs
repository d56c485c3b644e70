// Stand-in for NGUI's tweens: UITweener with TweenAlpha and TweenPosition. They move over frames
// by Time.deltaTime (linear), once, and run their onFinished delegates when they end.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mFactor;
    float mSign = 1f;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Math.Clamp(value, 0f, 1f); }
    }

    void Update()
    {
        if (!mStarted)
        {
            Begin();
            return;
        }
        mFactor += duration == 0f ? mSign : mSign * Time.deltaTime / duration;
        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Math.Clamp(mFactor, 0f, 1f);
            OnUpdate(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }

    // The first frame does not move yet: it shows the current factor.
    void Begin()
    {
        mStarted = true;
        OnUpdate(mFactor, false);
    }

    public void Play(bool forward)
    {
        mSign = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        if (!mStarted)
        {
            Begin();
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    // Back to the start of the current direction, shown at once.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mSign < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    public EventDelegate AddOnFinished(EventDelegate.Callback del)
    {
        return EventDelegate.Add(onFinished, del);
    }

    public EventDelegate AddOnFinished(EventDelegate del)
    {
        return EventDelegate.Add(onFinished, del);
    }

    // What NGUI's Begin does to a tween it sets up anew: once, forward from the start, enabled.
    protected void Restart(float newDuration)
    {
        mStarted = false;
        mFactor = 0f;
        mSign = 1f;
        duration = newDuration;
        enabled = true;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // Sets the alpha of the object's widget, or else of its SpriteRenderer.
    protected override void OnUpdate(float factor, bool isFinished)
    {
        float a = from + (to - from) * factor;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = a;
            return;
        }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            Color c = sr.color;
            c.a = a;
            sr.color = c;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin(go, duration, pos, false);
    }

    /// <summary>
    /// Tweens go from where it is to pos (the object's own TweenPosition is reused, its onFinished
    /// list kept); a duration of 0 or less jumps there at once.
    /// </summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = go.GetComponent<TweenPosition>();
        if (comp == null)
        {
            comp = go.AddComponent<TweenPosition>();
        }
        comp.Restart(duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.OnUpdate(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
