// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// Springs a panel's local position to a target a little more each frame; the panel's
/// clipOffset moves the other way so the clipped view stays put. Calls onFinished on arrival.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    private void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, strength * RealTime.deltaTime);
        bool arrived = (target - after).sqrMagnitude < 0.01f;
        if (arrived) after = target;

        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 moved = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
        }

        if (arrived)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }
}
