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
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        /// <summary>Stand-in only: the share of the speed along a contact normal kept (reversed) on a bounce.</summary>
        public float bounciness = 0.6f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force / mass * Time.deltaTime;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.deltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        /// <summary>
        /// Applies gravity and drag, then moves axis by axis against the other non-trigger colliders;
        /// a blocked axis has its velocity reversed and scaled by bounciness (stopped below
        /// Physics.bounceThreshold). OnCollisionEnter goes to both objects when a contact begins.
        /// </summary>
        internal override void EngineStep(float deltaTime)
        {
            if (isKinematic)
            {
                touching = new Collider[0];
                return;
            }
            Vector3 v = velocity;
            if (useGravity)
            {
                v += Physics.gravity * deltaTime;
            }
            if (drag > 0f)
            {
                v *= Mathf.Clamp01(1f - drag * deltaTime);
            }
            Collider own = null;
            foreach (Collider c in GetComponents<Collider>())
            {
                if (c.enabled && !c.isTrigger && c.HasShape)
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
            Vector3 impactVelocity = v;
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
                Rigidbody otherBody = other.attachedRigidbody;
                Vector3 relative = impactVelocity - (otherBody != null ? otherBody.velocity : Vector3.zero);
                gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other, rigidbody = otherBody, relativeVelocity = relative });
                if (other != null && other.gameObject != null)
                {
                    other.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own, rigidbody = this, relativeVelocity = relative * -1f });
                }
            }
        }
    }
}
