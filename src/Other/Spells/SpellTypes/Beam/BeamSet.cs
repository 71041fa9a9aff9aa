/*
 * Groups several BeamManager instances that share one position, direction and charge state.
 * UpdateTransform and UpdateCharge only store values, and Update pushes the stored snapshot to
 * every beam, so the setters should run before Update each frame.
 */
using System.Collections.Generic;
using Assets.Scripts.Other.Utilities.Updates;
using UnityEngine;

namespace Assets.Scripts.Other.Spells.SpellTypes.Beam
{
    class BeamSet
    {
        private List<BeamManager> beams;
        private Vector3 position;
        private Vector3 direction;
        private bool isCharged;
        private float currentCharge;
        /// <summary>
        /// Passed to each beam as its time since the charge completed; it is zero until
        /// UpdateCharge is first called.
        /// </summary>
        private float chargeCompletedTimer;

        public BeamSet(List<BeamManager> beams, Vector3 position, Vector3 direction)
        {
            this.beams = beams;
            this.position = position;
            this.direction = direction;
        }

        public void UpdateTransform(Vector3 position, Vector3 direction)
        {
            this.position = position;
            this.direction = direction;
        }

        public void UpdateCharge(bool isCharged, float currentCharge, float chargeCompletedTimer)
        {
            this.isCharged = isCharged;
            this.currentCharge = currentCharge;
            this.chargeCompletedTimer = chargeCompletedTimer;
        }

        public void Update()
        {
            foreach (BeamManager beam in beams)
            {
                beam.Update(position, direction, isCharged, currentCharge, chargeCompletedTimer);
            }
        }

        /// <summary>
        /// Deactivates every beam, which also ends each beam's strike spell.
        /// </summary>
        public void Deactivate()
        {
            foreach (BeamManager beam in beams)
            {
                beam.Deactivate();
            }
        }
    }
}
