// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>A key-value store kept in memory; Save writes it to PlayerPrefs.txt in persistentDataPath,
    /// which the first use in a process reads back.</summary>
    public sealed class PlayerPrefs
    {
        private static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();
        private static bool sLoaded;

        /// <summary>Host side: the file Save writes and a new process reads.</summary>
        public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v = Get(key);
            return v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            object v = Get(key);
            return v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            object v = Get(key);
            return v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Load();
            return sValues.ContainsKey(key);
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static void Save()
        {
            Load();
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in sValues)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float
                    ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                    : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        private static object Get(string key)
        {
            Load();
            object v;
            return sValues.TryGetValue(key, out v) ? v : null;
        }

        private static void Set(string key, object value)
        {
            Load();
            sValues[key] = value;
        }

        private static void Load()
        {
            if (sLoaded) return;
            sLoaded = true;
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                if (parts[0] == "i") sValues[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") sValues[key] = float.Parse(text, CultureInfo.InvariantCulture);
                else sValues[key] = text;
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Host side: the app runs again: what was only in memory is gone, and the next use
        /// reads back the file Save wrote.</summary>
        public static void Relaunch()
        {
            // Values never passed to Save are dropped here, whereas Unity also writes PlayerPrefs
            // to disk on its own when the application quits normally.
            sValues.Clear();
            sLoaded = false;
        }

        internal static void ResetHost()
        {
            sValues.Clear();
            sLoaded = true;
        }
    }
}
