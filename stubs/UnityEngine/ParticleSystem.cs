// Stand-in for UnityEngine's ParticleSystem (Unity is not available here): timing only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps when the system started and stopped emitting, measured with Time.time. A playing
    /// looping system stays alive; once emission ends (Stop, or a non-looping system's duration)
    /// the last particles live for startLifetime more seconds. Clear removes them.
    /// </summary>
    public class ParticleSystem : Component
    {
        private bool playing;
        private float playStart;
        private float emissionEnd = float.NegativeInfinity;
        // Instance id of the system that woke up; a copy made by Instantiate wakes up again.
        private int? awakeId;
        // The last frame the loop stepped this system; a gap means its object was inactive.
        private int lastStepFrame = -1;

        public Color startColor { get; set; } = Color.white;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float emissionRate { get; set; } = 10f;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;

        public bool isPlaying
        {
            get
            {
                Advance();
                return playing;
            }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
            {
                system.Advance();
                if (!system.playing)
                {
                    system.playing = true;
                    system.playStart = Time.time;
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
            {
                system.Advance();
                if (system.playing)
                {
                    system.playing = false;
                    system.emissionEnd = Time.time;
                }
            }
        }

        /// <summary>Removes the particles; a playing system goes on emitting new ones.</summary>
        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
            {
                system.Advance();
                system.emissionEnd = float.NegativeInfinity;
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
            {
                system.Advance();
                if (system.playing || Time.time < system.emissionEnd + system.startLifetime)
                {
                    return true;
                }
            }
            return false;
        }

        internal override void EngineStep(float deltaTime)
        {
            Advance();
            // Like Unity, a system (each plays on awake) plays again when its object is active again.
            if (lastStepFrame >= 0 && Time.frameCount > lastStepFrame + 1)
            {
                Play(false);
            }
            lastStepFrame = Time.frameCount;
        }

        private IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        /// <summary>Wakes the system up once it is in the scene, then ends a finished non-looping run.</summary>
        private void Advance()
        {
            int id = GetInstanceID();
            if (awakeId != id && gameObject != null && !gameObject.IsPrefabAsset && gameObject.activeInHierarchy)
            {
                awakeId = id;
                playing = true;
                playStart = Time.time;
                emissionEnd = float.NegativeInfinity;
            }
            if (playing && !loop && Time.time >= playStart + duration)
            {
                playing = false;
                emissionEnd = playStart + duration;
            }
        }
    }
}
