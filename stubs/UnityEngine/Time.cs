// Stand-in for UnityEngine's Time (Unity is not available here): a fixed 0.02 s frame; time and frameCount advance once per EngineLoop.Step().
namespace UnityEngine
{
    public static class Time
    {
        const float FixedDeltaTime = 0.02f;

        public static float deltaTime
        {
            get { return FixedDeltaTime; }
        }

        /// <summary>Seconds since the start: frameCount * deltaTime (0 before the first frame).</summary>
        public static float time
        {
            get { return (float)(frameCount * (double)FixedDeltaTime); }
        }

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
        }

        internal static void Reset()
        {
            frameCount = 0;
        }
    }
}
