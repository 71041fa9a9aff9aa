// Stand-in for UnityEngine's Random (Unity is not available here).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int currentSeed = Environment.TickCount;
        private static System.Random rng = new System.Random(currentSeed);

        /// <summary>A number in 0..1.</summary>
        public static float value { get { return (float)rng.NextDouble(); } }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>min inclusive, max exclusive; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? rng.Next(min, max) : max + 1 + rng.Next(min - max);
        }
    }
}
