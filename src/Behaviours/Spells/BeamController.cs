/*
 * Animates a LineRenderer beam so it flickers. Each frame a Perlin noise sample, clamped between
 * alphaMin and alphaMax, becomes the alpha of both end colours, and the noise position advances by
 * perlinSpeed per second. Colours and widths come from SetColors and SetWidth, which only store
 * the values; Update reapplies them every frame.
 */
using UnityEngine;
using Assets.Scripts.Behaviours.Effects;

namespace Assets.Scripts.Behaviours.Spells
{
    /// <summary>
    /// Controls the flickering alpha perlin-noise-based effect on the beams of light and sets the colors and widths it should have
    /// </summary>
    public class BeamController : MonoBehaviour
    {
        public float alphaMax = 0.8f, alphaMin = 0.1f;
        public float perlinSpeed = 20;

        private LineRenderer line;
        private float perlinOffset = 0;
        private Color startColor, endColor;
        private float startWidth, endWidth;

        void Start()
        {
            line = GetComponent<LineRenderer>();
        }

        void Update()
        {
            float alphaCalc = Mathf.PerlinNoise(0, perlinOffset);
            alphaCalc = Mathf.Clamp(alphaCalc, alphaMin, alphaMax);
            // Only alpha is overwritten, so the RGB values given through SetColors are kept.
            startColor.a = alphaCalc;
            endColor.a = alphaCalc;
            line.SetColors(startColor, endColor);
            perlinOffset += perlinSpeed * Time.deltaTime;
            line.SetWidth(startWidth, endWidth);
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }
}
