// Stand-in for UnityEngine's GUISkin, GUIStyle and GUIStyleState (Unity is not available here): settings only.
namespace UnityEngine
{
    public class GUISkin : Object
    {
        private GUIStyle buttonStyle = new GUIStyle();
        private GUIStyle labelStyle = new GUIStyle();

        public GUIStyle button
        {
            get { return buttonStyle; }
        }

        public GUIStyle label
        {
            get { return labelStyle; }
        }
    }

    public class GUIStyle
    {
        private GUIStyleState normalState = new GUIStyleState();

        public GUIStyle()
        {
        }

        /// <summary>
        /// Copies only fontSize and the normal state, while Unity's copy constructor copies every
        /// setting of the style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            normalState = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
        }

        public int fontSize { get; set; }

        public GUIStyleState normal
        {
            get { return normalState; }
        }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }
}
