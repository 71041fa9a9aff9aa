/*
 * Builds a projectile spell whose shots come from a pool of ShotController objects created up
 * front. Each shot gets a color-mapped texture, a named shader, and palette-colored trail,
 * particles and light. CastBegin fires RoundToInt(quantity) shots from the same source, each with
 * its own randomized direction. The shots carry damage, heal, range, velocity, hit sound and a
 * shared explosion factory.
 */
using System;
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

namespace Assets.Scripts.Other.Spells.SpellTypes.Projectile
{
    public class Projectile : Spell
    {
        private GameObject shotPrefab;
        private Texture texture;
        private Texture2D icon;
        private ExplosionFactory explosionFactory;

        private Pool<ShotController> pool;

        private readonly string SHOT_PREFAB_PATH = Config.GetString("spells/projectile/base");
        private readonly string ICON_PATH = Config.GetString("spells/projectile/icon");
        private readonly string EXPLOSION_PREFABS_PATH = Config.GetString("spells/projectile/explosion_prefabs_directory");
        private readonly string SHADER = Config.GetString("spells/projectile/shader");
        private readonly string COLOR_MAP_PATH = Config.GetString("spells/projectile/color_map");

        private readonly string PARTICLES_NAME = Config.GetString("spells/projectile/particles_name");
        private readonly string TRAIL_NAME = Config.GetString("spells/projectile/trail_name");
        private readonly string LIGHT_NAME = Config.GetString("spells/projectile/light_name");

        private readonly int MAX_BURNS = Config.GetInt("spells/projectile/max_burns");

        public Projectile(PropertyList pList, Spell parent, SpellGenerator childGenerator, PhysicalEffects pEffects, LayerMask mask) :
            base(pList, parent, childGenerator, pEffects, mask)
        {
            texture = LoadColorMappedTexture(COLOR_MAP_PATH, colorPalette);
            shotPrefab = Resources.Load(SHOT_PREFAB_PATH) as GameObject;
            icon = Resources.Load(ICON_PATH) as Texture2D;

            // The pool is sized with range / velocity, the time a shot needs to cover its range;
            // for example, range 30 and velocity 15 give 2 s.
            int poolSize = Pool<ShotController>.RecomendPoolSize(quantity, timeBetweenCasts, range/velocity);
            // The secondary palette color tints both the explosions and, in ConfigureParticles,
            // the shot particles.
            Color c = ColorTools.SystemToUnity(colorPalette.Secondary);

            explosionFactory = new ExplosionFactory(EXPLOSION_PREFABS_PATH, c, scale, poolSize, MAX_BURNS, useLights);

            pool = new Pool<ShotController>(TimeInterval.TENTH_OF_SECOND, true, "Projectile Spell");
            for (int i = 0; i < poolSize; i++)
            {
                pool.AddObject(CreateShot(poolSize));
            }
        }

        protected override void CastBeginProtected(Vector3 source, Vector3 direction)
        {
            for (int i = 0; i < Mathf.RoundToInt(quantity); i++)
            {
                // Each shot randomizes the original direction separately, so the spread does not
                // accumulate between shots.
                pool.LoadObject(source, direction.RandomizeDirection(accuracy));
            }
        }

        protected override void UpdateProtected()
        {
        }

        public override Texture2D GetIcon()
        {
            return icon;
        }

        private ShotController CreateShot(int poolSize)
        {
            GameObject go = UnityEngine.Object.Instantiate(shotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            if (go == null)
            {
                throw new NullReferenceException("Unable to load " + SHOT_PREFAB_PATH);
            }
            go.renderer.material.mainTexture = texture;
            go.renderer.material.shader = Shader.Find(SHADER);
            ConfigureTrail(go);
            ConfigureParticles(go);
            ConfigureLight(go);

            // The controller is taken from the prefab rather than added, so the shot prefab must
            // already carry a ShotController.
            ShotController controller = go.GetComponent<ShotController>();
            if (IsFertile())
            {
                controller.ChildSpellSequence = CastSequence.MakeStandardSequence(maxContinuousCastTime / 5f);
                // For a fertile shot the child interval is poolSize * timeBetweenCasts; for
                // example, 8 shots and 0.25 s give 2 s.
                controller.ChildSpell = GenerateChild(poolSize * timeBetweenCasts, maxContinuousCastTime);
            }
            controller.Damage = damage;
            controller.Heal = heal;
            controller.Range = range;
            controller.Velocity = velocity;
            controller.HitSound = hitAudio;
            controller.EFactory = explosionFactory;
            return controller;
        }

        private void ConfigureTrail(GameObject shot)
        {
            // The trail uses the accent color, written to the _TintColor shader property, and its
            // start width grows with the spell's scale.
            Color trail = ColorTools.SystemToUnity(colorPalette.Accent);
            TrailRenderer t = shot.transform.SearchChildren(TRAIL_NAME).GetComponent<TrailRenderer>();
            t.startWidth *= scale;
            t.renderer.material.SetColor("_TintColor", trail);
        }

        private void ConfigureParticles(GameObject shot)
        {
            ParticleSystem p = shot.transform.SearchChildren(PARTICLES_NAME).GetComponent<ParticleSystem>();
            p.startColor = ColorTools.SystemToUnity(colorPalette.Secondary);
        }

        private void ConfigureLight(GameObject shot)
        {
            // With lights off, every light in the shot is disabled and the named light child is
            // not looked up, so its flare keeps the prefab color.
            if (!useLights)
            {
                foreach (Light light in shot.GetComponentsInChildren<Light>())
                {
                    light.enabled = false;
                }
                return;
            }

            GameObject lightGo = shot.transform.SearchChildren(LIGHT_NAME).gameObject;
            LensFlare flare = lightGo.GetComponent<LensFlare>();
            Light l = lightGo.GetComponent<Light>();
            // The light and its lens flare share one color: the primary palette color passed
            // through ChangeLightness with 0.3.
            Color c = ColorTools.ChangeLightness(ColorTools.SystemToUnity(colorPalette.Primary), 0.3f);
            flare.color = c;
            l.color = c;
        }
    }
}
