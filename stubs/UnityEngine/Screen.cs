// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, LandscapeRight = 4 }

    /// <summary>The screen: fixed values a host may set.</summary>
    public sealed class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static float dpi { get; set; }
        public static ScreenOrientation orientation { get; set; }

        static Screen() { ResetHost(); }

        internal static void ResetHost()
        {
            width = 1280;
            height = 720;
            dpi = 320f;
            orientation = ScreenOrientation.LandscapeRight;
        }
    }
}
