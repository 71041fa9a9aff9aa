/*
 * Beam spell that draws beams from a pool of BeamManager objects built in the constructor, sized
 * from quantity, cooldown and maximum cast time. Each cast begin takes quantity managers from the
 * pool as one BeamSet. Continuous casting moves and charges the newest set while updating all of
 * them. Each cast end deactivates the oldest set, so sets are retired first in, first out. When a
 * child generator exists, each pooled beam holds its own child spell to cast on a strike.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Other.Colors;
using Assets.Scripts.Other.Utilities.Updates;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Behaviours.Character;
using Assets.Scripts.Other.Spells.Property.PropertyTypes;
namespace Assets.Scripts.Other.Spells.SpellTypes.Beam{
    public class Beam : ChargingSpell {

        private readonly string BEAM_PREFAB_PATH = Application.Config.GetString("spells/beam/base");
        private Pool<BeamManager> pool;
        private List<BeamSet> beamSets;
        private Texture2D icon;
        private readonly string ICON_PATH = Application.Config.GetString("spells/beam/icon");
        private readonly string INNER_BEAM_NAME = Application.Config.GetString("spells/beam/inner_beam_name");
        private readonly string OUTER_BEAM_NAME = Application.Config.GetString("spells/beam/outer_beam_name");
        private readonly string BEAM_PARTICLES_NAME = Application.Config.GetString("spells/beam/beam_particles_name");
        private readonly string BURNER_PREFAB_PATH = Application.Config.GetString("spells/beam/burner_prefab_path");
        private readonly float BEAM_PARTICLES_LIGHTNESS_CHANGE = Application.Config.GetFloat("spells/beam/beam_particles_lightness_change");

        private readonly float RELATIVE_OUTER_ALPHA = Application.Config.GetFloat("spells/beam/relative_outer_alpha");
        private readonly float PARTICLE_LIFETIME_MULTIPLIER = Application.Config.GetFloat("spells/beam/paticle_lifetime_multiplier");
        private readonly float INNER_BEAM_WIDTH = Application.Config.GetFloat("spells/beam/inner_beam_width");
        private readonly float OUTER_BEAM_WIDTH = Application.Config.GetFloat("spells/beam/outer_beam_width");
        private readonly int QUANTITY_MULTIPLIER_WHEN_CHILD = Application.Config.GetInt("spells/beam/quantity_multiplier_when_child");

        private float prevYRot;
        private bool hitLastFrame;

        public Beam(PropertyList pList, Spell parent, SpellGenerator childGenerator, PhysicalEffects pEffects, LayerMask mask)
            : base(pList, parent, childGenerator, pEffects, mask) {


            Color primary = Colors.ColorTools.SystemToUnity(colorPalette.Primary);

            Color outer = primary;
            // Outer beam alpha is lowered relative to the primary alpha: alpha 1 with a relative
            // value of 0.4 gives 0.6.
            outer.a -= RELATIVE_OUTER_ALPHA;
            Color particles = Colors.ColorTools.ChangeLightness(primary, BEAM_PARTICLES_LIGHTNESS_CHANGE);
            // Particle colour keeps its changed lightness but is always fully opaque.
            particles.a = 1;

            if (parent != null) {
                // As a child spell, the beam fires more beams per cast and with accuracy 0.
                quantity *= QUANTITY_MULTIPLIER_WHEN_CHILD;
                accuracy = 0;
            }

            pool = new Pool<BeamManager>(TimeInterval.TENTH_OF_SECOND, true, "Beam Spell");
            var poolSize = Pool<BeamManager>.RecomendPoolSize(quantity, timeBetweenCasts, maxContinuousCastTime);
            for (int i = 0; i < poolSize; i++) {
                // Every pooled beam is built up front, each with its own child spell if the spell
                // is fertile.
                pool.AddObject(CreateBeam(primary, outer, particles, poolSize));
            }

            beamSets = new List<BeamSet>();

            icon = Resources.Load(ICON_PATH) as Texture2D;
            // These are zeroed after the base constructor, so when StartPhysicalEffects runs for a
            // root spell, the caster cannot move or rotate while beaming.
            castingMoveSpeedMultiplier = 0;
            castingRotateSpeedMultiplier = 0;
        }

        protected override void ChargingSpell_CastBeginProtected(Vector3 position, Vector3 direction) {
            // Create new beam set and add it to collection
            List<BeamManager> beamSetCollection = new List<BeamManager>();
            for (int i = 0; i < quantity; i++) {
                beamSetCollection.Add(pool.LoadObject(position, direction));
            }
            beamSets.Add(new BeamSet(beamSetCollection, position, direction));

        }

        protected override void ChargingSpell_ContinuousCastProtected(Vector3 position, Vector3 direction) {
            // Update current beam set and deactivate old beam sets
            var currentSet = beamSets[beamSets.Count - 1];
            currentSet.UpdateTransform(position, direction);
            // The charge state values come from ChargingSpell and apply only to the newest set.
            currentSet.UpdateCharge(isCharged, currentCharge, chargeCompletedTimer);
            foreach (var beamSet in beamSets) {
                beamSet.Update();
            }
        }

        protected override void ChargingSpell_CastEndProtected() {
            // Deactivate oldest beam set
            var oldestSet = beamSets[0];
            beamSets.Remove(oldestSet);
            oldestSet.Deactivate();

        }

        
        public override Texture2D GetIcon() {
            return icon;
        }

        private BeamManager CreateBeam(Color innerColor, Color outerColor, Color particleColor, int poolSize) {
            var beam = new BeamManager(BEAM_PREFAB_PATH, BURNER_PREFAB_PATH, INNER_BEAM_NAME, OUTER_BEAM_NAME, BEAM_PARTICLES_NAME,
                useLights, innerColor, outerColor, particleColor, layerMask);
            if (IsFertile()) {

                // Calculate time between casts and max cast time
                beam.SpellOnStrike = GenerateChild(poolSize * timeBetweenCasts, maxContinuousCastTime);
            }
            beam.Accuracy = accuracy;
            beam.ParticleLifetimeMultiplier = PARTICLE_LIFETIME_MULTIPLIER;
            beam.ChargeTime = chargeTime;
            beam.Scale = scale;
            beam.InnerBeamWidth = INNER_BEAM_WIDTH;
            beam.OuterBeamWidth = OUTER_BEAM_WIDTH;
            beam.Range = range;
            return beam;
        }
    }
}
