// Stand-in for UnityEngine.Random (Unity engine): deterministic, one System.Random with a fixed seed,
// so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        public const int Seed = 12345;

        private static System.Random s_Random = new System.Random(Seed);

        /// <summary>Back to the fixed seed (a new game).</summary>
        internal static void ResetState()
        {
            s_Random = new System.Random(Seed);
        }

        /// <summary>A float from 0 to 1, both ends included.</summary>
        public static float value
        {
            get { return s_Random.Next(0, 16777217) / 16777216f; }
        }

        /// <summary>A float from min to max, both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int from min (included) to max (excluded); min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (max > min)
            {
                return min + s_Random.Next(max - min);
            }
            if (max == min)
            {
                return min;
            }
            // Reversed bounds: from max (excluded) to min (included).
            return min - s_Random.Next(min - max);
        }

        /// <summary>A point inside the sphere of radius 1, uniformly.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
