// Stand-in for UnityEngine's Light and LensFlare (Unity is not available here): settings only, nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class LensFlare : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
