/*
 * Drives a scripted jump-dodge. Pressing Space starts a timer, but only while velocity is not
 * limited and no dodge is running. Each frame, the height and distance curves are sampled at that
 * timer to move the character up and forward through its CharacterController. The dodge ends on
 * the first grounded frame after minimumJumpTime has passed, with a jump sound at the start and a
 * land sound at the end. IsDodging exposes the state to other components.
 */
using Assets.Scripts.Behaviours.Character;
using UnityEngine;
namespace Assets.Scripts.Behaviours.Player
{
    [RequireComponent(typeof(CharacterController))]
    [RequireComponent(typeof(PhysicalEffects))]
    public class PlayerDodge : MonoBehaviour
    {
        public AnimationCurve distanceCurve;
        public AnimationCurve heightCurve;

        public float distanceMultiplier = 8f;
        public float heightMultiplier = 8f;
        public float minimumJumpTime = .2f;

        public AudioClip jumpAudio;
        public AudioClip landAudio;

        private CharacterController controller;
        /// <summary>
        /// Seconds since the dodge began; it is the time input for both curves and is reset to zero
        /// at the start of each new dodge.
        /// </summary>
        private float curvePositions = 0;
        private bool dodging = false;
        private PhysicalEffects pEffects;

        void Start()
        {
            controller = GetComponent<CharacterController>();
            pEffects = GetComponent<PhysicalEffects>();
        }

        void Update()
        {
            if (!pEffects.VelocityIsLimited() && !dodging && Input.GetKey(KeyCode.Space))
            {
                dodging = true;
                curvePositions = 0;
                AudioSource.PlayClipAtPoint(jumpAudio, Vector3.zero);
            }
            if (dodging)
            {
                // The minimumJumpTime guard stops the dodge ending on its first frame, while the
                // character is still grounded from takeoff.
                if (controller.isGrounded && curvePositions > minimumJumpTime)
                {
                    dodging = false;
                    AudioSource.PlayClipAtPoint(landAudio, Vector3.zero);
                }

                // This still runs on the landing frame, so the last curve sample is applied once
                // more.
                Dodge(curvePositions);
                curvePositions += Time.deltaTime;
            }
        }

        //Synchronously move the player in a given direction.
        private void Dodge(float time)
        {
            // Curve values are scaled by deltaTime, so they act as speeds: a height curve value of
            // 1 with the default multiplier of 8 lifts about 8 units per second.
            float heightTick = heightCurve.Evaluate(time) * Time.deltaTime * heightMultiplier;
            float distanceTick = distanceCurve.Evaluate(time) * Time.deltaTime * distanceMultiplier;

            Vector3 movement = new Vector3(0, heightTick, 0);
            movement += transform.forward * distanceTick;

            controller.Move(movement);
        }

        public bool IsDodging()
        {
            return dodging;
        }
    }
}
