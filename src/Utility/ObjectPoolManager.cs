using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    public interface IPoolObject
    {
        string poolObjName { get; }
        Transform myTran { get; }
    }

    /// <summary>
    /// A pooled effect: its view name and transform; PlayFx places it and restarts its particles.
    /// </summary>
    public class StandFx : MonoBehaviour, IPoolObject
    {
        public string poolObjName { get; set; }

        public Transform myTran
        {
            get { return transform; }
        }

        public void PlayFx(Vector3 position)
        {
            transform.position = position;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.Play();
            }
        }
    }

    /// <summary>
    /// Hands out effect views by name (Prefabs/name), reusing recycled ones.
    /// </summary>
    public class ObjectPoolManager : Singleton<ObjectPoolManager>
    {
        Dictionary<string, Stack<StandFx>> pool = new Dictionary<string, Stack<StandFx>>();

        /// <summary>
        /// Gives a recycled or newly loaded object under parent (kept in local space), active.
        /// </summary>
        public void Acquire(string name, Action<IPoolObject> callBack, Transform parent = null)
        {
            Stack<StandFx> stack;
            if (pool.TryGetValue(name, out stack))
            {
                while (stack.Count > 0)
                {
                    StandFx fx = stack.Pop();
                    // Skips objects destroyed with their former parent.
                    if (fx != null)
                    {
                        Hand(fx, parent, callBack);
                        return;
                    }
                }
            }
            AssetsManagerFor5.Instance.AddAssetTask(name + ".prefab", (obj, userData) =>
            {
                StandFx fx = ((GameObject)obj).AddOrGetComponent<StandFx>();
                fx.poolObjName = name;
                Hand(fx, parent, callBack);
            });
        }

        void Hand(StandFx fx, Transform parent, Action<IPoolObject> callBack)
        {
            fx.transform.SetParent(parent, false);
            fx.gameObject.SetActive(true);
            if (callBack != null)
            {
                callBack(fx);
            }
        }

        /// <summary>
        /// Hides the object and keeps it for the next Acquire of its name.
        /// </summary>
        public void Recycle(IPoolObject obj)
        {
            StandFx fx = (StandFx)obj;
            fx.gameObject.SetActive(false);
            Stack<StandFx> stack;
            if (!pool.TryGetValue(fx.poolObjName, out stack))
            {
                stack = new Stack<StandFx>();
                pool.Add(fx.poolObjName, stack);
            }
            if (!stack.Contains(fx))
            {
                stack.Push(fx);
            }
        }
    }
}
