// Stand-in for FingerGestures: only the members this game calls.
using System;
using UnityEngine;

/// <summary>
/// Recognizers do no touch processing: the host raises a gesture with the Raise* methods, and the
/// recognizer hands its one gesture object (kept across phases, as handlers may hold on to it) to
/// OnGesture while it is enabled on an active object.
/// </summary>
public abstract class GestureRecognizer : MonoBehaviour
{
    public bool IsExclusive;
    public bool UseSendMessage = true;
    public int RequiredFingerCount = 1;

    protected bool CanRaise
    {
        get { return enabled && gameObject.activeInHierarchy; }
    }
}

public abstract class GestureRecognizer<T> : GestureRecognizer where T : Gesture, new()
{
    protected readonly T mGesture = new T();

    public event Action<T> OnGesture;

    protected void RaiseGesture()
    {
        if (CanRaise && OnGesture != null)
        {
            OnGesture(mGesture);
        }
    }
}

public class TapRecognizer : GestureRecognizer<TapGesture>
{
    /// <summary>Host: a tap at a screen position.</summary>
    public void RaiseTap(Vector2 pPosition)
    {
        mGesture.StartPosition = pPosition;
        mGesture.Position = pPosition;
        RaiseGesture();
    }
}

public class DragRecognizer : GestureRecognizer<DragGesture>
{
    /// <summary>Host: one phase of a drag; Started also sets StartPosition.</summary>
    public void RaiseDrag(ContinuousGesturePhase pPhase, Vector2 pPosition, Vector2 pDeltaMove)
    {
        if (pPhase == ContinuousGesturePhase.Started)
        {
            mGesture.StartPosition = pPosition;
        }
        mGesture.Phase = pPhase;
        mGesture.Position = pPosition;
        mGesture.DeltaMove = pDeltaMove;
        RaiseGesture();
    }
}

public class PinchRecognizer : GestureRecognizer<PinchGesture>
{
    /// <summary>Host: one phase of a pinch; delta is the change of finger gap (positive spreads).</summary>
    public void RaisePinch(ContinuousGesturePhase pPhase, Vector2 pPosition, float pDelta)
    {
        if (pPhase == ContinuousGesturePhase.Started)
        {
            mGesture.StartPosition = pPosition;
        }
        mGesture.Phase = pPhase;
        mGesture.Position = pPosition;
        mGesture.Delta = pDelta;
        RaiseGesture();
    }
}

public class SwipeRecognizer : GestureRecognizer<SwipeGesture>
{
    /// <summary>Host: a swipe in a direction that began at a screen position.</summary>
    public void RaiseSwipe(FingerGestures.SwipeDirection pDirection, Vector2 pStartPosition)
    {
        mGesture.Direction = pDirection;
        mGesture.StartPosition = pStartPosition;
        mGesture.Position = pStartPosition;
        RaiseGesture();
    }
}

public class LongPressRecognizer : GestureRecognizer
{
}
