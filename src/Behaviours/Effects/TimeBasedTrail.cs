using UnityEngine;

namespace Assets.Scripts.Behaviours.Effects
{
    /// <summary>
    /// Starts and stops the TrailRenderer of its object. Stopping lets the trail fade: its time is
    /// brought down to zero at one second per second, so the trail shortens from its old end, and
    /// then the renderer is switched off. Starting switches it on with the time it had at first.
    /// </summary>
    [RequireComponent(typeof(TrailRenderer))]
    public class TimeBasedTrail : MonoBehaviour
    {
        private TrailRenderer trail;
        private float trailTime;
        private bool emitting = true;

        void Awake()
        {
            trail = GetComponent<TrailRenderer>();
            trailTime = trail.time;
        }

        void Update()
        {
            if (emitting || !trail.enabled)
            {
                return;
            }
            trail.time = Mathf.MoveTowards(trail.time, 0, Time.deltaTime);
            if (trail.time <= 0)
            {
                trail.enabled = false;
            }
        }

        public void StartEmit()
        {
            emitting = true;
            trail.time = trailTime;
            trail.enabled = true;
        }

        public void StopEmit()
        {
            emitting = false;
        }
    }
}
