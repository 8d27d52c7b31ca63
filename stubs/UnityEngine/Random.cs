// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        // Max is exclusive; an empty range gives min.
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return sRandom.Next(min, max);
        }

        // Both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)(Unit() * (max - min));
        }

        // 0..1, both ends inclusive.
        public static float value { get { return (float)Unit(); } }

        // A new world draws the same numbers each time, so a run can be repeated.
        internal static void ResetHost() { sRandom = new System.Random(0); }

        private static double Unit() { return sRandom.Next(0, int.MaxValue) / (double)(int.MaxValue - 1); }
    }
}
