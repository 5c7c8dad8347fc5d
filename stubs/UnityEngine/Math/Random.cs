// Stand-in for the Unity engine's random numbers (UnityEngine.Random), on System.Random.
// InitState(seed) makes runs repeatable.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // A float in [0, 1] (both ends inclusive).
        public static float value => (float)(s_Random.Next() / (double)(int.MaxValue - 1));

        // A float in [min, max] (both ends inclusive).
        public static float Range(float min, float max)
        {
            return min + (max - min) * Mathf.Clamp01(value);
        }

        // An int in [min, max) (max excluded); min when they are equal; (max, min] when min > max.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return s_Random.Next(min, max);
            return max + 1 + s_Random.Next(0, min - max);
        }
    }
}
