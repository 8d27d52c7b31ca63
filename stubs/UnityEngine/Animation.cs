// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    // One clip's playback, kept on the game clock (Time.time): a played clip counts as playing
    // for length / speed seconds, a looping one until stopped.
    public class AnimationState : TrackedReference
    {
        private float mSpeed = 1f;
        private bool mPlaying;
        private float mAnchor;          // Time.time at which mTimeAtAnchor held
        private float mTimeAtAnchor;    // clip time at mAnchor
        private float mStopAt = float.PositiveInfinity;
        private float mEventsDoneTo;    // clip time up to which events have been sent

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }

        public float speed
        {
            get { return mSpeed; }
            set
            {
                float t = time;
                mSpeed = value;
                SetTime(t);
            }
        }

        // A clip that played to its end (not looping) is back at 0, as Unity leaves it.
        public float time
        {
            get
            {
                if (!mPlaying) return mTimeAtAnchor;
                float now = System.Math.Min(Time.time, mStopAt);
                float t = mTimeAtAnchor + System.Math.Max(0f, now - mAnchor) * mSpeed;
                if (IsLooping || wrapMode == WrapMode.ClampForever) return t;
                return (t >= length || t < 0f) ? 0f : t;
            }
            set { SetTime(value); }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { SetTime(value * length); }
        }

        private bool IsLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

        internal bool IsPlaying
        {
            get
            {
                if (!mPlaying) return false;
                float now = Time.time;
                if (now < mAnchor || now >= mStopAt) return false;
                if (IsLooping || wrapMode == WrapMode.ClampForever || mSpeed == 0f) return true;
                float t = mTimeAtAnchor + (now - mAnchor) * mSpeed;
                return mSpeed > 0f ? t < length : t > 0f;
            }
        }

        // Game time at which this playback ends by itself; a looping clip ends its current cycle.
        internal float EndTime
        {
            get
            {
                if (wrapMode == WrapMode.ClampForever || mSpeed == 0f) return float.PositiveInfinity;
                float t = mTimeAtAnchor + System.Math.Max(0f, Time.time - mAnchor) * mSpeed;
                float remaining;
                if (IsLooping)
                {
                    remaining = length > 0f ? length - (t % length) : 0f;
                }
                else
                {
                    remaining = mSpeed > 0f ? length - t : t;
                }
                return System.Math.Max(mAnchor, Time.time) + System.Math.Max(0f, remaining) / System.Math.Abs(mSpeed);
            }
        }

        // Starts from the time set while stopped (0 after Stop or a natural end).
        internal void Start(float at)
        {
            if (mPlaying) mTimeAtAnchor = 0f;
            mPlaying = true;
            mAnchor = at;
            mEventsDoneTo = mTimeAtAnchor - 1e-4f;
            mStopAt = float.PositiveInfinity;
        }

        internal void StopAt(float at) { mStopAt = at; }

        internal void Stop()
        {
            mPlaying = false;
            mTimeAtAnchor = 0f;
            mStopAt = float.PositiveInfinity;
        }

        // Sends the clip's events whose time was passed since the last call (each loop cycle
        // sends them again).
        internal void SendEvents(GameObject target)
        {
            AnimationEvent[] events = clip.events;
            if (!mPlaying || events.Length == 0 || Time.time < mAnchor || mSpeed <= 0f) return;
            float now = System.Math.Min(Time.time, mStopAt);
            float to = mTimeAtAnchor + (now - mAnchor) * mSpeed;
            bool looping = IsLooping && length > 0f;
            if (!looping && to > length) to = length;
            float from = mEventsDoneTo;
            if (to <= from) return;
            mEventsDoneTo = to;
            int firstCycle = looping ? (int)System.Math.Floor(System.Math.Max(0f, from) / length) : 0;
            int lastCycle = looping ? (int)System.Math.Floor(to / length) : 0;
            for (int k = firstCycle; k <= lastCycle; k++)
            {
                foreach (AnimationEvent e in events)
                {
                    float at = k * length + e.time;
                    if (at > from && at <= to && !string.IsNullOrEmpty(e.functionName))
                    {
                        if (string.IsNullOrEmpty(e.stringParameter)) target.SendMessage(e.functionName);
                        else target.SendMessage(e.functionName, e.stringParameter);
                    }
                }
            }
        }

        internal AnimationState Copy()
        {
            AnimationState s = new AnimationState(clip, name);
            s.wrapMode = wrapMode;
            s.mSpeed = mSpeed;
            return s;
        }

        private void SetTime(float t)
        {
            // A playback that came to its end is stopped first.
            if (mPlaying && Time.time >= mAnchor && !IsPlaying) mPlaying = false;
            mTimeAtAnchor = t;
            mEventsDoneTo = t - 1e-4f;
            mAnchor = mPlaying ? System.Math.Max(mAnchor, Time.time) : Time.time;
        }
    }

    // Legacy animation player. Nothing is sampled; see AnimationState for the clock.
    public class Animation : Behaviour
    {
        private List<AnimationState> mStateList = new List<AnimationState>();
        private List<AnimationState> mQueuedList = new List<AnimationState>();
        private int mListsOwnerId;

        // The default clip that Play() plays.
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name]
        {
            get { return FindState(name); }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in mStates) if (s.IsPlaying) return true;
                foreach (AnimationState s in mQueued) if (s.IsPlaying) return true;
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState old = FindState(newName);
            if (old != null) mStates.Remove(old);
            mStates.Add(new AnimationState(clip, newName));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = FindState(name);
            return s != null ? s.clip : null;
        }

        public int GetClipCount() { return mStates.Count; }

        public bool IsPlaying(string name)
        {
            AnimationState s = FindState(name);
            if (s != null && s.IsPlaying) return true;
            foreach (AnimationState q in mQueued)
            {
                if (q.name == name && q.IsPlaying) return true;
            }
            return false;
        }

        public bool Play()
        {
            if (clip == null) return false;
            AnimationState s = FindState(clip.name);
            if (s == null)
            {
                AddClip(clip, clip.name);
            }
            return Play(clip.name);
        }

        // Stops the other clips; a clip already playing goes on from where it is.
        public bool Play(string animation)
        {
            AnimationState s = FindState(animation);
            if (s == null) return false;
            bool wasPlaying = s.IsPlaying;
            foreach (AnimationState other in mStates)
            {
                if (other != s) other.Stop();
            }
            mQueued.Clear();
            if (!wasPlaying) s.Start(Time.time);
            return true;
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        // Starts the clip once every clip playing now has come to its end (a looping one at the
        // end of its current cycle).
        public AnimationState CrossFadeQueued(string animation)
        {
            AnimationState s = FindState(animation);
            if (s == null) return null;
            float startAt = Time.time;
            List<AnimationState> playing = new List<AnimationState>();
            foreach (AnimationState p in mStates) if (p.IsPlaying) playing.Add(p);
            foreach (AnimationState p in mQueued) if (p.IsPlaying || p.EndTime > Time.time) playing.Add(p);
            foreach (AnimationState p in playing)
            {
                float end = p.EndTime;
                p.StopAt(end);
                if (end > startAt) startAt = end;
            }
            mQueued.RemoveAll(q => q.EndTime <= Time.time && !q.IsPlaying);
            AnimationState queued = new AnimationState(s.clip, animation);
            queued.wrapMode = s.wrapMode;
            queued.speed = s.speed;
            queued.Start(startAt);
            mQueued.Add(queued);
            return queued;
        }

        public void Stop()
        {
            foreach (AnimationState s in mStates) s.Stop();
            mQueued.Clear();
        }

        public void Stop(string name)
        {
            AnimationState s = FindState(name);
            if (s != null) s.Stop();
            mQueued.RemoveAll(q => q.name == name);
        }

        public void Rewind()
        {
            foreach (AnimationState s in mStates) s.time = 0f;
        }

        public void Rewind(string name)
        {
            AnimationState s = FindState(name);
            if (s != null) s.time = 0f;
        }

        // A copy made by Instantiate holds the states of its original at first: it takes its own
        // stopped copies of the clips on first use (the owner is kept by instance id, which a
        // copy does not share).
        private List<AnimationState> mStates { get { EnsureOwnLists(); return mStateList; } }
        private List<AnimationState> mQueued { get { EnsureOwnLists(); return mQueuedList; } }

        private void EnsureOwnLists()
        {
            if (mListsOwnerId == GetInstanceID()) return;
            List<AnimationState> states = new List<AnimationState>();
            foreach (AnimationState s in mStateList) states.Add(s.Copy());
            mStateList = states;
            mQueuedList = new List<AnimationState>();
            mListsOwnerId = GetInstanceID();
        }

        private AnimationState FindState(string name)
        {
            foreach (AnimationState s in mStates)
            {
                if (s.name == name) return s;
            }
            return null;
        }

        private void OnEnable()
        {
            if (playAutomatically && clip != null) Play();
        }

        private void Update()
        {
            foreach (AnimationState s in mStates.ToArray()) s.SendEvents(gameObject);
            foreach (AnimationState s in mQueued.ToArray()) s.SendEvents(gameObject);
        }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> mBools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { mBools[name] = value; }
    }
}
