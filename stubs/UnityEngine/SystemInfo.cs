// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    /// <summary>The device: fixed values a host may set.</summary>
    public sealed class SystemInfo
    {
        public static string operatingSystem { get; set; }

        static SystemInfo() { ResetHost(); }

        internal static void ResetHost() { operatingSystem = "Android OS 9 / API-28"; }
    }
}
