/*
 * Switches a burn effect made of smoke particles, a point light, a trail and a sparks object on
 * and off as one unit. Start looks up the components, parents the trail to this object and leaves
 * every part off. Enable and Disable then toggle all parts together, and each is guarded by
 * isEnabled so repeated calls do nothing.
 */
using Assets.Scripts.Behaviours.Effects;
using Assets.Scripts.Behaviours.Utilities;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Spells
{
    public class BurnerController : MonoBehaviour
    {
        public GameObject smokeGO, pointLightGO, trailGO, sparksGO;
        private ParticleSystem smoke;
        private LightController lightControl;
        private TimeBasedTrail trail;
        private float normalLightIntensity;
        private bool isEnabled = false;

        // Use this for initialization
        public void Start()
        {
            smoke = smokeGO.GetComponent<ParticleSystem>();
            lightControl = pointLightGO.GetComponent<LightController>();
            trail = trailGO.GetComponent<TimeBasedTrail>();
            if (smoke == null || lightControl == null || trail == null || sparksGO == null)
            {
                Debug.LogError("Unable to get correct component from gameobject!");
            }

            smokeGO.AddComponent<DisableWhenParticlesComplete>();

            trail.transform.parent = transform;

            smoke.Stop();
            trail.StopEmit();
            lightControl.TurnFullOff();
            sparksGO.SetActive(false);
        }

        public void Enable()
        {
            if (isEnabled)
            {
                return;
            }
            isEnabled = true;

            // The smoke object is reactivated before playing, so Enable works even if that object
            // has been deactivated since the last use.
            smokeGO.SetActive(true);
            smoke.Play();

            pointLightGO.SetActive(true);

            trail.StartEmit();

            // Forcing the light fully off first makes each switch-on start from darkness.
            lightControl.TurnFullOff();
            lightControl.SwitchOn();

            sparksGO.SetActive(true);
        }

        public void Disable()
        {
            if (!isEnabled)
            {
                return;
            }
            isEnabled = false;

            smoke.Stop();

            trail.StopEmit();

            lightControl.SwitchOff();

            sparksGO.SetActive(false);
        }
    }
}
