// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// Puts the text of its key on the label or sprite beside it when it starts and when it is shown again.
public class UILocalize : MonoBehaviour
{
    public string key;

    private bool mHasStarted;

    private void OnEnable()
    {
        if (mHasStarted) OnLocalize();
    }

    private void Start()
    {
        mHasStarted = true;
        OnLocalize();
    }

    private void OnLocalize()
    {
        if (string.IsNullOrEmpty(key)) return;
        string value = Localization.Get(key);
        UILabel label = GetComponent<UILabel>();
        if (label != null) label.text = value;
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.spriteName = value;
    }
}
