using Assets.Scripts.Other.Spells;
using Assets.Scripts.Other.Spells.AutoSpellCast;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Spells
{
    /// <summary>
    /// Controls the behaviours of the shield. Not tied closely to the 'ShieldSpell' class however due to constant the creation and destruction of shields, it is a lot easier to keep everything here as this class is part of the prefab itself.
    /// </summary>
    public class ShieldController : MonoBehaviour, Poolable
    {
        public Spell ChildSpell { private get; set; }
        public float ChildSpellFrequency { private get; set; }
        public float Lifetime { private get; set; }
        public AudioClip ContinuousAudio { private get; set; }
        public Vector2 childSpellOffset; 
        
        private float lifetimeRemaining;
        private AudioSource audioSource;

        private CastSequence childCastSequence;
        private float previousChildCastTime = 0;

        public void Start()
        {
            // Sequence timing is 90% of the cast frequency, presumably so one sequence finishes
            // before the next begins.
            childCastSequence = CastSequence.MakeStandardSequence(ChildSpellFrequency * 0.9f);
        }

        /// <summary>
        /// lifetimeRemaining is reset to Lifetime, so a pooled shield lasts its full time every
        /// activation.
        /// </summary>
        public void Activate(Vector3 position, Vector3 direction)
        {
            lifetimeRemaining = Lifetime;
            gameObject.SetActive(true);
            transform.position = position;
            transform.forward = direction;
            // The audio source is created lazily, since ContinuousAudio is set after the object is
            // created.
            if (audioSource == null)
            {
                audioSource = SetupAudio();
            }
            audioSource.Play();
        }

        // Update is called once per frame
        public void Update()
        {
            // Only counts down; IsActive reports the expiry and the pool is left to call
            // Deactivate.
            lifetimeRemaining -= Time.deltaTime;
            if (ChildSpell != null && Time.time - previousChildCastTime > ChildSpellFrequency)
            {
                childCastSequence.Execute(ChildSpell, CalculateSpellPosition(), transform.forward);
                previousChildCastTime = Time.time;
            }
        }

        public void Deactivate()
        {
            lifetimeRemaining = 0;
            gameObject.SetActive(false);
            // Deactivate can come before any Activate, so the source may still need creating here.
            if (audioSource == null)
            {
                audioSource = SetupAudio();
            }
            audioSource.Stop();
            if (ChildSpell != null)
            {
                // Ends the child spell's cast along with the shield.
                ChildSpell.CastEnd();
            }
        }

        public bool IsActive()
        {
            // The small threshold treats values just above zero as expired.
            return lifetimeRemaining > 0.01f;
        }

        public void SetParent(Transform t)
        {
            transform.parent = t;
        }

        // Calculate the position of a child spell
        private Vector3 CalculateSpellPosition()
        {
            Vector3 position = transform.position;
            // childSpellOffset.x is forward distance and y is height in world up.
            position += transform.forward * childSpellOffset.x;
            position += Vector3.up * childSpellOffset.y;
            return position;
        }

        private AudioSource SetupAudio()
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = ContinuousAudio;
            source.playOnAwake = false;
            source.loop = true;
            return source;
        }
    }
}
