// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    // Nothing is simulated. A played system is alive while it plays: a looping one until Stop
    // (or, once loop is turned off, to the end of its current cycle), otherwise for duration
    // seconds of Time.time. The particles are what SetParticles last stored.
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Color32 color { get; set; }
        }

        // A copy made by Instantiate is not playing and has no particles.
        [System.NonSerialized] private bool mPlaying;
        [System.NonSerialized] private float mStartTime;
        [System.NonSerialized] private float mEndTime = float.PositiveInfinity;
        [System.NonSerialized] private Particle[] mParticles = new Particle[0];
        private bool mLoop = true;

        // Host side: the length of one cycle in seconds (Unity's default 5).
        public float duration { get; set; } = 5f;

        public bool loop
        {
            get { return mLoop; }
            set
            {
                if (mLoop && !value && isPlaying)
                {
                    float elapsed = Time.time - mStartTime;
                    float cycles = duration > 0f ? (float)System.Math.Floor(elapsed / duration) + 1f : 0f;
                    mEndTime = mStartTime + cycles * duration;
                }
                else if (value)
                {
                    mEndTime = float.PositiveInfinity;
                }
                mLoop = value;
            }
        }

        public bool isPlaying { get { return mPlaying && Time.time < mEndTime; } }

        public int particleCount { get { return isPlaying ? mParticles.Length : 0; } }

        public void Play()
        {
            if (isPlaying) return;
            mPlaying = true;
            mStartTime = Time.time;
            mEndTime = mLoop ? float.PositiveInfinity : mStartTime + duration;
        }

        public void Stop() { mPlaying = false; }

        public bool IsAlive() { return isPlaying; }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, particleCount);
            System.Array.Copy(mParticles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            mParticles = new Particle[System.Math.Max(0, System.Math.Min(size, particles.Length))];
            System.Array.Copy(particles, mParticles, mParticles.Length);
        }
    }
}
