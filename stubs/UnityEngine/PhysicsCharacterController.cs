// Stand-in for UnityEngine's CharacterController (Unity is not available here): an axis-aligned box moved axis by axis against other colliders.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        private float fallSpeed;

        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        /// <summary>True when the last Move was blocked going down.</summary>
        public bool isGrounded { get; private set; }

        internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
        {
            boxCenter = Vector3.zero;
            boxSize = new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f);
        }

        /// <summary>
        /// Moves by the motion, vertical axis first, then x and z, each stopped by the first
        /// collider in the way, so it stands on the ground and slides along walls.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var obstacles = Physics.Obstacles(transform);
            float[] min, max;
            GetWorldBox(out min, out max);
            float[] wanted = { motion.x, motion.y, motion.z };
            float[] moved = new float[3];
            CollisionFlags flags = CollisionFlags.None;
            foreach (int axis in new[] { 1, 0, 2 })
            {
                Collider blocker;
                moved[axis] = Physics.SweepAxis(min, max, axis, wanted[axis], obstacles, out blocker);
                if (blocker != null)
                {
                    flags |= axis != 1 ? CollisionFlags.Sides : wanted[axis] < 0f ? CollisionFlags.Below : CollisionFlags.Above;
                }
            }
            Vector3 movement = new Vector3(moved[0], moved[1], moved[2]);
            transform.position = transform.position + movement;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }

        /// <summary>
        /// Moves at the speed per second (its y ignored) plus its own falling speed, which grows with
        /// gravity while not grounded. Returns isGrounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            if (isGrounded)
            {
                fallSpeed = 0f;
            }
            fallSpeed += Physics.gravity.y * Time.deltaTime;
            Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }
}
