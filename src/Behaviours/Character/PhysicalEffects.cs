using UnityEngine;

namespace Assets.Scripts.Behaviours.Character
{
    /// <summary>
    /// How a spell being cast limits its caster. A top-level spell sets the values when its cast
    /// begins and puts back the resting values (no aim limit, multipliers of 1) when it ends; the
    /// locomotion, the dodge and the aim of the spell read them.
    /// </summary>
    public class PhysicalEffects : MonoBehaviour
    {
        private float aimMaxDifference = float.PositiveInfinity;
        private float velocityMultiplier = 1f;
        private float rotationSpeedMultiplier = 1f;

        /// <summary>
        /// How far the aim direction may move per second while casting; infinite at rest.
        /// </summary>
        public float AimMaxDifference
        {
            get { return aimMaxDifference; }
            set { aimMaxDifference = value; }
        }

        /// <summary>
        /// Factor on the move speed; 1 at rest, 0 holds the caster in place.
        /// </summary>
        public float VelocityMultiplier
        {
            get { return velocityMultiplier; }
            set { velocityMultiplier = value; }
        }

        /// <summary>
        /// Factor on the turn speed; 1 at rest, 0 stops the caster from turning.
        /// </summary>
        public float RotationSpeedMultiplier
        {
            get { return rotationSpeedMultiplier; }
            set { rotationSpeedMultiplier = value; }
        }

        /// <summary>
        /// True while a cast slows the caster's movement (the velocity multiplier is below 1).
        /// </summary>
        public bool VelocityIsLimited()
        {
            return velocityMultiplier < 1f;
        }
    }
}
