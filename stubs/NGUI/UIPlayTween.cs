// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// Plays the tweens on its target (its own object unless tweenTarget is set), and on the
/// target's children too when includeChildren is set.
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;

    public void Play(bool forward)
    {
        GameObject target = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? target.GetComponentsInChildren<UITweener>(true) : target.GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            tween.Play(forward);
        }
    }
}
