// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// A drawn rectangle: it keeps the size, depth and colour it is given; nothing is drawn.
public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public bool autoResizeBoxCollider;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// Sizes the widget to its art; without art data there is nothing to match.
    public virtual void MakePixelPerfect()
    {
    }
}
