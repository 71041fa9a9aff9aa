using UnityEngine;

namespace Assets.Scripts.Behaviours.Effects
{
    /// <summary>
    /// Fades the Light of its object on and off. "On" is the intensity the light had when this
    /// component woke; a full fade between off and on takes fadeTime seconds.
    /// </summary>
    [RequireComponent(typeof(Light))]
    public class LightController : MonoBehaviour
    {
        public float fadeTime = 0.3f;

        private Light controlledLight;
        private float onIntensity;
        private float targetIntensity;

        void Awake()
        {
            controlledLight = GetComponent<Light>();
            onIntensity = controlledLight.intensity;
            targetIntensity = onIntensity;
        }

        void Update()
        {
            if (fadeTime <= 0)
            {
                controlledLight.intensity = targetIntensity;
                return;
            }
            float step = onIntensity / fadeTime * Time.deltaTime;
            controlledLight.intensity = Mathf.MoveTowards(controlledLight.intensity, targetIntensity, step);
        }

        /// <summary>
        /// Puts the light out at once, with no fade.
        /// </summary>
        public void TurnFullOff()
        {
            targetIntensity = 0;
            controlledLight.intensity = 0;
        }

        /// <summary>
        /// Starts fading the light up to its full intensity.
        /// </summary>
        public void SwitchOn()
        {
            targetIntensity = onIntensity;
        }

        /// <summary>
        /// Starts fading the light out.
        /// </summary>
        public void SwitchOff()
        {
            targetIntensity = 0;
        }
    }
}
