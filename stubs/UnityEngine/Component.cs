// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    /// <summary>A part of a GameObject; forwards lookups to its object.</summary>
    public class Component : Object
    {
        internal GameObject mGameObject;

        // Life-cycle state kept by the frame driver.
        internal bool mAwoken;
        internal bool mOn;
        internal bool mStarted;

        public GameObject gameObject { get { return mGameObject; } }

        public Transform transform { get { return mGameObject != null ? mGameObject.mTransform : null; } }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        internal override string GetName() { return mGameObject != null ? mGameObject.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (mGameObject != null) mGameObject.name = value;
            else base.SetName(value);
        }

        /// <summary>The enabled flag; components that are not Behaviours are always on.</summary>
        internal virtual bool IsEnabledFlag { get { return true; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
    }
}
