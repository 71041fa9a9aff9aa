using UnityEngine;
using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Behaviours.Character;

namespace Assets.Scripts.Other.Spells {
    /// <summary>
    /// A spell that charges while it is cast. Each cast begin starts the charge from zero and
    /// plays the charge sound; every continuous cast adds the frame's time until chargeTime is
    /// reached, when the spell counts as charged and the charge sound stops. The subclass does its
    /// own work in the ChargingSpell_ methods, which are called after the charge is updated.
    /// </summary>
    public abstract class ChargingSpell : Spell {
        /// <summary>
        /// True once currentCharge has reached chargeTime during this cast.
        /// </summary>
        protected bool isCharged;
        /// <summary>
        /// Seconds charged so far, from 0 up to chargeTime.
        /// </summary>
        protected float currentCharge;
        /// <summary>
        /// Seconds since the spell became charged; 0 while it is not charged.
        /// </summary>
        protected float chargeCompletedTimer;

        public ChargingSpell(PropertyList pList, Spell parent, SpellGenerator childGenerator, PhysicalEffects pEffects, LayerMask layerMask)
            : base(pList, parent, childGenerator, pEffects, layerMask) {
        }

        protected override void CastBeginProtected(Vector3 position, Vector3 direction) {
            currentCharge = 0;
            chargeCompletedTimer = 0;
            // A spell with no charge time is charged from the start.
            isCharged = chargeTime <= 0;
            if (!isCharged) {
                chargeAudio.Play(position);
            }
            ChargingSpell_CastBeginProtected(position, direction);
        }

        protected override void ContinuousCastProtected(Vector3 position, Vector3 direction) {
            if (isCharged) {
                chargeCompletedTimer += Time.deltaTime;
            } else {
                currentCharge += Time.deltaTime;
                if (currentCharge >= chargeTime) {
                    currentCharge = chargeTime;
                    isCharged = true;
                    chargeAudio.Stop();
                }
            }
            ChargingSpell_ContinuousCastProtected(position, direction);
        }

        protected override void CastEndProtected() {
            chargeAudio.Stop();
            ChargingSpell_CastEndProtected();
            isCharged = false;
            currentCharge = 0;
            chargeCompletedTimer = 0;
        }

        /// <summary>
        /// Called when a cast begins, after the charge was reset.
        /// </summary>
        protected abstract void ChargingSpell_CastBeginProtected(Vector3 position, Vector3 direction);
        /// <summary>
        /// Called on every continuous cast, after the charge was updated.
        /// </summary>
        protected abstract void ChargingSpell_ContinuousCastProtected(Vector3 position, Vector3 direction);
        /// <summary>
        /// Called when a cast ends, before the charge is cleared.
        /// </summary>
        protected abstract void ChargingSpell_CastEndProtected();
    }
}
