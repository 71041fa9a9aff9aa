/*
 * Pooled explosion effect. Constructor scales the object and its particle start sizes, optionally
 * disables child lights, and leaves the explosion inactive. Activate places it, plays every
 * particle system and asks the burn factory to make burns at the same point. The pool can treat it
 * as busy until every particle system has died out.
 */
using Assets.Scripts.Other.Spells.Factories;
using Assets.Scripts.Other.Spells;
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.Behaviours.Spells
{
    public class ExploderController : MonoBehaviour, Poolable
    {
        private SimpleBurnFactory burner;
        private ParticleSystem[] pSystems;

        public void Constructor(SimpleBurnFactory burnerF, float scale, bool useLight)
        {
            transform.localScale = Vector3.one * scale;

            burner = burnerF;
            pSystems = gameObject.GetComponentsInChildren<ParticleSystem>();

            foreach (ParticleSystem ps in pSystems)
            {
                // Start size is multiplied along with the transform, so a scale of 2 turns a start
                // size of 0.5 into 1.
                ps.startSize = ps.startSize * scale;
                ps.Stop();
            }

            if (!useLight)
            {
                Light[] ls = gameObject.GetComponentsInChildren<Light>();
                foreach (Light l in ls)
                {
                    l.enabled = false;
                }
            }

            Deactivate();
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
            foreach (ParticleSystem ps in pSystems)
            {
                ps.Stop();
            }
        }

        public void Activate(Vector3 position, Vector3 direction)
        {
            gameObject.SetActive(true);
            transform.position = position;
            foreach (ParticleSystem ps in pSystems)
            {
                ps.Play();
            }
            // Burns are made at the explosion point each time the effect is reused.
            burner.MakeBurns(position);
        }

        public bool IsActive()
        {
            return pSystems.Any(ps => ps.IsAlive());
        }

        public void SetParent(Transform t)
        {
            transform.parent = t;
        }
    }
}
