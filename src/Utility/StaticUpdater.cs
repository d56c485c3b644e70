using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Frame host for classes that are not MonoBehaviours: runs their coroutines and calls their
    /// render-update callbacks every frame, through a hidden GameObject made on first use.
    /// </summary>
    public class StaticUpdater
    {
        List<Action> renderUpdateCallBacks = new List<Action>();
        StaticUpdaterHost host;

        // Made again if the engine destroyed it; the callbacks are kept here.
        void EnsureHost()
        {
            if (host == null)
            {
                host = new GameObject("[StaticUpdater]").AddComponent<StaticUpdaterHost>();
                host.owner = this;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            EnsureHost();
            return host.StartCoroutine(routine);
        }

        public void AddRenderUpdateCallBack(Action callBack)
        {
            if (!renderUpdateCallBacks.Contains(callBack))
            {
                renderUpdateCallBacks.Add(callBack);
            }
            EnsureHost();
        }

        internal void RenderUpdate()
        {
            // A callback may add or remove callbacks meanwhile.
            foreach (Action callBack in renderUpdateCallBacks.ToArray())
            {
                callBack();
            }
        }
    }

    /// <summary>
    /// The hidden MonoBehaviour behind StaticUpdater.
    /// </summary>
    public class StaticUpdaterHost : MonoBehaviour
    {
        [NonSerialized]
        public StaticUpdater owner;

        void Update()
        {
            owner.RenderUpdate();
        }
    }
}
