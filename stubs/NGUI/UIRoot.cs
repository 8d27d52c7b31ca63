// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// The root of a UI tree, sized to a fixed height in UI units.
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
    }
}
