// Stand-in for the Unity engine: seeded random numbers (Host.Seed reseeds).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random(0);

        internal static void Seed(int seed)
        {
            rng = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return rng.Next(0, 16777217) / 16777216f; }
        }

        // min and max are both included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // max is excluded; an empty range gives min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return rng.Next(min, max);
        }
    }
}
