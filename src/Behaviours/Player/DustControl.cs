/*
 * Scales the dust particle emission rate with the object's speed: each frame the distance moved,
 * times velocityMultiplier, over deltaTime, is clamped between emissionMin and emissionMax.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.Player
{
    [RequireComponent(typeof(ParticleSystem))]
    public class DustControl : MonoBehaviour
    {
        public float emissionMax = 35;
        public float emissionMin = 10;
        public float velocityMultiplier = 4;

        private ParticleSystem particles;
        /// <summary>
        /// Holds the origin until the first Update stores a real position.
        /// </summary>
        private Vector3 previousPosition;

        private void Start()
        {
            particles = GetComponent<ParticleSystem>();
        }

        private void Update()
        {
            Vector3 position = transform.position;

            // For example, moving 0.05 units in a 0.02 s frame gives 0.05 × 4 / 0.02 = 10.
            float velocity = Vector3.Distance(position, previousPosition) * velocityMultiplier / Time.deltaTime;

            previousPosition = position;


            velocity = Mathf.Clamp(velocity, emissionMin, emissionMax);
            particles.emissionRate = velocity;
        }
    }
}
