// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
    }

    // Only runtime listeners (added from code) exist here.
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> mListeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { mListeners.Add(call); }

        public void RemoveAllListeners() { mListeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in mListeners.ToArray()) call();
        }
    }
}
