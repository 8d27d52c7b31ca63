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

    /// <summary>Records the scenes the game loads; no scene file is read and objects are kept.</summary>
    public sealed class SceneManager
    {
        private static string sActiveScene;

        /// <summary>Host side: the build's scene names, used for LoadScene(index).</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        /// <summary>Host side: every scene the game loaded, in order.</summary>
        public static readonly List<string> LoadedScenes = new List<string>();

        static SceneManager() { ResetHost(); }

        public static Scene GetActiveScene() { return new Scene(sActiveScene); }

        public static void LoadScene(string sceneName)
        {
            sActiveScene = sceneName;
            LoadedScenes.Add(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex >= 0 && sceneBuildIndex < BuildScenes.Count ? BuildScenes[sceneBuildIndex] : "Scene" + sceneBuildIndex);
        }

        internal static void ResetHost()
        {
            sActiveScene = "Main";
            BuildScenes.Clear();
            LoadedScenes.Clear();
        }
    }
}
