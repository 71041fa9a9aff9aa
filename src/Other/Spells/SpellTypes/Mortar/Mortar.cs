/*
 * Implements a charged mortar on top of ChargingSpell. Holding the cast accumulates buildUpCharge.
 * The shots launch either automatically once the charge passes chargeTime or on release after a
 * short hold, at most once per cast. Launch scales the force and the audio volume by the charge
 * and fires quantity pooled MortarController objects. Each of those carries the explosion factory,
 * audio and bounce settings given in CreateMortar.
 */
using Assets.Scripts.Behaviours.Character;
using Assets.Scripts.Behaviours.Spells;
using Assets.Scripts.Other.Application;
using Assets.Scripts.Other.Colors;
using Assets.Scripts.Other.Spells.AutoSpellCast;
using Assets.Scripts.Other.Spells.Factories;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.Utilities.Extensions;
using Assets.Scripts.Other.Utilities.Updates;
using UnityEngine;

namespace Assets.Scripts.Other.Spells.SpellTypes.Mortar
{
    public class Mortar : ChargingSpell
    {
        private Texture2D icon;
        private GameObject mortarPrefab;
        private Texture texture;
        private ExplosionFactory explosionFactory;
        private Pool<MortarController> pool;

        /// <summary>
        /// Set by Launch and reset at cast begin, so one cast fires at most once.
        /// </summary>
        private bool launched = false;
        private float buildUpCharge;
        /// <summary>
        /// Last position and direction seen in ContinuousCast, used when the launch happens on
        /// release.
        /// </summary>
        private Vector3 previousPosition;
        private Vector3 previousDirection;

        private readonly string MORTAR_PREFAB_PATH = Config.GetString("spells/mortar/base");
        private readonly string ICON_PATH = Config.GetString("spells/mortar/icon");

        private readonly string EXPLOSION_PREFABS_DIRECTORY = Config.GetString("spells/mortar/explosion_prefabs_directory");
        private readonly string COLOR_MAP_PATH = Config.GetString("spells/mortar/color_map");

        private readonly int MAX_BURNS = Config.GetInt("spells/mortar/max_burns");
        private readonly int BOUNCES_TO_EXPLODE = Config.GetInt("spells/mortar/bounces_to_explode");

        private readonly float MIN_FORCE = Config.GetFloat("spells/mortar/minimum_launch_force");
        private readonly float MAX_FORCE = Config.GetFloat("spells/mortar/maximum_launch_force");
        private readonly float FORCE_MULTIPLIER = Config.GetFloat("spells/mortar/launch_force_multiplier");

        public Mortar(PropertyList pList, Spell parent, SpellGenerator childGenerator, PhysicalEffects pEffects, LayerMask layerMask) :
            base(pList, parent, childGenerator, pEffects, layerMask)
        {
            texture = LoadColorMappedTexture(COLOR_MAP_PATH, colorPalette);
            mortarPrefab = Resources.Load(MORTAR_PREFAB_PATH) as GameObject;
            icon = Resources.Load(ICON_PATH) as Texture2D;

            int poolSize = Pool<MortarController>.RecomendPoolSize(quantity, timeBetweenCasts, maxContinuousCastTime);
            Color c = ColorTools.SystemToUnity(colorPalette.Secondary);
            explosionFactory = new ExplosionFactory(EXPLOSION_PREFABS_DIRECTORY, c, scale, poolSize, MAX_BURNS, useLights);

            pool = new Pool<MortarController>(TimeInterval.TENTH_OF_SECOND, true, "Mortar Spell");
            for (int i = 0; i < poolSize; i++)
            {
                pool.AddObject(CreateMortar(poolSize));
            }
        }

        protected override void ChargingSpell_CastBeginProtected(Vector3 position, Vector3 direction)
        {
            launched = false;
            buildUpCharge = 0f;
        }

        protected override void ChargingSpell_ContinuousCastProtected(Vector3 position, Vector3 direction)
        {
            previousPosition = position;
            previousDirection = direction;
            // The check runs before the frame time is added, so the auto-launch happens on the
            // first frame after buildUpCharge has exceeded chargeTime.
            if (!launched && buildUpCharge > chargeTime)
            {
                Launch(position, direction);
            }
            buildUpCharge += Time.deltaTime;
        }

        protected override void ChargingSpell_CastEndProtected()
        {
            // A release after more than 0.01 s of charge fires with the stored aim; a quicker tap
            // fires nothing.
            if (!launched && buildUpCharge > 0.01f)
            {
                Launch(previousPosition, previousDirection);
            }
            timeOfLastCast = Time.time;
        }
        
        public override Texture2D GetIcon()
        {
            return icon;
        }

        private void Launch(Vector3 position, Vector3 direction)
        {
            // Top-level spells scale force by the charge fraction, and child spells use full
            // force. For example, velocity 10, FORCE_MULTIPLIER 100 and half charge give 500
            // before clamping to MIN_FORCE and MAX_FORCE.
            float chargeMultiplier = parent == null ? (buildUpCharge / chargeTime) : 1f;
            float force = Mathf.Clamp(velocity * chargeMultiplier * FORCE_MULTIPLIER, MIN_FORCE, MAX_FORCE);
            for (int i = 0; i < quantity; i++)
            {
                // Each shot is loaded with the direction from the previous iteration, and that
                // value is then randomized again for its force. Later shots can therefore drift
                // further from the aim.
                GameObject shot = pool.LoadObject(position, direction).gameObject;
                direction = direction.RandomizeDirection(accuracy).normalized;
                // Velocity is zeroed so a reused pooled shot starts from rest before the force is
                // applied.
                shot.rigidbody.velocity = Vector3.zero;
                shot.rigidbody.AddForce(direction * force);
            }
            castAudio.ResetVolume();
            // Volume follows the charge fraction clamped to 0.2..1, so a 10% charge still plays at
            // 20% of the reset volume.
            castAudio.Volume *= Mathf.Clamp((buildUpCharge / chargeTime), 0.2f, 1f);
            castAudio.Play(position);
            launched = true;
        }

        private MortarController CreateMortar(int poolSize)
        {
            GameObject go = Object.Instantiate(mortarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            if (go == null)
            {
                throw new System.NullReferenceException("Unable to load " + MORTAR_PREFAB_PATH);
            }
            go.renderer.material.mainTexture = texture;
            MortarController controller = go.AddComponent<MortarController>();
            if (IsFertile())
            {
                // Fertile mortars get a multi-cast child sequence with BOUNCES_TO_EXPLODE as its
                // count. The child interval spreads poolSize * timeBetweenCasts over the bounces;
                // for example, pool 6, 0.5 s and 3 bounces give 6 * 0.5 / 3 / 1.5 ≈ 0.67 s.
                controller.ChildSpellSequence = MultiCastSequence.MakeStandardSequence(maxContinuousCastTime / 5f, BOUNCES_TO_EXPLODE);
                controller.ChildSpell = GenerateChild(poolSize * timeBetweenCasts / BOUNCES_TO_EXPLODE / 1.5f, maxContinuousCastTime);
            }
            controller.BounceAudio = ricochetAudio;
            controller.ExplodeAudio = hitAudio;
            controller.EFactory = explosionFactory;
            controller.BouncesToExplode = BOUNCES_TO_EXPLODE;
            controller.MaxLifetime = maxContinuousCastTime;
            return controller;
        }
    }
}
