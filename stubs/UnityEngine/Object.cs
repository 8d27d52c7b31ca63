// Stand-in for Unity engine: only the members this game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of every engine object: name, id, destruction, cloning, lookup.</summary>
    public class Object
    {
        private static int sNextId;
        internal int mInstanceId;
        private string mName;
        internal bool mDestroyed;
        internal bool mDontDestroyOnLoad;

        public Object()
        {
            mInstanceId = ++sNextId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return mName; }
        internal virtual void SetName(string value) { mName = value; }

        public int GetInstanceID() { return mInstanceId; }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.mInstanceId = ++sNextId;
            copy.mDestroyed = false;
            copy.mDontDestroyOnLoad = false;
            return copy;
        }

        public override string ToString()
        {
            return (mDestroyed ? "null" : name) + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other == null) return mDestroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return mInstanceId; }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        #region Destroy

        public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (!ReferenceEquals(target, null)) target.mDontDestroyOnLoad = true;
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, true, position, rotation);
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Engine.FindObjects(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = Engine.FindObjects(typeof(T), false);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++) result[i] = (T)found[i];
            return result;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.FindObjects(type, false).ToArray();
        }

        #endregion
    }
}
