// Stand-in for UnityEngine's GUI, GUIUtility and ScaleMode (Unity is not available here): records what OnGUI drew, answers clicks.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit
    }

    /// <summary>
    /// Nothing is drawn: each Label, Button and DrawTexture of this frame is added to Drawn
    /// with its absolute screen rect (top-left origin, after group and scroll offsets, then placed
    /// by GUI.matrix: the bounding rect of its turned corners). Button is true when the pending
    /// click of Input lies in that rect and in every enclosing group and scroll view, and then
    /// takes the click. A scroll view that handles the wheel takes Input's pending wheel lines
    /// when the mouse is over it, and scrolls by them from the next frame's BeginScrollView.
    /// </summary>
    public static class GUI
    {
        public class DrawnItem
        {
            public string Kind { get; set; }
            public Rect Rect { get; set; }
            public string Text { get; set; }
            public string TextureName { get; set; }
        }

        private struct Clip
        {
            public Vector2 Origin;
            public Rect Area;
            public Rect View;
        }

        /// <summary>Pixels a scroll view moves for one line of the mouse wheel.</summary>
        private const float WheelLinePixels = 20f;

        private static readonly Stack<Clip> clips = new Stack<Clip>();
        private static readonly GUISkin defaultSkin = new GUISkin();
        private static GUISkin currentSkin;
        // The scroll view (its screen rect) that took the wheel, and the pixels it has yet to scroll.
        private static Rect wheelView;
        private static float wheelPixels;

        public static List<DrawnItem> Drawn { get; } = new List<DrawnItem>();

        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static bool enabled { get; set; } = true;

        public static GUISkin skin
        {
            get { return currentSkin ?? defaultSkin; }
            set { currentSkin = value; }
        }

        /// <summary>Called by the frame loop before the OnGUI calls: clears the record and the GUI state.</summary>
        internal static void BeginFrame()
        {
            Drawn.Clear();
            clips.Clear();
            matrix = Matrix4x4.identity;
            color = Color.white;
            enabled = true;
        }

        /// <summary>Where the current group's (0, 0) lies on the screen.</summary>
        internal static Vector2 Origin
        {
            get { return clips.Count > 0 ? clips.Peek().Origin : Vector2.zero; }
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record("Label", position, text, null);
        }

        public static bool Button(Rect position, string text)
        {
            return Button(position, text, skin.button);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect screenRect = Record("Button", position, text, null);
            Vector2? click = Input.PendingClick;
            if (!enabled || !click.HasValue || !Inside(screenRect, click.Value))
            {
                return false;
            }
            if (clips.Count > 0 && !Inside(clips.Peek().Area, click.Value))
            {
                return false;
            }
            Input.ConsumeClick();
            return true;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            DrawTexture(position, image, ScaleMode.StretchToFill);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            if (image == null)
            {
                Debug.LogWarning("null texture passed to GUI.DrawTexture");
                return;
            }
            Record("Texture", position, null, image.name);
        }

        public static void BeginGroup(Rect position)
        {
            Rect screenRect = ToScreen(position);
            Push(new Vector2(screenRect.x, screenRect.y), screenRect);
        }

        public static void EndGroup()
        {
            Pop();
        }

        /// <summary>Content drawn at viewRect's corner shows at the view's corner, moved by the scroll position (clamped to the content).</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect,
            bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            Rect screenRect = ToScreen(position);
            if (wheelPixels != 0f && wheelView.Equals(screenRect))
            {
                scrollPosition.y += wheelPixels;
                wheelPixels = 0f;
            }
            Vector2 scroll = new Vector2(
                Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width)),
                Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height)));
            Push(new Vector2(screenRect.x - viewRect.x - scroll.x, screenRect.y - viewRect.y - scroll.y), screenRect);
            return scroll;
        }

        public static void EndScrollView(bool handleScrollWheel)
        {
            Vector3 mouse = Input.mousePosition;
            if (handleScrollWheel && Input.PendingWheel != 0f && clips.Count > 0
                && Inside(clips.Peek().Area, new Vector2(mouse.x, Screen.height - mouse.y)))
            {
                wheelView = clips.Peek().View;
                wheelPixels = Input.PendingWheel * WheelLinePixels;
                Input.ConsumeWheel();
            }
            Pop();
        }

        private static Rect Record(string kind, Rect position, string text, string textureName)
        {
            Rect screenRect = ByMatrix(ToScreen(position));
            Drawn.Add(new DrawnItem { Kind = kind, Rect = screenRect, Text = text, TextureName = textureName });
            return screenRect;
        }

        private static Rect ToScreen(Rect position)
        {
            Vector2 origin = Origin;
            return new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);
        }

        /// <summary>The bounding rect of the rect's corners placed by GUI.matrix.</summary>
        private static Rect ByMatrix(Rect r)
        {
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            for (int corner = 0; corner < 4; corner++)
            {
                Vector3 p = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width * (corner % 2), r.y + r.height * (corner / 2), 0f));
                xMin = Mathf.Min(xMin, p.x);
                yMin = Mathf.Min(yMin, p.y);
                xMax = Mathf.Max(xMax, p.x);
                yMax = Mathf.Max(yMax, p.y);
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        /// <summary>Opens a group or view; clicks are taken only inside it and every enclosing one.</summary>
        private static void Push(Vector2 origin, Rect screenRect)
        {
            Rect area = screenRect;
            if (clips.Count > 0)
            {
                Rect outer = clips.Peek().Area;
                float xMin = Mathf.Max(outer.x, area.x);
                float yMin = Mathf.Max(outer.y, area.y);
                float xMax = Mathf.Min(outer.x + outer.width, area.x + area.width);
                float yMax = Mathf.Min(outer.y + outer.height, area.y + area.height);
                area = new Rect(xMin, yMin, Mathf.Max(0f, xMax - xMin), Mathf.Max(0f, yMax - yMin));
            }
            clips.Push(new Clip { Origin = origin, Area = area, View = screenRect });
        }

        private static void Pop()
        {
            if (clips.Count > 0)
            {
                clips.Pop();
            }
        }

        private static bool Inside(Rect r, Vector2 point)
        {
            return point.x >= r.x && point.x < r.x + r.width && point.y >= r.y && point.y < r.y + r.height;
        }
    }

    public static class GUIUtility
    {
        /// <summary>Turns GUI.matrix by angle degrees (clockwise on screen) about the pivot, given in the current group's coordinates.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector2 origin = GUI.Origin;
            Vector3 pivot = new Vector3(pivotPoint.x + origin.x, pivotPoint.y + origin.y, 0f);
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
