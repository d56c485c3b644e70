// Stand-in for the Unity engine: colliders and ray casts. Physics2D.Raycast tests enabled
// BoxCollider2Ds (x/y only, a ray starting inside one hits it at distance 0), Physics.Raycast tests
// enabled BoxColliders (a ray starting inside one misses it), both on objects active in the scene,
// honouring the layer mask. Boxes follow the transform's position, rotation and lossy scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin;
        public Vector3 direction => dir;
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        /// <summary>All hits, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
            {
                float t = c.enabled && HitsLayer(c, layerMask) ? BoxEntry(c.transform, ray.origin, ray.direction, c.center, c.size, 3) : -1;
                if (t >= 0 && t <= maxDistance)
                {
                    hits.Add(new RaycastHit { distance = t });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        internal static bool HitsLayer(Component c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        // Distance along the unit direction d at which the ray from o enters the box (centre, size in
        // the transform's local space), or -1. axes = 2 tests x/y only and lets a ray that starts
        // inside hit at 0; axes = 3 tests all three and misses when starting inside.
        internal static float BoxEntry(Transform t, Vector3 o, Vector3 d, Vector3 center, Vector3 size, int axes)
        {
            Vector3 s = t.lossyScale;
            if (s.x == 0 || s.y == 0 || (axes == 3 && s.z == 0))
            {
                return -1;
            }
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 inverseScale = new Vector3(1 / s.x, 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
            Vector3 lo = Vector3.Scale(inv * (o - t.position), inverseScale);
            Vector3 ld = Vector3.Scale(inv * d, inverseScale);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < axes; i++)
            {
                float min = At(center, i) - Math.Abs(At(size, i)) / 2 - At(lo, i), max = At(center, i) + Math.Abs(At(size, i)) / 2 - At(lo, i);
                if (Math.Abs(At(ld, i)) < 1e-9f)
                {
                    if (min > 0 || max < 0)
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = min / At(ld, i), t2 = max / At(ld, i);
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || exit < 0)
            {
                return -1;
            }
            if (enter < 0)
            {
                return axes == 2 ? 0 : -1;
            }
            return enter;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        /// <summary>All hits, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (BoxCollider2D c in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!c.enabled || !Physics.HitsLayer(c, layerMask))
                {
                    continue;
                }
                // The ray is taken in the collider's z plane: 2D physics ignores depth.
                Vector3 o = new Vector3(origin.x, origin.y, c.transform.position.z);
                float t = Physics.BoxEntry(c.transform, o, d, c.offset, c.size, 2);
                if (t >= 0 && t <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = c, distance = t });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
