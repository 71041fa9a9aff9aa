// Stand-in for UnityEngine's Input (Unity is not available here): key, mouse button and mouse position state that the start and the tests set.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDownLastFrame = new HashSet<KeyCode>();
        static Vector3 mouse = Vector3.zero;

        public static bool GetKey(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>True during the frames until the end of the first frame that ran with the key down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key) && !keysDownLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !keysDown.Contains(key) && keysDownLastFrame.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        /// <summary>Pixels from the bottom-left corner (z is 0).</summary>
        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        /// <summary>Stand-in: presses or releases a key (Mouse0..Mouse2 are the mouse buttons).</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keysDown.Add(key);
            }
            else
            {
                keysDown.Remove(key);
            }
        }

        /// <summary>Stand-in: moves the mouse (y measured from the bottom, like mousePosition).</summary>
        public static void SetMousePosition(float x, float yFromBottom)
        {
            mouse = new Vector3(x, yFromBottom, 0f);
        }

        /// <summary>Stand-in: moves the mouse to (x, yFromTop) and leaves a click there for the next frame's OnGUI (GUI.Button).</summary>
        public static void Click(float x, float yFromTop)
        {
            SetMousePosition(x, Screen.height - yFromTop);
            PendingClick = new Vector2(x, yFromTop);
        }

        /// <summary>Stand-in: moves the mouse to (x, yFromTop) and turns the wheel by lines (positive scrolls down) for the next frame's OnGUI (GUI.EndScrollView).</summary>
        public static void Wheel(float x, float yFromTop, float lines)
        {
            SetMousePosition(x, Screen.height - yFromTop);
            PendingWheel = lines;
        }

        /// <summary>Stand-in: the wheel lines not yet taken by a scroll view.</summary>
        public static float PendingWheel { get; private set; }

        /// <summary>Stand-in: the click not yet taken by a GUI.Button, in pixels from the top-left corner.</summary>
        public static Vector2? PendingClick { get; private set; }

        public static void ConsumeClick()
        {
            PendingClick = null;
        }

        internal static void ConsumeWheel()
        {
            PendingWheel = 0f;
        }

        /// <summary>End of a frame: an untaken click or wheel turn is dropped; the key state is remembered for GetKeyDown/GetKeyUp.</summary>
        internal static void EndFrame()
        {
            PendingClick = null;
            PendingWheel = 0f;
            keysDownLastFrame.Clear();
            keysDownLastFrame.UnionWith(keysDown);
        }

        internal static void Reset()
        {
            keysDown.Clear();
            keysDownLastFrame.Clear();
            mouse = Vector3.zero;
            PendingClick = null;
            PendingWheel = 0f;
        }
    }
}
