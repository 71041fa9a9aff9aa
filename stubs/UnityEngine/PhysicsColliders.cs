// Stand-in for UnityEngine's colliders (Unity is not available here): each is an axis-aligned box in world space (rotation ignored).
namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>False for a collider with nothing to collide with (a MeshCollider without a mesh).</summary>
        internal virtual bool HasShape
        {
            get { return true; }
        }

        /// <summary>The box in the object's local space (before scaling).</summary>
        internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
        }

        internal void GetWorldBox(out float[] min, out float[] max)
        {
            Vector3 center, size;
            GetLocalBox(out center, out size);
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            float[] p = { position.x, position.y, position.z };
            float[] s = { scale.x, scale.y, scale.z };
            float[] c = { center.x, center.y, center.z };
            float[] z = { size.x, size.y, size.z };
            min = new float[3];
            max = new float[3];
            for (int a = 0; a < 3; a++)
            {
                float mid = p[a] + c[a] * s[a];
                float half = System.Math.Abs(z[a] * s[a]) / 2f;
                min[a] = mid - half;
                max[a] = mid + half;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
        {
            boxCenter = center;
            boxSize = size;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        /// <summary>
        /// In Unity a sphere stays round and takes its radius from the largest axis of the object's
        /// scale. Here GetWorldBox scales this box per axis, so a non-uniform scale stretches it.
        /// </summary>
        internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
        {
            boxCenter = Vector3.zero;
            boxSize = new Vector3(radius * 2f, radius * 2f, radius * 2f);
        }
    }

    /// <summary>The box of its mesh's bounds.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override bool HasShape
        {
            get { return sharedMesh != null; }
        }

        internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
        {
            Mesh m = sharedMesh;
            boxCenter = m != null ? m.bounds.center : Vector3.zero;
            boxSize = m != null ? m.bounds.size : Vector3.zero;
        }
    }
}
