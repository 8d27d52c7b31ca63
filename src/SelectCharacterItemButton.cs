using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A picture in the picture picker. Pressing it tells the listeners (GameManager.ChangeCharacter)
/// the picture's index and closes the picker.
/// </summary>
[DisallowMultipleComponent]
public class SelectCharacterItemButton : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Index of the picture in CharactersCanvas.characters.
    /// </summary>
    public int characterIndex;

    public event System.Action<int> selectCharacterEvent;

    #endregion

    #region Methods

    void Awake()
    {
        Button pButton = GetComponent<Button>();
        if (pButton != null)
        {
            pButton.onClick.AddListener(OnItemClick);
        }
    }

    public void OnItemClick()
    {
        if (selectCharacterEvent != null)
        {
            selectCharacterEvent(characterIndex);
        }

        SelectCharacterDialog pDialog = FindObjectOfType<SelectCharacterDialog>();
        if (pDialog != null)
        {
            pDialog.Hide();
        }
    }

    #endregion
}
