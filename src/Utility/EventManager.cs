/*
 * Routes game events by EventID. Listeners register per id in lists that are created on first use.
 * DispatchEvent calls each registered listener with the arguments packed into one object array.
 */
using System;
using System.Collections.Generic;

namespace Utility
{
    public enum EventID
    {
        CurrentSceneComplete,
        LevelLoadEnd,
        SomethingChanged,
        LevelHint,
        BlockStepOn,
        ChangeLanguage,
        BalanceChange,
        onFrameChanged,
        StandingCubeAlter,
        OnGetSocks,
    }

    /// <summary>
    /// Listeners per event id; DispatchEvent hands each the arguments as one array.
    /// </summary>
    public class EventManager : Singleton<EventManager>
    {
        Dictionary<EventID, List<Action<object[]>>> listeners = new Dictionary<EventID, List<Action<object[]>>>();

        public void AddEventListener(EventID id, Action<object[]> listener)
        {
            List<Action<object[]>> list;
            if (!listeners.TryGetValue(id, out list))
            {
                list = new List<Action<object[]>>();
                listeners.Add(id, list);
            }
            // Adding the same delegate twice is ignored, so it still runs once per dispatch.
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public void RemoveEventListener(EventID id, Action<object[]> listener)
        {
            List<Action<object[]>> list;
            if (listeners.TryGetValue(id, out list))
            {
                // Removing from an unknown id does nothing, and an emptied list stays in the
                // dictionary.
                list.Remove(listener);
            }
        }

        /// <summary>
        /// With params, DispatchEvent(EventID.OnGetSocks, coin) reaches every listener as a
        /// one-element array holding coin.
        /// </summary>
        public void DispatchEvent(EventID id, params object[] args)
        {
            List<Action<object[]>> list;
            if (!listeners.TryGetValue(id, out list))
            {
                // An id that never had a listener is simply skipped.
                return;
            }
            // Listeners may remove themselves or others while being called; removed ones are skipped.
            foreach (Action<object[]> listener in list.ToArray())
            {
                if (list.Contains(listener))
                {
                    listener(args);
                }
            }
        }
    }
}
