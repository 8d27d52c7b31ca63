using UnityEngine;

/// <summary>
/// A yes/no dialog (e.g. before cleaning the picture). The back key hides it like "no".
/// </summary>
[DisallowMultipleComponent]
public class ConfirmDialog : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// The panel shown and hidden; this component stays on an active object so it can be found.
    /// </summary>
    public GameObject dialog;

    private System.Action mConfirmAction;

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

    /// <summary>
    /// Shows the dialog; pConfirmAction runs if the player confirms.
    /// </summary>
    public void Show(System.Action pConfirmAction)
    {
        mConfirmAction = pConfirmAction;
        if (dialog != null)
        {
            dialog.SetActive(true);
        }
        visible = true;
    }

    public void Hide()
    {
        mConfirmAction = null;
        if (dialog != null)
        {
            dialog.SetActive(false);
        }
        visible = false;
    }

    /// <summary>
    /// The "yes" button.
    /// </summary>
    public void ConfirmButtonClick()
    {
        System.Action pAction = mConfirmAction;
        Hide();
        if (pAction != null)
        {
            pAction();
        }
    }

    #endregion
}
