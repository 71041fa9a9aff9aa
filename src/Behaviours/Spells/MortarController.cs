/*
 * Drives a pooled, bouncing mortar projectile. Activate positions and arms it; each collision
 * counts a bounce, plays bounce audio and can cast a child spell sequence from its position and
 * facing. Reaching BouncesToExplode bounces or exceeding MaxLifetime triggers Explode, which plays
 * explosion audio, calls the explosion factory at its position, and deactivates it. Settings are
 * write-only properties assigned before activation.
 */
using UnityEngine;
using Assets.Scripts.Other.Spells;
using Assets.Scripts.Other.Spells.AutoSpellCast;
using Assets.Scripts.Other.Spells.Property.PropertyTypes;
using Assets.Scripts.Other.Spells.Factories;

namespace Assets.Scripts.Behaviours.Spells
{
    public class MortarController : MonoBehaviour, Poolable
    {
        #region Constructor
        public MortarController() { }
        #endregion Constructor

        #region Properties
        public Spell ChildSpell { private get; set; }
        public MultiCastSequence ChildSpellSequence { private get; set; }
        public AudioPlayer BounceAudio { private get; set; }
        public AudioPlayer ExplodeAudio { private get; set; }
        public ExplosionFactory EFactory { private get; set; }
        public int BouncesToExplode { private get; set; }
        public float MaxLifetime { private get; set; }
        /// <summary>
        /// Both counters are reset in Activate, so a reused pooled instance starts with no bounces
        /// and zero age.
        /// </summary>
        private int bounces = 0;
        private float timeAlive;
        #endregion Properties

        #region Methods

        #region Unity-specific Methods
        void Update() 
        {
            timeAlive += Time.deltaTime;
            // The comparison is strict: with MaxLifetime 0 the mortar explodes on the first frame
            // with a positive delta.
            if (timeAlive > MaxLifetime)
            {
                Explode();
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            Bounce();
        }
        #endregion Unity-specific Methods

        private void Bounce()
        {
            if (BounceAudio != null)
            {
                BounceAudio.Play(this.transform.position);
            }
            bounces++;
            // With BouncesToExplode 3, the third collision explodes; zero or less explodes on the
            // first collision.
            if (bounces >= BouncesToExplode)
            {
                Explode();
            }
            // Explode only deactivates and does not return, so the child spell is still cast on
            // the exploding bounce.
            if (ChildSpell != null && ChildSpellSequence != null)
            {
                ChildSpellSequence.Execute(ChildSpell, this.transform.position, this.transform.forward);
            }
        }

        private void Explode()
        {
            if (ExplodeAudio != null)
            {
                ExplodeAudio.Play(this.transform.position);
            }
            if (EFactory != null)
            {
                EFactory.Explode(this.transform.position);
            }
            Deactivate();
        }

        #region Poolable
        public void Deactivate()
        {
            this.gameObject.SetActive(false);
        }

        public void Activate(Vector3 position, Vector3 direction)
        {
            this.gameObject.SetActive(true);
            timeAlive = 0;
            bounces = 0;
            this.transform.position = position;
            this.transform.forward = direction;
        }

        public bool IsActive()
        {
            // This also returns false when an ancestor object is inactive, not only this one.
            return this.gameObject.activeInHierarchy;
        }

        public void SetParent(Transform t)
        {
            this.transform.parent = t;
        }
        #endregion Poolable
        #endregion Methods
    }
}
