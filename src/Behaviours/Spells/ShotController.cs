/*
 * Pooled projectile. Activate places and aims the shot, and each Update moves it forward at
 * Velocity and checks the segment it just covered with a linecast. A hit, or reaching Range
 * without one, calls Strike. Strike plays the optional hit sound, makes the optional explosion and
 * casts the optional child spell at the shot's position, then deactivates the shot back into the
 * pool.
 */
using Assets.Scripts.Other.Spells.Property.PropertyTypes;
using Assets.Scripts.Other.Spells;
using Assets.Scripts.Other.Spells.AutoSpellCast;
using Assets.Scripts.Other.Spells.Factories;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Spells
{
    /// <summary>
    /// Controls all basic shot behaviours and checks if the shot has hit anything. The explosion spell and the burn shot spell for example both share this controller mean being modular in nature. 
    /// </summary>
    internal class ShotController : MonoBehaviour, Poolable
    {
        /// <summary>
        /// Steps no longer than this are not linecast; at a Velocity of 20 and a 0.016 s frame, the
        /// step is 0.32, well above the default 0.05.
        /// </summary>
        public float maxDistanceToCast = .05f;

        public Spell ChildSpell { private get; set; }
        public CastSequence ChildSpellSequence { private get; set; }
        public AudioPlayer HitSound { private get; set; }
        public ExplosionFactory EFactory { private get; set; }
        public float Damage { private get; set; }
        public float Heal { private get; set; }
        public float Range { private get; set; }
        public float Velocity { private get; set; }

        private bool isActive;
        private float distanceTraveled;
        private Vector3 previousPos;
        private ParticleSystem[] particles;

        private void Awake()
        {
            // Particles are cached once here so Deactivate can clear them on every reuse.
            previousPos = transform.position;
            particles = GetComponentsInChildren<ParticleSystem>();
        }

        // Ray cast trick to stop high maintenance level collider checks , this should also help keep collision checks consistent.
        private void Update()
        {
            if (!isActive)
            {
                return;
            }

            transform.position += transform.forward * Velocity * Time.deltaTime;
            float distToCast = Vector3.Distance(previousPos, transform.position);

            RaycastHit hit;

            if (distToCast > maxDistanceToCast && Physics.Linecast(previousPos, transform.position, out hit))
            {
                Strike(hit.collider.gameObject);
                return;
            }

            // This is only reached without a hit, so the range counts the path flown so far.
            distanceTraveled += Vector3.Distance(transform.position, previousPos);

            if (distanceTraveled >= Range)
            {
                Strike(null);
                return;
            }

            // The next frame's check starts from here, so each checked segment begins where the
            // last frame ended.
            previousPos = transform.position;
        }

        private void Strike(GameObject other)
        {
            if (HitSound != null)
            {
                HitSound.Play(transform.position);
            }

            if (EFactory != null)
            {
                EFactory.Explode(transform.position);
            }

            if( ChildSpell != null && ChildSpellSequence != null) {
                ChildSpellSequence.Execute(ChildSpell, transform.position, transform.forward);
            }
            Deactivate();
        }

        public bool IsActive()
        {
            return isActive;
        }

        public void SetParent(Transform t)
        {
            transform.parent = t;
        }

        public void Deactivate()
        {
            isActive = false;
            gameObject.SetActive(false);
            foreach (ParticleSystem p in particles)
            {
                p.Clear();
            }
            transform.position = Vector3.zero;
        }

        public void Activate(Vector3 pos, Vector3 dir)
        {
            transform.position = pos;
            transform.forward = dir;
            // Resetting previousPos to the spawn point keeps the first linecast from running from
            // the origin, where Deactivate left the shot.
            previousPos = pos;
            distanceTraveled = 0;
            isActive = true;
            gameObject.SetActive(true);
        }
    }
}
