// Stand-in for UnityEngine's Camera (Unity is not available here): orthographic projection maths only, nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Viewport in screen fractions, measured from the bottom left.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>Viewport in pixels, measured from the bottom left.</summary>
        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            }
        }

        /// <summary>Pixels from the bottom left of the screen; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect pixels = pixelRect;
            float pixelsPerUnit = PixelsPerUnit(pixels);
            return new Vector3(pixels.x + pixels.width / 2f + local.x * pixelsPerUnit,
                pixels.y + pixels.height / 2f + local.y * pixelsPerUnit, local.z);
        }

        private float PixelsPerUnit(Rect pixels)
        {
            float halfHeight = pixels.height / 2f;
            return halfHeight / orthographicSize;
        }
    }
}
