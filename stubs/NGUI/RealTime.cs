// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// NGUI's clock that Time.timeScale does not slow: whole frames of the host's fixed step.
public class RealTime : MonoBehaviour
{
    public static float time
    {
        get { return Time.frameCount * Time.unscaledDeltaTime; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
