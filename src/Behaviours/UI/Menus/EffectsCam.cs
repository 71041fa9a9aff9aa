/*
 * Shrinks a camera's viewport to the vertical band covered by a background transform. It takes
 * half its x scale as the reach above and below its centre, and converts both ends to normalized
 * screen y.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Menus
{
    [RequireComponent(typeof(Camera))]
    public class EffectsCam : MonoBehaviour
    {
        public Transform background;
        
        void Start()
        {
            Camera c = GetComponent<Camera>();
            Vector3 bgPos = background.position;
            float top = bgPos.y + background.localScale.x / 2;
            float bottom = bgPos.y - background.localScale.x / 2;
            float pTop = c.WorldToScreenPoint(new Vector3(0, top)).y;
            float pBottom = c.WorldToScreenPoint(new Vector3(0, bottom)).y;
            float yMin = pBottom / Screen.height;
            float yMax = pTop / Screen.height;

            // Full width. For example, ends at pixels 108 and 972 on a 1080 px screen give y 0.1
            // and height 0.8.
            c.rect = new Rect(0, yMin, 1, yMax - yMin);
        }
    }
}
