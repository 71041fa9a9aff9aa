// Stand-in for UnityEngine's LineRenderer (Unity is not available here): keeps colours, widths and points, draws nothing.
namespace UnityEngine
{
    /// <summary>
    /// Unity 4 can only set these; the stand-in also reads them back through startColor,
    /// endColor, startWidth, endWidth, vertexCount and GetPosition.
    /// </summary>
    public class LineRenderer : Renderer
    {
        private Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int vertexCount
        {
            get { return positions.Length; }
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

        public void SetVertexCount(int count)
        {
            Vector3[] resized = new Vector3[Mathf.Max(0, count)];
            System.Array.Copy(positions, resized, Mathf.Min(positions.Length, resized.Length));
            positions = resized;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }
}
