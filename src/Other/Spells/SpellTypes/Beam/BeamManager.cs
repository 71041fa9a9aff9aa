/*
 * Drives one pooled beam effect. The constructor instantiates a beam prefab and a burner prefab,
 * finds the inner and outer BeamController and the particle systems by child name, colors them and
 * hides both. Activate shows the beam and fixes a random aim offset for that activation. Each
 * Update call resizes the beam from the charge values, raycasts along the offset direction and
 * stretches the beam to the hit distance or to Range. While a charged beam hits, it drives
 * SpellOnStrike through its begin, continuous and end casts and toggles the burner. The public
 * setters must be filled before Update, since width, range and particle lifetime all read them.
 */
using System;
using Assets.Scripts.Behaviours.Spells;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.Utilities.Extensions;
using UnityEngine;

namespace Assets.Scripts.Other.Spells.SpellTypes.Beam
{
    class BeamManager : Poolable
    {
        private GameObject beamGO;
        private Transform transform;
        private BeamController innerBeam;
        private BeamController outerBeam;
        private ParticleSystem[] particles;
        private float normalParticleSize;
        private GameObject burnerGO;
        private BurnerController burner;
        private LayerMask layerMask;
        /// <summary>
        /// Difference between Vector3.forward and a randomized forward. It is chosen once in
        /// Activate and added to every direction given to Update, so the aim error stays the same
        /// for the whole activation.
        /// </summary>
        private Vector3 directionOffset;
        /// <summary>
        /// Remembers whether a charged hit already started the strike spell, so Strike runs once on
        /// the first charged hit and EndStrike runs once when the ray stops hitting.
        /// </summary>
        private bool struckLastFrame = false;
        private bool active = false;

        /// <summary>
        /// Optional spell cast at the beam's hit point; every use checks it for null.
        /// </summary>
        public Spell SpellOnStrike { private get; set; }

        public float Accuracy { private get; set; }
        public float ParticleLifetimeMultiplier { private get; set; }
        public float ChargeTime { private get; set; }
        public float Scale { private get; set; }
        public float InnerBeamWidth { private get; set; }
        public float OuterBeamWidth { private get; set; }
        public float Range { private get; set; }

        /// <summary>
        /// Throws NullReferenceException naming the path when either prefab does not instantiate.
        /// The particles child must hold at least one ParticleSystem, because the first one's start
        /// size becomes the reference size that SetWidths scales.
        /// </summary>
        public BeamManager(string prefabPath, string burnerPrefabPath, string innerBeamName,
                            string outerBeamName, string particlesName, bool useLight,
                            Color innerColor, Color outerColor, Color particleColor, LayerMask layerMask)
        {
            GameObject beamPrefab = Resources.Load(prefabPath) as GameObject;
            beamGO = UnityEngine.Object.Instantiate(beamPrefab) as GameObject;
            if (beamGO == null)
            {
                throw new NullReferenceException("Unable to load " + prefabPath);
            }
            transform = beamGO.transform;
            innerBeam = transform.SearchChildren(innerBeamName).gameObject.GetComponent<BeamController>();
            outerBeam = transform.SearchChildren(outerBeamName).gameObject.GetComponent<BeamController>();
            particles = transform.SearchChildren(particlesName).gameObject.GetComponentsInChildren<ParticleSystem>();
            beamGO.SetActive(false);
            innerBeam.SetColors(innerColor, innerColor);
            outerBeam.SetColors(outerColor, outerColor);
            foreach (ParticleSystem ps in particles)
            {
                ps.startColor = particleColor;
            }

            burnerGO = UnityEngine.Object.Instantiate(Resources.Load(burnerPrefabPath) as GameObject) as GameObject;
            if (burnerGO == null)
            {
                throw new NullReferenceException("Unable to load " + burnerPrefabPath);
            }
            burner = burnerGO.GetComponent<BurnerController>();
            burner.Disable();

            // When useLight is false, lights are switched off on both the beam and the burner;
            // otherwise they keep the prefab's settings.
            if (!useLight)
            {
                foreach (Light l in beamGO.GetComponentsInChildren<Light>())
                {
                    l.enabled = false;
                }
                foreach (Light l in burnerGO.GetComponentsInChildren<Light>())
                {
                    l.enabled = false;
                }
            }

            this.normalParticleSize = particles[0].startSize;
            this.layerMask = layerMask;
        }

        public void Activate(Vector3 position, Vector3 direction)
        {
            directionOffset = Vector3.forward - Vector3Extensions.RandomizeDirection(Vector3.forward, Accuracy);
            this.active = true;
            beamGO.SetActive(true);
            beamGO.transform.position = position;
            beamGO.transform.forward = direction + directionOffset;
            foreach (ParticleSystem particle in particles)
            {
                // Clearing removes particles left over from the previous activation of this pooled
                // beam.
                particle.Clear(true);
            }
        }

        public void Update(Vector3 position, Vector3 direction, bool isCharged, float currentCharge, float timeSinceCharged)
        {
            // The offset from Activate is applied before the raycast, so the hit test, the strike
            // spell and the beam's facing all use the deviated direction.
            direction += directionOffset;
            float width = CalculateWidth(isCharged, currentCharge, timeSinceCharged);
            SetWidths(width);

            float calculatedRange = Range;
            RaycastHit hit;
            // With no hit the beam keeps its full Range. With a hit it is cut to the distance from
            // position to the hit point; for example, a hit 4 units away on a Range of 10 gives
            // length 4.
            if (Physics.Raycast(position, direction, out hit, Range, layerMask))
            {
                calculatedRange = Vector3.Distance(position, hit.point);
                // Only a charged beam starts the strike. An uncharged beam that hits still sends
                // ContinuousCast through Striking, but struckLastFrame is not set, so no Strike
                // occurs.
                if (isCharged)
                {
                    if (!struckLastFrame)
                    {
                        Strike(hit, direction);
                    }
                    struckLastFrame = true;
                }
                Striking(hit, direction);
            }
            else
            {
                // Losing the hit after a charged strike disables the burner and ends the spell
                // cast once.
                if (struckLastFrame)
                {
                    EndStrike();
                    struckLastFrame = false;
                }
            }

            SetLengths(calculatedRange);
            transform.position = position;
            transform.forward = direction;
            burnerGO.transform.position = hit.point;
        }

        /// <summary>
        /// Resets strike state and calls CastEnd on SpellOnStrike whenever it is set, whether or
        /// not a strike was in progress, then clears and stops the particles.
        /// </summary>
        public void Deactivate()
        {
            this.active = false;
            beamGO.SetActive(false);
            burner.Disable();
            struckLastFrame = false;
            if (SpellOnStrike != null)
            {
                SpellOnStrike.CastEnd();
            }
            foreach (ParticleSystem particle in particles)
            {
                particle.Clear();
                particle.Stop();
            }
        }

        public Boolean IsActive()
        {
            return active;
        }

        /// <summary>
        /// Parents both the beam and the burner, since the burner is a separate instance and would
        /// not follow the beam otherwise.
        /// </summary>
        public void SetParent(Transform t)
        {
            beamGO.transform.parent = t;
            burner.transform.parent = t;
        }

        private void Strike(RaycastHit hit, Vector3 direction)
        {
            burner.Enable();
            if (SpellOnStrike != null)
            {
                SpellOnStrike.ForceCastBegin(hit.point, direction);
            }
        }

        private void Striking(RaycastHit hit, Vector3 direction)
        {
            if (SpellOnStrike != null)
            {
                SpellOnStrike.ContinuousCast(hit.point, direction);
            }
        }

        private void EndStrike()
        {
            burner.Disable();
            if (SpellOnStrike != null)
            {
                SpellOnStrike.CastEnd();
            }
        }

        /// <summary>
        /// For the width of the beam, I decided to go with a formula that follows the percentages
        /// of beam charge, being 33% (1/3) the resulting beam charge percentage.
        /// Given the charge level of the spell, we follow the previous statement with the
        /// equation CurrentCharge% * 33% to obtain the width of the beam in percentage.
        ///
        /// This gives us the following result:
        /// If the current charge of the spellcaster is 50%, the width is 16.5% (50% * 33% = 16.5%);
        /// If the current charge of the spellcaster is 25%, the width is 8.25% (25% * 33% = 8.25%);
        /// </summary>
        /// <param name="isCharged">If the current spell is fully charged</param>
        /// <param name="currentCharge">The current charge of the spell</param>
        /// <param name="timeSinceCharged">The time in seconds since this spell was charged; 0 if uncharged</param>
        /// <returns>The calculated width of the beam. Depends on the scale property of the class.</returns>
        private float CalculateWidth(bool isCharged, float currentCharge, float timeSinceCharged)
        {
            // A fully charged beam uses proportion 1; otherwise the proportion is currentCharge /
            // ChargeTime / 3. For example, 1 s into a 2 s ChargeTime gives 0.5 / 3 ≈ 0.167, and a
            // Scale of 2 turns that into width 0.333.
            float proportion = isCharged ? 1f : currentCharge / ChargeTime / 3f;
            // The 1.5 boost applies while timeSinceCharged is within ChargeTime / 20 of
            // ChargeTime. With ChargeTime 2 that window is 1.9 to 2.1, so a charged beam in that
            // window gets proportion 1.5.
            if (Math.Abs(timeSinceCharged - ChargeTime) < (ChargeTime / 20f)) proportion *= 1.5f;
            return proportion * Scale;
        }

        private void SetWidths(float width)
        {
            // Inner and outer widths scale the shared width by their own base widths, and the
            // outer beam gets an extra factor of 1.2; for example, width 0.5 with OuterBeamWidth 1
            // gives 0.6.
            innerBeam.SetWidth((InnerBeamWidth * width), (InnerBeamWidth * width));
            outerBeam.SetWidth((OuterBeamWidth * width) * 1.2f, (OuterBeamWidth * width) * 1.2f);
            foreach (ParticleSystem particle in particles)
            {
                // Particle size follows the inner width times the size read from the first
                // particle system at construction; for example, width 0.5, InnerBeamWidth 0.2 and
                // normal size 1 give 0.1.
                particle.startSize = ((width * InnerBeamWidth) * normalParticleSize);
            }
        }

        private void SetLengths(float length)
        {
            // The root's local z scale is set to the length, so the beam stretches along its
            // forward axis. Particle lifetime grows in proportion; for example, multiplier 0.1 and
            // length 4 give 0.4.
            Vector3 localScale = transform.localScale;
            localScale.z = length;
            transform.localScale = localScale;
            foreach (ParticleSystem particle in particles)
            {
                particle.startLifetime = ParticleLifetimeMultiplier * length;
            }
        }
    }
}
