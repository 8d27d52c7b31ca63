// Stand-in for Unity engine: only the members this game calls.
using System.Collections;

namespace UnityEngine
{
    /// <summary>A game script: life-cycle messages, coroutines and Invoke.</summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutineByName(this, methodName, false, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Engine.StartCoroutineByName(this, methodName, true, value);
        }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, null, routine, null); }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, null, null, methodName); }

        public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }
}
