// Stand-in for Unity engine: only the members this game calls.
using System;

namespace UnityEngine
{
    /// <summary>The game's log, written to the console.</summary>
    public sealed class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }

        public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + message); }

        public static void LogError(object message) { Console.Out.WriteLine("[Error] " + message); }

        public static void LogException(Exception exception) { Console.Out.WriteLine("[Exception] " + exception); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
