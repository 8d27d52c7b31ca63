using UnityEngine;

/// <summary>
/// A yes/no dialog. The back key hides it like "no".
/// </summary>
[DisallowMultipleComponent]
public class ConfirmDialog : MonoBehaviour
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
