// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// An item the player drags. The host drags it by sending its object the touch messages in
/// order: OnPress(true), OnDragStart(), OnDrag(delta) any number of times, OnDragEnd(). The item
/// follows the drag by delta while it is dragging and is released over the object that
/// UICamera.lastHit names (none when lastHit has no collider).
public class UIDragDropItem : MonoBehaviour
{
    protected Transform mTrans;
    protected bool mPressed;
    protected bool mDragging;

    protected virtual void Awake()
    {
        mTrans = transform;
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnPress(bool isPressed)
    {
        mPressed = isPressed;
    }

    protected virtual void OnDragStart()
    {
        if (!enabled) return;
        OnDragDropStart();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!enabled || !mDragging) return;
        OnDragDropMove(delta);
    }

    protected virtual void OnDragEnd()
    {
        if (!enabled) return;
        Collider surface = UICamera.lastHit.collider;
        OnDragDropRelease(surface != null ? surface.gameObject : null);
    }

    protected virtual void OnDragDropStart()
    {
        mDragging = true;
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        mDragging = false;
    }
}
