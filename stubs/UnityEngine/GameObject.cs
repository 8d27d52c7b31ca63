// Stand-in for Unity engine: only the members this game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene object: components, active state, tag, layer; lookups by name and tag.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mIsAsset;
        private string mTag = "Untagged";
        private int mLayer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            mIsAsset = isAsset;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Engine.RegisterObject(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return mTransform; } }

        public string tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        public int layer
        {
            get { return mLayer; }
            set { mLayer = value; }
        }

        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!mActiveSelf || mDestroyed) return false;
                Transform parent = mTransform.mParent;
                return parent == null || parent.mGameObject.activeInHierarchy;
            }
        }

        /// <summary>In the scene (not a prefab asset and not destroyed).</summary>
        internal bool InScene
        {
            get
            {
                if (mDestroyed) return false;
                Transform t = mTransform;
                while (t.mParent != null) t = t.mParent;
                return !t.mGameObject.mIsAsset;
            }
        }

        internal bool IsLive { get { return InScene && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            Engine.RefreshTree(this);
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType, true);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (!c.mDestroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in mComponents)
            {
                if (!c.mDestroyed && c is T) result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.mComponents)
            {
                if (!c.mDestroyed && c is T) result.Add((T)(object)c);
            }
            foreach (Transform child in go.mTransform.mChildren.ToArray())
            {
                CollectInChildren(child.mGameObject, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            Transform t = mTransform;
            while (t != null)
            {
                if (t.mGameObject.activeInHierarchy)
                {
                    T found = t.mGameObject.GetComponent<T>();
                    if (found != null) return found;
                }
                t = t.mParent;
            }
            return default(T);
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, false, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, true, value);
        }

        #endregion

        #region Find

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            bool fromRoot = name.StartsWith("/");
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.name != parts[parts.Length - 1]) continue;
                Transform t = go.mTransform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.mParent;
                    if (t == null || t.mGameObject.name != parts[i]) { match = false; break; }
                }
                if (match && fromRoot && t.mParent != null) match = false;
                if (match) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.mTag == tag) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.mTag == tag) result.Add(go);
            }
            return result.ToArray();
        }

        #endregion
    }
}
