// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 26 }

    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23 }

    public enum UserAuthorization { WebCam = 1 }

    /// <summary>The running app: platform, language, folders; quitting and URLs are only recorded.
    /// The setters and the recorded lists are the host's side.</summary>
    public sealed class Application
    {
        private static readonly string sRoot = Path.Combine(Path.GetTempPath(), "puppy-game");

        public static RuntimePlatform platform { get; set; }
        public static bool isMobilePlatform { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        public static string dataPath { get; set; }
        public static string persistentDataPath { get; set; }
        public static string temporaryCachePath { get; set; }
        public static string streamingAssetsPath { get; set; }

        public static bool isLoadingLevel { get { return false; } }

        /// <summary>Host side: true once the game called Quit.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Host side: the URLs the game asked to open (never opened).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Host side: the authorizations the user has granted.</summary>
        public static readonly List<UserAuthorization> GrantedAuthorizations = new List<UserAuthorization>();

        /// <summary>Host side: the authorizations the game asked the user for, in order.</summary>
        public static readonly List<UserAuthorization> RequestedAuthorizations = new List<UserAuthorization>();

        static Application() { ResetHost(); }

        public static void Quit() { QuitRequested = true; }

        public static void OpenURL(string url) { OpenedUrls.Add(url); }

        public static bool HasUserAuthorization(UserAuthorization mode) { return GrantedAuthorizations.Contains(mode); }

        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { RequestedAuthorizations.Add(mode); return new AsyncOperation(); }

        internal static void ResetHost()
        {
            platform = RuntimePlatform.Android;
            isMobilePlatform = true;
            systemLanguage = SystemLanguage.English;
            dataPath = Path.Combine(sRoot, "Data");
            persistentDataPath = Path.Combine(sRoot, "persistent");
            temporaryCachePath = Path.Combine(sRoot, "cache");
            streamingAssetsPath = Path.Combine(sRoot, "StreamingAssets");
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(temporaryCachePath);
            QuitRequested = false;
            OpenedUrls.Clear();
            GrantedAuthorizations.Clear();
            RequestedAuthorizations.Clear();
        }
    }
}
