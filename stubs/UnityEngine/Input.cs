// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

    public enum DeviceOrientation { Unknown = 0, LandscapeRight = 4 }

    public enum KeyCode { Escape = 27, B = 98, Q = 113, R = 114, V = 118, W = 119, RightArrow = 275, LeftArrow = 276 }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Player input as plain values the host sets. A button or key set down (or up) counts
    /// during the next Frame.Step and is cleared at its end; touches stay until the host changes them.</summary>
    public sealed class Input
    {
        private static readonly HashSet<int> sMouseDown = new HashSet<int>();
        private static readonly HashSet<int> sMouseUp = new HashSet<int>();
        private static readonly HashSet<KeyCode> sKeyDown = new HashSet<KeyCode>();
        private static readonly List<Touch> sTouches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }

        public static DeviceOrientation deviceOrientation { get; set; }

        public static bool GetMouseButtonDown(int button) { return sMouseDown.Contains(button); }

        public static bool GetMouseButtonUp(int button) { return sMouseUp.Contains(button); }

        public static bool GetKeyDown(KeyCode key) { return sKeyDown.Contains(key); }

        public static int touchCount { get { return sTouches.Count; } }

        public static Touch GetTouch(int index) { return sTouches[index]; }

        /// <summary>Host side: the mouse button goes down during the next frame.</summary>
        public static void SetMouseButtonDown(int button) { sMouseDown.Add(button); }

        /// <summary>Host side: the mouse button goes up during the next frame.</summary>
        public static void SetMouseButtonUp(int button) { sMouseUp.Add(button); }

        /// <summary>Host side: the key goes down during the next frame.</summary>
        public static void SetKeyDown(KeyCode key) { sKeyDown.Add(key); }

        /// <summary>Host side: the fingers now on the screen (none clears them).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            sTouches.Clear();
            sTouches.AddRange(touches);
        }

        internal static void EndFrame()
        {
            sMouseDown.Clear();
            sMouseUp.Clear();
            sKeyDown.Clear();
        }

        internal static void ResetHost()
        {
            EndFrame();
            sTouches.Clear();
            mousePosition = Vector3.zero;
            deviceOrientation = DeviceOrientation.LandscapeRight;
        }
    }
}
