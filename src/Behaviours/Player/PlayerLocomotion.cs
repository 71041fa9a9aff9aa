using UnityEngine;

using Assets.Scripts.Behaviours.Audio;
using Assets.Scripts.Behaviours.Character;

namespace Assets.Scripts.Behaviours.Player
{
    /// <summary>
    /// Simple player locomotion behaviour.
    /// Rather than directly moving the player with our keyboard, we will use the Unity CharacterController to do it for us
    /// The rotation of the player is done as a seperate matter.
    /// </summary>
    [RequireComponent(typeof(CharacterController))]
    [RequireComponent(typeof(PhysicalEffects))]
    [RequireComponent(typeof(RandomAudioClipPlayer))]
    public class PlayerLocomotion : MonoBehaviour
    {

        public float groundedRotateSpeed = 300f;            //Speed for when grounded
        public float midairRotateSpeed = 100f;              //Speed for when flying in the air
        public float midairTimeTrigger = 0.1f;              //When the player has been in the air for this many seconds, they will lose control
        public float moveSpeed = 7f;                        //Player move speed
        public float moveSpeedLerp = 5f;                    //Speed with which player reaches/slows down to movespeed
        public GameObject directionObject;                  //gameobject that points in the direction crosshair is pointing
        public float audioVolumeMultiplier = 0.8f;			//Walking audio volume when moving at the max speed
        public float audioVolumeLerpSpeed = 5f;             //Rate at which the walking audio volume should change depending on the player's speed
        
        private PhysicalEffects effects;
        private CharacterController controller;
        private PlayerDodge dodge;
        private RandomAudioClipPlayer stepAudio;

        private float airTime = 0f;
        private float currentLocomotionVelocity;
        private float rotateSpeed;
        private float turning;

        private float audioVolume;

        void Start()
        {
            controller = GetComponent<CharacterController>();
            effects = GetComponent<PhysicalEffects>();

            rotateSpeed = groundedRotateSpeed;
            dodge = GetComponent<PlayerDodge>();
            stepAudio = GetComponent<RandomAudioClipPlayer>();
        }

        void Update()
        {
            UpdateAudio();
            UpdateMidairMovement();
            UpdateMovement();
        }
        
        /// <summary>
        /// Only after midairTimeTrigger seconds off the ground does the slower midair rotation
        /// apply, so brief ungrounded frames such as steps keep full turn speed.
        /// </summary>
        private void UpdateMidairMovement()
        {
            if (!controller.isGrounded)
            {
                airTime += Time.deltaTime;
            }
            else
            {
                airTime = 0;
            }

            rotateSpeed = airTime > midairTimeTrigger ? midairRotateSpeed : groundedRotateSpeed;
        }

        private void UpdateMovement()
        {
            Vector3 directionVector = Vector3.zero;

            // Opposite keys cancel each other out; the summed vector only picks a heading relative
            // to the crosshair, never a movement direction.
            if(Input.GetKey(KeyCode.A)) { directionVector += Vector3.left; } //left movement
            if(Input.GetKey(KeyCode.D)) { directionVector += Vector3.right; } //right movement
            if(Input.GetKey(KeyCode.W)) { directionVector += Vector3.forward; } //up movement
            if(Input.GetKey(KeyCode.S)) { directionVector += Vector3.back; } //down movement

            float targetVelocity = 0;
            // Below this length there is no input (both opposites or none), so the player
            // decelerates and turning is reported as zero.
            if (directionVector.magnitude > 0.1)
            {
                Rotate(directionVector, effects.RotationSpeedMultiplier);
                targetVelocity = moveSpeed * effects.VelocityMultiplier;
            }
            else
            {
                turning = 0;
            }
            
            // The lerp factor is moveSpeedLerp * deltaTime; at 5 and 60 fps it closes about 8% of
            // the gap per frame.
            float velocity = Mathf.Lerp(currentLocomotionVelocity, targetVelocity, (moveSpeedLerp * Time.deltaTime));
            // Movement always goes along the current facing, so the player walks where they are
            // turned, not directly along the keys.
            Vector3 motion = transform.forward * velocity;
            
            // SimpleMove applies gravity and takes a per-second velocity, so no deltaTime scaling
            // is needed here.
            controller.SimpleMove(motion);
            // Feeds next frame's lerp and the step audio volume.
            currentLocomotionVelocity = motion.magnitude;
        }

        private void Rotate(Vector3 directionVector, float rotateSpeedMultiplier)
        {
            // The angle from the player to the crosshair object is added to the key direction
            // angle, so W faces the crosshair and A/D/S are offsets from it.
            Vector3 deltaPos = directionObject.transform.position - transform.position;
            float crosshairAngle = Mathf.Atan2(deltaPos.z, deltaPos.x);
            float keyAngle = Mathf.Atan2(directionVector.z, directionVector.x);
            float angle = crosshairAngle + keyAngle + Mathf.PI;
            // Converts from the Atan2 convention (counter-clockwise from +x) into a Unity yaw
            // angle in degrees.
            float angleDegree = -angle * Mathf.Rad2Deg;
            float step = rotateSpeed * rotateSpeedMultiplier * Time.deltaTime;
            float newRot = Mathf.MoveTowardsAngle(transform.eulerAngles.y, angleDegree, step);

            // Degrees per second turned this frame, exposed through GetTurning.
            turning = Mathf.DeltaAngle(transform.eulerAngles.y, newRot) / Time.deltaTime;

            Vector3 oldAngles = transform.eulerAngles;
            Vector3 newAngles = new Vector3(oldAngles.x, newRot, oldAngles.z);
            transform.eulerAngles = newAngles;
        }

        private void UpdateAudio()
        {
            float wanted;
            // The null check allows the component to be absent, since PlayerDodge is not a
            // required component here.
            if (dodge && dodge.IsDodging())
            {
                wanted = 0f;
            }
            else
            {
                // At full moveSpeed the volume is audioVolumeMultiplier, e.g. 7 of 7 gives 0.8;
                // standing still gives 0.
                wanted = (currentLocomotionVelocity / moveSpeed) * audioVolumeMultiplier;
            }

            // MoveTowards changes volume at a fixed rate of audioVolumeLerpSpeed per second rather
            // than an easing lerp.
            audioVolume = Mathf.MoveTowards(
                    audioVolume,
                    wanted,
                    (audioVolumeLerpSpeed * Time.deltaTime)
            );
			
			stepAudio.volume = audioVolume;
        }


		/***************************
		 ** Some getters utilities
		 */
        public float GetTurning() { return turning; }
		public float GetCurrentLocoVelocityPercentage() { return currentLocomotionVelocity / moveSpeed; }
    }
}
