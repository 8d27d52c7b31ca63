// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// A panel groups widgets and may clip them to a region moved by clipOffset.
public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public Vector2 clipOffset;
    public Vector4 baseClipRegion;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
