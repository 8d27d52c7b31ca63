// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

public static class NGUIMath
{
    /// World-space bounds of the widgets under trans (trans included), each a width x height
    /// rectangle centred on its object. Empty bounds at trans when there are none.
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);

        bool first = true;
        Bounds bounds = new Bounds();
        foreach (UIWidget w in widgets)
        {
            Transform t = w.transform;
            float hx = w.width * 0.5f;
            float hy = w.height * 0.5f;
            Vector3[] corners =
            {
                t.TransformPoint(new Vector3(-hx, -hy, 0f)),
                t.TransformPoint(new Vector3(-hx, hy, 0f)),
                t.TransformPoint(new Vector3(hx, hy, 0f)),
                t.TransformPoint(new Vector3(hx, -hy, 0f)),
            };
            foreach (Vector3 c in corners)
            {
                if (first)
                {
                    bounds = new Bounds(c, Vector3.zero);
                    first = false;
                }
                else
                {
                    bounds.Encapsulate(c);
                }
            }
        }
        return bounds;
    }
}
