// Stand-in for UnityEngine's Ray (Unity is not available here).
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin { get; set; }

        /// <summary>Always normalized.</summary>
        public Vector3 direction
        {
            get { return dir; }
        }
    }
}
