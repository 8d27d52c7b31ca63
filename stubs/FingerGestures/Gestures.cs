// Stand-in for FingerGestures: only the members this game calls.
using UnityEngine;

public enum ContinuousGesturePhase
{
    Started,
    Updated,
    Ended
}

/// <summary>Base of the gesture objects a recognizer hands to its OnGesture handlers.</summary>
public abstract class Gesture
{
    public Vector2 Position { get; internal set; }
    public Vector2 StartPosition { get; internal set; }
}

public abstract class DiscreteGesture : Gesture
{
}

public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}

public class TapGesture : DiscreteGesture
{
}

public class SwipeGesture : DiscreteGesture
{
    public FingerGestures.SwipeDirection Direction { get; internal set; }
}

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; internal set; }
}

public class PinchGesture : ContinuousGesture
{
    public float Delta { get; internal set; }
}
