// Stand-in for UnityEngine's Rigidbody (Unity is not available here): gravity, velocity and bounces of its axis-aligned box, stepped by the frame loop.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        /// <summary>Colliders touched in the last step (replaced, never changed in place).</summary>
        private Collider[] touching = new Collider[0];

        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;

        /// <summary>Stand-in only: the share of the speed along a contact normal kept (reversed) on a bounce.</summary>
        public float bounciness = 0.6f;

        public void AddForce(Vector3 force)
        {
            velocity += force / mass * Time.deltaTime;
        }

        /// <summary>
        /// Applies gravity, then moves axis by axis against the other colliders;
        /// a blocked axis has its velocity reversed and scaled by bounciness (stopped below
        /// Physics.bounceThreshold). OnCollisionEnter goes to both objects when a contact begins.
        /// </summary>
        internal override void EngineStep(float deltaTime)
        {
            Vector3 v = velocity;
            v += Physics.gravity * deltaTime;
            Collider own = null;
            foreach (Collider c in GetComponents<Collider>())
            {
                if (c.HasShape)
                {
                    own = c;
                    break;
                }
            }
            if (own == null)
            {
                velocity = v;
                transform.position = transform.position + v * deltaTime;
                touching = new Collider[0];
                return;
            }

            var obstacles = Physics.Obstacles(transform);
            float[] min, max;
            own.GetWorldBox(out min, out max);
            float[] speed = { v.x, v.y, v.z };
            float[] moved = new float[3];
            var contacts = new List<Collider>();
            for (int axis = 0; axis < 3; axis++)
            {
                Collider blocker;
                moved[axis] = Physics.SweepAxis(min, max, axis, speed[axis] * deltaTime, obstacles, out blocker);
                if (blocker == null)
                {
                    continue;
                }
                if (!contacts.Contains(blocker))
                {
                    contacts.Add(blocker);
                }
                speed[axis] = System.Math.Abs(speed[axis]) < Physics.bounceThreshold ? 0f : -speed[axis] * bounciness;
            }
            transform.position = transform.position + new Vector3(moved[0], moved[1], moved[2]);
            velocity = new Vector3(speed[0], speed[1], speed[2]);

            Collider[] before = touching;
            touching = contacts.ToArray();
            foreach (Collider other in contacts)
            {
                if (System.Array.IndexOf(before, other) >= 0)
                {
                    continue;
                }
                gameObject.SendMessage("OnCollisionEnter", new Collision());
                if (other != null && other.gameObject != null)
                {
                    other.gameObject.SendMessage("OnCollisionEnter", new Collision());
                }
            }
        }
    }
}
