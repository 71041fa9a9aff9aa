// Stand-in for UnityEngine's Camera (Unity is not available here): projection maths only, nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0.02f);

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

        /// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled)
                    {
                        continue;
                    }
                    if (camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                    if (first == null)
                    {
                        first = camera;
                    }
                }
                return first;
            }
        }

        /// <summary>Pixels from the bottom left of the screen; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect pixels = pixelRect;
            float pixelsPerUnit = PixelsPerUnit(pixels, local.z);
            return new Vector3(pixels.x + pixels.width / 2f + local.x * pixelsPerUnit,
                pixels.y + pixels.height / 2f + local.y * pixelsPerUnit, local.z);
        }

        /// <summary>The inverse of WorldToScreenPoint: z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = pixelRect;
            float pixelsPerUnit = PixelsPerUnit(pixels, position.z);
            Vector3 local = new Vector3((position.x - pixels.x - pixels.width / 2f) / pixelsPerUnit,
                (position.y - pixels.y - pixels.height / 2f) / pixelsPerUnit, position.z);
            return transform.position + transform.rotation * local;
        }

        private float PixelsPerUnit(Rect pixels, float distance)
        {
            float halfHeight = pixels.height / 2f;
            if (orthographic)
            {
                return halfHeight / orthographicSize;
            }
            return halfHeight / (distance * (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f));
        }
    }
}
