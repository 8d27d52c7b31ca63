// Stand-in for Unity engine: only the members this game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the values a coroutine yields to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    /// <summary>A running coroutine; yielding it waits for it to end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { Frame, Seconds, EndOfFrame, Coroutine, Custom }

        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal string mName;
        internal bool mDone;
        internal WaitKind mWait;
        internal double mResumeTime;
        internal int mResumeFrame;
        internal Coroutine mWaitFor;
        internal object mWaitObj;
        internal Coroutine mNestedParent;
        internal readonly List<Coroutine> mWaiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    /// <summary>Waits the given seconds of game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    /// <summary>Waits until the end of the current frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A background operation; the stand-in's are done at once.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }

        public bool isDone { get { return true; } }
    }
}
