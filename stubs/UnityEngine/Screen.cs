// Stand-in for UnityEngine's Screen (Unity is not available here): an 800 x 600 screen unless the start sets another size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 800;

        public static int height { get; private set; } = 600;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            width = 800;
            height = 600;
        }
    }
}
