// Stand-in for UnityEngine.Random (engine): seedable random numbers; int Range excludes max, float Range includes both ends.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
        public static int Range(int min, int max) => min < max ? rng.Next(min, max) : max < min ? max + 1 + rng.Next(0, min - max) : min;
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
