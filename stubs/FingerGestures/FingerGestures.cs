// Stand-in for FingerGestures: only the members this game calls.
using UnityEngine;

/// <summary>The FingerGestures singleton object the recognizers sit on; no touch processing.</summary>
public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection
    {
        Right,
        Left,
        Up,
        Down
    }
}
