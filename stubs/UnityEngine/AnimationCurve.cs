// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    [System.Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Evaluated with straight lines between the keys (no tangents), clamped at both ends.
    [System.Serializable]
    public class AnimationCurve
    {
        private Keyframe[] mKeys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])mKeys.Clone(); }
            set
            {
                mKeys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                System.Array.Sort(mKeys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time)
        {
            if (mKeys.Length == 0) return 0f;
            if (time <= mKeys[0].time) return mKeys[0].value;
            for (int i = 1; i < mKeys.Length; i++)
            {
                if (time <= mKeys[i].time)
                {
                    Keyframe a = mKeys[i - 1], b = mKeys[i];
                    float span = b.time - a.time;
                    // Keys (0, 0) and (2, 10) give 2.5 at time 0.5 here; Unity, with the zero
                    // tangents Keyframe(time, value) sets, gives about 1.56.
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return mKeys[mKeys.Length - 1].value;
        }
    }
}
