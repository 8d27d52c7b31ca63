// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    /// <summary>Game time, advanced one fixed step a frame by Frame.Step.</summary>
    public sealed class Time
    {
        internal static double sTime;
        internal static int sFrameCount;
        private static float sTimeScale = 1f;

        public static float deltaTime { get { return Frame.DeltaTime * sTimeScale; } }

        public static float smoothDeltaTime { get { return deltaTime; } }

        public static float unscaledDeltaTime { get { return Frame.DeltaTime; } }

        public static float time { get { return (float)sTime; } }

        public static int frameCount { get { return sFrameCount; } }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            sTime = 0d;
            sFrameCount = 0;
            sTimeScale = 1f;
        }
    }
}
