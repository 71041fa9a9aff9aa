// Stand-in for UnityEngine's TrailRenderer (Unity is not available here): settings only, nothing is drawn.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float time { get; set; } = 5f;
    }
}
