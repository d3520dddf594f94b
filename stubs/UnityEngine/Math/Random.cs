// Stand-in for UnityEngine's Random: static helpers over one seedable System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static int s;

        public static int seed { get => s; set { s = value; rng = new System.Random(value); } }
        /// <summary>
        /// Never reaches 1 here, unlike Unity, whose value includes 1.0.
        /// </summary>
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }
}
