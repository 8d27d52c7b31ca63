// Stand-in for NGUI: only the members this game calls.
using System.Collections.Generic;
using UnityEngine;

/// Moves a value from its start to its end over duration seconds of RealTime (after delay), one step a frame,
/// then switches itself off and runs onFinished. Played backwards it runs from end to start.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private bool mForward = true;
    private float mWaited;

    /// Plays forwards (from start to end) or backwards from where it is now.
    public void Play(bool forward)
    {
        mForward = forward;
        mWaited = 0f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    /// Back to the start of the current direction, without playing.
    public void ResetToBeginning()
    {
        mFactor = mForward ? 0f : 1f;
        mWaited = 0f;
        OnUpdate(mFactor);
    }

    protected void Update()
    {
        float dt = RealTime.deltaTime;
        if (mWaited < delay)
        {
            mWaited += dt;
            return;
        }

        float step = duration > 0f ? dt / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
        OnUpdate(mFactor);

        if ((mForward && mFactor >= 1f) || (!mForward && mFactor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// Sets the tweened value at factor 0 (start) .. 1 (end).
    protected abstract void OnUpdate(float factor);
}
