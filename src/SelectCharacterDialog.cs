using UnityEngine;

/// <summary>
/// The picture picker. GameManager shows it on entry when no scene picked a picture, and the
/// back key hides it; its SelectCharacterItemButtons change the picture.
/// </summary>
[DisallowMultipleComponent]
public class SelectCharacterDialog : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// The panel shown and hidden; this component stays on an active object so it can be found.
    /// </summary>
    public GameObject dialog;

    private Vector3 mShownScale = Vector3.one;

    public bool visible
    {
        get;
        private set;
    }

    #endregion

    #region Methods

    void Awake()
    {
        if (dialog != null)
        {
            mShownScale = dialog.transform.localScale;
        }
        Hide();
    }

    public void Show()
    {
        SetShown(true);
    }

    public void Hide()
    {
        SetShown(false);
    }

    /// <summary>
    /// The panel is hidden by scale, not deactivated: GameManager finds the picture buttons at
    /// its Start (FindObjectsOfType sees active objects only) to hear which one is chosen.
    /// </summary>
    private void SetShown(bool pShown)
    {
        if (dialog != null)
        {
            dialog.transform.localScale = pShown ? mShownScale : Vector3.zero;
        }
        visible = pShown;
    }

    #endregion
}
