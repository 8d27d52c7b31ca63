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
            dialog.SetActive(false);
        }
        visible = false;
    }

    public void Show()
    {
        if (dialog != null)
        {
            dialog.SetActive(true);
        }
        visible = true;
    }

    public void Hide()
    {
        if (dialog != null)
        {
            dialog.SetActive(false);
        }
        visible = false;
    }

    #endregion
}
