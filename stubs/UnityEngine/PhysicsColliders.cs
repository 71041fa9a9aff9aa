// Stand-in for UnityEngine's colliders (Unity is not available here): each is an axis-aligned box in world space (rotation ignored).
namespace UnityEngine
{
    public class Collider : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public bool isTrigger { get; set; }

        /// <summary>The world-space box: position + center * lossyScale, size * lossyScale.</summary>
        public Bounds bounds
        {
            get
            {
                float[] min, max;
                GetWorldBox(out min, out max);
                return new Bounds(
                    new Vector3((min[0] + max[0]) / 2f, (min[1] + max[1]) / 2f, (min[2] + max[2]) / 2f),
                    new Vector3(max[0] - min[0], max[1] - min[1], max[2] - min[2]));
            }
        }

        /// <summary>The Rigidbody on this object or the nearest parent, or null.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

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
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
        {
            boxCenter = center;
            boxSize = new Vector3(radius * 2f, radius * 2f, radius * 2f);
        }
    }

    /// <summary>The box of its mesh's bounds; without a mesh of its own it uses the MeshFilter's.</summary>
    public class MeshCollider : Collider
    {
        private Mesh mesh;

        public Mesh sharedMesh
        {
            get
            {
                if (mesh == null)
                {
                    MeshFilter filter = GetComponent<MeshFilter>();
                    if (filter != null)
                    {
                        mesh = filter.sharedMesh;
                    }
                }
                return mesh;
            }
            set { mesh = value; }
        }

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
