// Stand-in for Unity's UnityEngine.Random (the engine is not available here): a fixed seed, so a run is repeatable.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        // Integers: min inclusive, max exclusive (never max unless min == max).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : max + 1 + rng.Next(0, min - max);
        }

        // Floats: both ends inclusive.
        public static float Range(float min, float max)
        {
            float u = rng.Next(0, 0x1000001) / (float)0x1000000;
            return min + (max - min) * u;
        }
    }
}
