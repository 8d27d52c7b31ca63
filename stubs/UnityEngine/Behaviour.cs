// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && !mDestroyed && mGameObject != null && mGameObject.activeInHierarchy; }
        }

        internal override bool IsEnabledFlag { get { return mEnabled; } }
    }
}
