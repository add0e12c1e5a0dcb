// Part of the stand-in of the Unity engine (a host that is not rebuilt).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        // Float range: min and max inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)_random.NextDouble() * (max - min);
        }

        // Int range: max exclusive.
        public static int Range(int min, int max)
        {
            return _random.Next(min, max);
        }
    }
}
