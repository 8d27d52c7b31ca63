// Stand-in for Unity engine: only the members this game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Host side: runs frames of the stand-in engine and resets it between runs.</summary>
    public static class Frame
    {
        /// <summary>Game seconds a frame lasts (times Time.timeScale).</summary>
        public const float DeltaTime = 1f / 30f;

        /// <summary>Exceptions thrown by game callbacks and coroutines (logged and kept, as the engine goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Runs frames: Start, FixedUpdate, Update, coroutines, Invokes, LateUpdate, OnGUI,
        /// end-of-frame coroutines, then the destroys requested.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.RunFrame();
        }

        /// <summary>Ends the world: every object gone without callbacks, host values back to defaults.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Exceptions.Clear();
            Time.Reset();
            PlayerPrefs.ResetHost();
            Resources.ResetHost();
            Application.ResetHost();
            Input.ResetHost();
            Screen.ResetHost();
            SystemInfo.ResetHost();
            UnityEngine.SceneManagement.SceneManager.ResetHost();
            Handheld.ResetHost();
            ScreenCapture.ResetHost();
            GUI.ResetHost();
            Random.ResetHost();
        }

        /// <summary>The device sends the app to the background (true) or back (false): every live
        /// object gets OnApplicationPause, as Unity sends it.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in Engine.LiveObjects()) Engine.SendMessage(go, "OnApplicationPause", true, paused);
        }

        /// <summary>A prefab asset: lives outside the scene, gets no messages until instantiated.</summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true);
        }
    }
}
