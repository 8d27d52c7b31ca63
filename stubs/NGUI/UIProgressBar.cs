// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// A bar filled from 0 to 1.
public class UIProgressBar : UIWidgetContainer
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
