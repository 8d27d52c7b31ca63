// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1
    }

    // Nothing is heard: a clip is its length in seconds.
    public class AudioClip : Object
    {
        private float mLength;

        // A blank clip lasts one second.
        internal AudioClip() { mLength = 1f; }

        public float length { get { return mLength; } }
    }

    // Kept on the game clock: after Play the source plays for clip.length seconds of Time.time
    // (a looping one until Stop). One-shots do not change isPlaying.
    public class AudioSource : Behaviour
    {
        // A copy made by Instantiate is not playing.
        [System.NonSerialized] private bool mPlaying;
        [System.NonSerialized] private float mStartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

        public bool isPlaying
        {
            get
            {
                if (!mPlaying || clip == null) return false;
                if (loop) return true;
                float p = System.Math.Abs(pitch);
                return p > 0f && Time.time < mStartTime + clip.length / p;
            }
        }

        public void Play()
        {
            mPlaying = clip != null;
            mStartTime = Time.time;
        }

        public void Pause() { mPlaying = false; }

        public void Stop() { mPlaying = false; }

        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        private void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }
    }
}
