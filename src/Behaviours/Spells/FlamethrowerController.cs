/*
 * Pooled flame stream. Constructor either prepares a tinted light or disables all child lights,
 * then grabs the particle system; it must run before Activate or Deactivate, which rely on it.
 * Activate aims and starts the particles and light and sets the flaming flag. While the flag is
 * set, Update casts the optional child spell at a fixed interval through the child cast sequence,
 * along a randomised copy of the forward direction. Deactivate stops everything, and IsActive
 * reports the flag, so the pool sees the flamethrower as busy until it is explicitly deactivated.
 */
using Assets.Scripts.Behaviours.Effects;
using Assets.Scripts.Other.Colors;
using Assets.Scripts.Other.Utilities.Extensions;
using Assets.Scripts.Other.Spells;
using Assets.Scripts.Other.Spells.AutoSpellCast;
using Assets.Scripts.Other.Spells.Factories;
using System;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Spells
{
    /// <summary>
    /// Controls the behaviours of the 'Fire' flame thrower
    /// </summary>
    public class FlamethrowerController : MonoBehaviour, Poolable
    {
        public Spell ChildSpell { private get; set; }
        public CastSequence ChildSpellSequence { private get; set; }
        public float ChildSpellCastInterval { private get; set; }
        public float ChildSpellAccuracy { private get; set; }

        private ParticleSystem particles;
        private LightController lightController;
        private bool usingLight;
        private bool flaming;
        private float previousChildCastTime = 0;

        public void Constructor(Color color, bool useLight)
        {
            usingLight = useLight;
            if (useLight)
            {
                SetupLight(color);
            }
            else
            {
                DisableAllLights();
            }
            particles = GetComponent<ParticleSystem>();
            if (particles == null)
            {
                throw new NullReferenceException("No particle system on FlamethrowerController's gameobject");
            }
        }

        public void Update()
        {
            if (!flaming)
            {
                return;
            }
            // Because previousChildCastTime starts at zero, the first cast happens once Time.time
            // passes the interval. After that, with an interval of 0.5 and a cast at 3.2 s, the
            // next cast is on the first frame after 3.7 s. ChildSpellSequence must be set whenever
            // ChildSpell is.
            if (ChildSpell != null && Time.time - previousChildCastTime > ChildSpellCastInterval)
            {
                Vector3 direction =
                    transform.forward.RandomizeDirection(ChildSpellAccuracy);
                Vector3 position = transform.position;
                ChildSpellSequence.Execute(ChildSpell, position, direction);
                previousChildCastTime = Time.time;
            }
        }

        public void Deactivate()
        {
            particles.Stop(true);
            if (usingLight)
            {
                lightController.SwitchOff();
            }
            flaming = false;
        }

        public void Activate(Vector3 position, Vector3 direction)
        {
            // Clearing leftover particles, including those of child systems, before playing keeps
            // the previous use from showing at the new position.
            particles.Clear(true);
            particles.Play(true);

            if (usingLight)
            {
                lightController.SwitchOn();
            }

            transform.position = position;
            transform.forward = direction;

            flaming = true;
        }

        public bool IsActive()
        {
            return flaming;
        }

        public void SetParent(Transform t)
        {
            transform.parent = t;
        }

        private void SetupLight(Color color)
        {
            lightController = GetComponentInChildren<LightController>();
            Light light = GetComponentInChildren<Light>();
            if (lightController == null)
            {
                throw new NullReferenceException("No LightController on FlamethrowerController's gameobject");
            }
            if (light == null)
            {
                throw new NullReferenceException("No light on FlamethrowerController's gameobject");
            }
            light.color = HSLColor.FromRGBA(color).VividColor();
            // Keeps the light dark until Activate switches it on.
            lightController.TurnFullOff();
        }

        private void DisableAllLights()
        {
            Light[] lts = GetComponentsInChildren<Light>();
            foreach (Light light in lts)
            {
                light.enabled = false;
            }
        }
    }
}
