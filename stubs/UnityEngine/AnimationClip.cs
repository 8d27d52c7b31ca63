// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class Motion : Object
    {
        protected internal Motion() { }
    }

    // Host side as in Unity: a method called on the playing object when clip time passes `time`.
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter = "";
    }

    // Nothing is sampled: a clip is its name, length, wrap mode and events.
    public class AnimationClip : Motion
    {
        private System.Collections.Generic.List<AnimationEvent> mEvents = new System.Collections.Generic.List<AnimationEvent>();

        // A blank clip lasts one second.
        public AnimationClip() { length = 1f; }

        public AnimationEvent[] events { get { return mEvents.ToArray(); } }

        public void AddEvent(AnimationEvent evt) { mEvents.Add(evt); }

        // Host side: the setter gives the clip its length in seconds.
        public float length { get; set; }

        public WrapMode wrapMode { get; set; }
    }

    public abstract class TrackedReference
    {
    }
}
