// Stand-in for FingerGestures: only the members this game calls.
using System;
using UnityEngine;

public abstract class FingerEvent
{
    public Vector2 Position { get; internal set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

/// <summary>Detectors do no touch processing: the host raises finger events with Raise*.</summary>
public abstract class FingerEventDetector : MonoBehaviour
{
    protected bool CanRaise
    {
        get { return enabled && gameObject.activeInHierarchy; }
    }
}

public class FingerDownDetector : FingerEventDetector
{
    public event Action<FingerDownEvent> OnFingerDown;

    /// <summary>Host: a finger touched the screen at a position.</summary>
    public void RaiseFingerDown(Vector2 pPosition)
    {
        if (CanRaise && OnFingerDown != null)
        {
            OnFingerDown(new FingerDownEvent { Position = pPosition });
        }
    }
}

public class FingerUpDetector : FingerEventDetector
{
    public event Action<FingerUpEvent> OnFingerUp;

    /// <summary>Host: a finger left the screen at a position.</summary>
    public void RaiseFingerUp(Vector2 pPosition)
    {
        if (CanRaise && OnFingerUp != null)
        {
            OnFingerUp(new FingerUpEvent { Position = pPosition });
        }
    }
}
