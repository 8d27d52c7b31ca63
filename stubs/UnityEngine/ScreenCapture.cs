// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Screenshots are recorded, not taken.</summary>
    public sealed class ScreenCapture
    {
        /// <summary>Host side: the file names the game asked to capture to.</summary>
        public static readonly List<string> Screenshots = new List<string>();

        public static void CaptureScreenshot(string filename) { Screenshots.Add(filename); }

        internal static void ResetHost() { Screenshots.Clear(); }
    }
}
