// Stand-in for UnityEngine's physics queries (Unity is not available here): every collider is an axis-aligned box; Raycast/Linecast find the nearest one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    /// <summary>What OnCollisionEnter receives (the stand-in tells nothing about the contact).</summary>
    public class Collision
    {
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>Tolerance for touching boxes.</summary>
        internal const float Epsilon = 1e-4f;

        private static Vector3 gravityValue = new Vector3(0f, -9.81f, 0f);

        public static Vector3 gravity
        {
            get { return gravityValue; }
        }

        /// <summary>A contact slower than this along its normal does not bounce.</summary>
        public static float bounceThreshold = 2f;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 line = end - start;
            return Raycast(start, line, out hitInfo, line.magnitude, layerMask);
        }

        /// <summary>
        /// The nearest hit within maxDistance among colliders on layers in the mask; a collider
        /// containing the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length <= 0f)
            {
                return false;
            }
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x / length, direction.y / length, direction.z / length };
            bool found = false;
            foreach (Collider c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float[] min, max;
                c.GetWorldBox(out min, out max);
                float enter, exit;
                int axis;
                if (!IntersectRay(o, d, min, max, out enter, out exit, out axis) || enter < 0f || enter > maxDistance)
                {
                    continue;
                }
                if (found && enter >= hitInfo.distance)
                {
                    continue;
                }
                float[] n = new float[3];
                n[axis] = d[axis] > 0f ? -1f : 1f;
                hitInfo.collider = c;
                hitInfo.distance = enter;
                hitInfo.point = new Vector3(o[0] + d[0] * enter, o[1] + d[1] * enter, o[2] + d[2] * enter);
                hitInfo.normal = new Vector3(n[0], n[1], n[2]);
                found = true;
            }
            return found;
        }

        /// <summary>Slab test; enter is negative when the origin is inside the box.</summary>
        private static bool IntersectRay(float[] o, float[] d, float[] min, float[] max, out float enter, out float exit, out int enterAxis)
        {
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            enterAxis = 0;
            for (int a = 0; a < 3; a++)
            {
                if (d[a] == 0f)
                {
                    if (o[a] < min[a] || o[a] > max[a])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[a] - o[a]) / d[a];
                float t2 = (max[a] - o[a]) / d[a];
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    enterAxis = a;
                }
                exit = Math.Min(exit, t2);
            }
            return enter <= exit && exit >= 0f;
        }

        /// <summary>Colliders with a shape on active scene objects.</summary>
        internal static List<Collider> ActiveColliders()
        {
            var result = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.HasShape)
                {
                    result.Add(c);
                }
            }
            return result;
        }

        /// <summary>Colliders that do not belong to the given object or its children.</summary>
        internal static List<Collider> Obstacles(Transform self)
        {
            var result = new List<Collider>();
            foreach (Collider c in ActiveColliders())
            {
                if (IsSelfOrChild(c.transform, self))
                {
                    continue;
                }
                result.Add(c);
            }
            return result;
        }

        private static bool IsSelfOrChild(Transform t, Transform self)
        {
            for (; t != null; t = t.parent)
            {
                if (t == self)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the box [min, max] along one axis by at most delta, stopping at the first obstacle
        /// that overlaps it on the other two axes; obstacles it already overlaps are passed through.
        /// Returns the distance moved (the box arrays are updated) and the blocking collider.
        /// </summary>
        internal static float SweepAxis(float[] min, float[] max, int axis, float delta, List<Collider> obstacles, out Collider blocker)
        {
            blocker = null;
            if (delta != 0f)
            {
                foreach (Collider c in obstacles)
                {
                    float[] bMin, bMax;
                    c.GetWorldBox(out bMin, out bMax);
                    bool overlaps = true;
                    for (int k = 0; k < 3; k++)
                    {
                        if (k != axis && (min[k] >= bMax[k] - Epsilon || max[k] <= bMin[k] + Epsilon))
                        {
                            overlaps = false;
                        }
                    }
                    if (!overlaps)
                    {
                        continue;
                    }
                    float gap = delta > 0f ? bMin[axis] - max[axis] : min[axis] - bMax[axis];
                    if (gap >= -Epsilon && gap < Math.Abs(delta))
                    {
                        delta = Math.Max(gap, 0f) * Math.Sign(delta);
                        blocker = c;
                    }
                }
            }
            min[axis] += delta;
            max[axis] += delta;
            return delta;
        }
    }
}
