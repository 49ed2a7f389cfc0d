// Stand-in for the Unity engine: Random (one seeded generator; Range(int) excludes max, Range(float) includes it).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static int seed { set { s_Rng = new System.Random(value); } }

        public static int Range(int min, int max)
        {
            if (min >= max) return min;
            return s_Rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // In [0, 1], both ends included.
        public static float value { get { return (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000); } }
    }
}
