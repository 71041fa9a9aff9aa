// Stand-in for UnityEngine's LineRenderer (Unity is not available here): keeps colours and widths, draws nothing.
namespace UnityEngine
{
    /// <summary>
    /// Unity 4 can only set these; the stand-in also reads them back through startColor,
    /// endColor, startWidth and endWidth.
    /// </summary>
    public class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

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
