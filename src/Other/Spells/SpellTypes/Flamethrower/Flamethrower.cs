/*
 * Builds a flamethrower spell from a pool of FlamethrowerController objects. Their prefab is
 * picked by color from a directory that depends on whether the spell has a parent. Each cast begin
 * takes a controller from the pool and appends it to a list, continuous casts move the newest one,
 * and cast end deactivates and removes the oldest. Casts are therefore expected to arrive as
 * begin, continuous, end.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Behaviours.Character;
using Assets.Scripts.Behaviours.Spells;
using Assets.Scripts.Other.Application;
using Assets.Scripts.Other.Colors;
using Assets.Scripts.Other.Colors.ClosestColor;
using Assets.Scripts.Other.Spells.AutoSpellCast;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.Utilities.Updates;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Other.Spells.SpellTypes.Flamethrower
{
    public class Flamethrower : Spell
    {
        private Texture2D icon;

        private Pool<FlamethrowerController> pool;
        /// <summary>
        /// Active controllers in begin order: index 0 is the oldest and the last entry the newest.
        /// ContinuousCast and CastEnd need at least one entry, so they must follow a CastBegin.
        /// </summary>
        private List<FlamethrowerController> flamethrowers;

        private readonly string DIRECTED_BASE_DIRECTORY = Config.GetString("spells/flamethrower/directed_base_directory");
        private readonly string RADIAL_BASE_DIRECTORY = Config.GetString("spells/flamethrower/radial_base_directory");
        private readonly string ICON_PATH = Config.GetString("spells/flamethrower/icon");

        public Flamethrower(PropertyList pList, Spell parent, SpellGenerator childGenerator, PhysicalEffects pEffects, LayerMask mask) :
            base(pList, parent, childGenerator, pEffects, mask)
        {
            Color color = ColorTools.SystemToUnity(colorPalette.Primary);
            // Spells with no parent use the directed prefabs and child spells use the radial ones;
            // the primary palette color then picks the closest prefab.
            string prefabDirectory = parent == null ? DIRECTED_BASE_DIRECTORY : RADIAL_BASE_DIRECTORY;
            ClosestColorSelector colorSelector = new ClosestColorSelector(prefabDirectory);

            GameObject prefab = colorSelector.GetPrefabForColor(color);
            int poolSize = Pool<FlamethrowerController>.RecomendPoolSize(quantity, timeBetweenCasts, maxContinuousCastTime);

            pool = new Pool<FlamethrowerController>(TimeInterval.TENTH_OF_SECOND, true, "Flamethrower Spell");
            flamethrowers = new List<FlamethrowerController>();

            // Every pooled controller is created up front; a null from CreateFlamethrower stops
            // construction with an exception naming the directory.
            for (int i = 0; i < poolSize; i++)
            {
                FlamethrowerController controller = CreateFlamethrower(prefab, color);
                if (controller == null)
                {
                    throw new NullReferenceException("Unable to instantiate flamethrower base: " + prefabDirectory);
                }
                pool.AddObject(controller);
            }

            icon = Resources.Load(ICON_PATH) as Texture2D;
        }
        
        protected override void CastBeginProtected(Vector3 position, Vector3 direction)
        {
            FlamethrowerController f = pool.LoadObject(position, direction);
            flamethrowers.Add(f);
        }

        protected override void ContinuousCastProtected(Vector3 position, Vector3 direction)
        {
            FlamethrowerController f = flamethrowers[flamethrowers.Count - 1];
            f.transform.position = position;
            f.transform.forward = direction;
        }

        protected override void CastEndProtected()
        {
            FlamethrowerController f = flamethrowers[0];
            // Remove by reference drops the first matching entry, which here is the oldest, before
            // it is deactivated.
            flamethrowers.Remove(f);
            f.Deactivate();
        }

        public override Texture2D GetIcon()
        {
            return icon;
        }

        private FlamethrowerController CreateFlamethrower(GameObject prefab, Color color)
        {
            GameObject go = Object.Instantiate(prefab) as GameObject;
            if (go == null)
            {
                return null;
            }
            FlamethrowerController controller = go.AddComponent<FlamethrowerController>();
            controller.Constructor(color, useLights);
            if (IsFertile())
            {
                // For a fertile spell, child casts come every half cast interval for a third of
                // the maximum continuous time. For example, 0.4 s between casts and a 3 s maximum
                // give 0.2 s and 1 s.
                float infectionRate = timeBetweenCasts / 2f;
                float infectionTime = maxContinuousCastTime / 3f;
                controller.ChildSpell = GenerateChild(infectionRate, infectionTime);
                controller.ChildSpellSequence = CastSequence.MakeStandardSequence(infectionTime);
                controller.ChildSpellCastInterval = infectionRate;
                controller.ChildSpellAccuracy = accuracy;
            }
            return controller;
        }
    }
}
