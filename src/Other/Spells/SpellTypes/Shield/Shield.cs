/*
 * Builds a shield spell that drops pooled ShieldController objects on the ground around the
 * caster. The constructor fills the pool and measures the first shield to get shieldSeparation.
 * CastBeginProtected uses that spacing to arrange quantity shields at distance range: an odd count
 * puts one in front, and the rest go in mirrored pairs further around. PlaceShield raycasts down
 * at each spot and spawns a shield only where ground is found.
 */
using System;
using Assets.Scripts.Behaviours.Character;
using Assets.Scripts.Behaviours.Spells;
using Assets.Scripts.Other.Application;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.Utilities;
using Assets.Scripts.Other.Utilities.Extensions;
using Assets.Scripts.Other.Utilities.Updates;
using UnityEngine;

namespace Assets.Scripts.Other.Spells.SpellTypes.Shield
{
    public class Shield : Spell
    {
        private Pool<ShieldController> pool;
        private Texture2D icon;
        private float shieldLife;
        /// <summary>
        /// Largest dimension of the first created shield; it stays 0 if the pool size is 0.
        /// </summary>
        private float shieldSeparation;
        private readonly string PREFAB_PATH = Config.GetString("spells/shield/base");
        private readonly string ICON_PATH = Config.GetString("spells/shield/icon");

        public Shield(PropertyList pList, Spell parent, SpellGenerator childGenerator, PhysicalEffects pEffects, LayerMask mask)
            : base(pList, parent, childGenerator, pEffects, mask)
        {
            pool = new Pool<ShieldController>(TimeInterval.TENTH_OF_SECOND, true, "Shield Spell");

            int poolSize = Pool<ShieldController>.RecomendPoolSize(quantity, timeBetweenCasts, maxContinuousCastTime);
            GameObject prefab = Resources.Load(PREFAB_PATH) as GameObject;
            for (int i = 0; i < poolSize; i++)
            {
                ShieldController controller = CreateShield(prefab, poolSize);
                if (i == 0)
                {
                    shieldSeparation = GetLargestDimension(controller.gameObject);
                }
                pool.AddObject(controller);
            }

            icon = Resources.Load(ICON_PATH) as Texture2D;
        }

        protected override void CastBeginProtected(Vector3 position, Vector3 direction)
        {
            //Shield above or in front of player's feet
            direction.y = 0f;
            // The y component was cleared above, so all placements stay on the horizontal plane.
            // The even flag decides whether a front shield is placed and how the pairs are offset.
            bool even = quantity%2 == 0;
            Vector3 torsoDirection = direction.normalized*range;
            if (!even)
            {
                PlaceShield(position + new Vector3(torsoDirection.x, 0, torsoDirection.z), direction);
            }

            //Shields evenly spread out around the player's body
            Vector2 torsoVector = new Vector2(torsoDirection.x, torsoDirection.z).normalized*range;
            // The pair loop runs floor(quantity / 2) times. For even counts the first pair sits
            // half a separation from the front and later pairs at i - 0.5 separations, so 4
            // shields give offsets 0.5 and 1.5. For odd counts pair i sits i separations out, so 3
            // shields give the front one plus a pair at 1.
            for (int i = 1; i <= Mathf.FloorToInt(quantity/2f); i++)
            {
                float pieSlice = shieldSeparation;
                float multiplier;
                if (even)
                {
                    if (i == 1)
                    {
                        multiplier = i;
                        pieSlice = pieSlice/2f;
                    }
                    else
                    {
                        multiplier = i - 0.5f;
                    }
                }
                else
                {
                    multiplier = i;
                }
                pieSlice = pieSlice*multiplier;
                Vector2[] intersections = GameMath.GetCircleIntersections(range, torsoVector, pieSlice);
                // A null result ends placement, so any later pairs are skipped.
                if (intersections == null)
                {
                    break;
                }
                Vector3 intersection1 = position + new Vector3(intersections[0].x, 0, intersections[0].y);
                Vector3 intersection2 = position + new Vector3(intersections[1].x, 0, intersections[1].y);
                // Each shield faces away from position along the line to its own drop point.
                PlaceShield(intersection1, intersection1 - position);
                PlaceShield(intersection2, intersection2 - position);
            }
            continuousAudio.Stop();
        }

        private void PlaceShield(Vector3 dropPoint, Vector3 direction)
        {
            // The ray starts 5 units above the drop point and reaches 20 units down, so ground
            // from 5 above to 15 below is found. With no hit in layerMask, no shield appears.
            Ray ray = new Ray(dropPoint + Vector3.up*5, Vector3.down);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 20f, layerMask))
            {
                pool.LoadObject(hit.point, direction);
            }
        }

        private ShieldController CreateShield(GameObject prefab, int poolSize)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
            if (go == null)
            {
                throw new Exception("Unable to load shield: " + PREFAB_PATH);
            }
            ShieldController controller = go.GetComponent<ShieldController>();
            if (IsFertile())
            {
                // For a fertile shield the child casts every 15% of timeBetweenCasts, and the
                // generated child uses that interval times the pool size. For example, 2 s and 5
                // shields give 0.3 s and 1.5 s.
                float infectionRate = timeBetweenCasts*0.15f;
                controller.ChildSpell = GenerateChild(infectionRate*poolSize, maxContinuousCastTime);
                controller.ChildSpellFrequency = infectionRate;
            }
            controller.Lifetime = maxContinuousCastTime;
            controller.ContinuousAudio = continuousAudio.GetClip();
            return controller;
        }

        private float GetLargestDimension(GameObject shield)
        {
            MeshFilter mesh = shield.GetComponentInChildren<MeshFilter>();
            Vector3 size = mesh.sharedMesh.bounds.size;
            Vector3 scale = shield.transform.localScale;
            size.MultiplyAxis(scale);
            // Takes the largest of the x, y and z sizes, starting from 0; for example, (1, 2, 0.5)
            // gives 2.
            float largestDimension = 0;
            if (size.x > largestDimension)
            {
                largestDimension = size.x;
            }
            if (size.y > largestDimension)
            {
                largestDimension = size.y;
            }
            if (size.z > largestDimension)
            {
                largestDimension = size.z;
            }
            return largestDimension;
        }

        public override Texture2D GetIcon()
        {
            return icon;
        }
    }
}
