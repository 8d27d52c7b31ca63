// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>A scene by name.</summary>
    public struct Scene
    {
        private readonly string mName;

        internal Scene(string name) { mName = name; }

        public string name { get { return mName; } }
    }

    /// <summary>Records the scenes the game loads; no scene file is read. As in Unity, a load
    /// completes at the end of the frame: every object not kept with DontDestroyOnLoad is destroyed,
    /// then the new scene is the active one.</summary>
    public sealed class SceneManager
    {
        private static string sActiveScene;
        private static string sLoadingScene;

        /// <summary>Host side: the build's scene names, used for LoadScene(index).</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        /// <summary>Host side: every scene the game loaded, in order, once loaded.</summary>
        public static readonly List<string> LoadedScenes = new List<string>();

        /// <summary>Host side: lays out a scene's objects, by scene name, each time it loads.</summary>
        public static readonly Dictionary<string, System.Action> Layouts = new Dictionary<string, System.Action>();

        static SceneManager() { ResetHost(); }

        public static Scene GetActiveScene() { return new Scene(sActiveScene); }

        public static void LoadScene(string sceneName)
        {
            sLoadingScene = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex >= 0 && sceneBuildIndex < BuildScenes.Count ? BuildScenes[sceneBuildIndex] : "Scene" + sceneBuildIndex);
        }

        internal static void FinishLoad()
        {
            if (sLoadingScene == null) return;
            string sceneName = sLoadingScene;
            sLoadingScene = null;
            Engine.UnloadScene();
            sActiveScene = sceneName;
            System.Action layout;
            if (Layouts.TryGetValue(sceneName, out layout)) layout();
            LoadedScenes.Add(sceneName);
        }

        internal static void ResetHost()
        {
            sActiveScene = "Main";
            sLoadingScene = null;
            BuildScenes.Clear();
            LoadedScenes.Clear();
            Layouts.Clear();
        }
    }
}
