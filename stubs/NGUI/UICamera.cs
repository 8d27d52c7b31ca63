// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// NGUI's event camera. Here nothing is touched for real: the host sets the touch state
/// below and sends the messages (OnClick, OnPress, OnDrag...) to objects itself.
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    /// What the last touch hit; no collider by default.
    public static RaycastHit lastHit;

    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static int touchCount { get; set; }
}
