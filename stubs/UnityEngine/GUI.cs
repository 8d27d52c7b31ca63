// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    /// <summary>Immediate-mode GUI: nothing is drawn.</summary>
    public sealed class GUI
    {
        public static Color color { get; set; }

        static GUI() { ResetHost(); }

        public static void DrawTexture(Rect position, Texture image) { }

        internal static void ResetHost() { color = Color.white; }
    }
}
