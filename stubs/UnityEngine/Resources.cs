// Stand-in for Unity engine: only the members this game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Assets by path: what the host registered; art nobody registered is a blank placeholder
    /// of the asked type; a game prefab or script nobody registered is null, as a missing asset is.</summary>
    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> sPlaceholders = new Dictionary<string, Object>();

        /// <summary>Host side: makes an asset loadable at that path.</summary>
        public static void Register(string path, Object asset) { sAssets[path] = asset; }

        /// <summary>Host side: every path the game asked for, in order.</summary>
        public static readonly List<string> AskedPaths = new List<string>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            AskedPaths.Add(path);
            Object asset;
            if (sAssets.TryGetValue(path, out asset) && asset)
            {
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                GameObject go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }
            return Placeholder(path, systemTypeInstance);
        }

        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>A blank asset of a stand-in (engine or add-on) type; none for game types or GameObjects.</summary>
        private static Object Placeholder(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || type.Assembly != typeof(Resources).Assembly) return null;
            if (type.IsAbstract) type = ConcreteType(type);
            if (type == null) return null;
            string key = type.FullName + ":" + path;
            Object existing;
            if (sPlaceholders.TryGetValue(key, out existing) && existing) return existing;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object placeholder;
            try
            {
                if (typeof(Component).IsAssignableFrom(type))
                {
                    GameObject holder = Frame.NewPrefab(name);
                    placeholder = holder.AddComponent(type);
                }
                else
                {
                    placeholder = (Object)Activator.CreateInstance(type, true);
                    placeholder.name = name;
                }
            }
            catch (MissingMethodException)
            {
                Debug.LogWarning("Resources.Load: no placeholder can be made for " + type.Name + " '" + path + "'.");
                return null;
            }
            sPlaceholders[key] = placeholder;
            return placeholder;
        }

        private static Type ConcreteType(Type abstractType)
        {
            Type best = null;
            foreach (Type t in abstractType.Assembly.GetTypes())
            {
                if (t.IsAbstract || !abstractType.IsAssignableFrom(t)) continue;
                if (best == null || t.Name.Length < best.Name.Length) best = t;
            }
            return best;
        }

        internal static void ResetHost()
        {
            sAssets.Clear();
            AskedPaths.Clear();
            sPlaceholders.Clear();
        }
    }
}
