// Stand-in for NGUI's EventDelegate: a callback in a list (such as a tween's onFinished), kept
// once per callback; oneShot ones leave the list after they run.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;
    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, new EventDelegate(callback));
    }

    // An entry with the same callback is not added twice; that entry is returned instead.
    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
    {
        foreach (EventDelegate d in list)
        {
            if (d.mCallback == ev.mCallback)
            {
                return d;
            }
        }
        list.Add(ev);
        return ev;
    }

    // Runs the entries present now, in order; callbacks may change the list meanwhile.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.Execute();
            if (d.oneShot)
            {
                list.Remove(d);
            }
        }
    }
}
