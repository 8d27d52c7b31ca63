using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The canvas holding the pictures to colour and the "n/m" picture counter. Like DrawCanvas it
/// outlives scene loads; GameManager destroys it when the painting ends.
/// </summary>
[DisallowMultipleComponent]
public class CharactersCanvas : MonoBehaviour
{
    #region Variables

    public static CharactersCanvas instance;

    /// <summary>
    /// The pictures' names in list order, e.g. "puppyfood": a scene coming to painting picks its
    /// picture by this name.
    /// </summary>
    public static List<string> allCharacterIcons = new List<string>();

    /// <summary>
    /// The pictures; each holds its fillable parts under a child named "Parts".
    /// </summary>
    public List<Transform> characters = new List<Transform>();

    /// <summary>
    /// The picture counter, e.g. "3/5".
    /// </summary>
    public Text characterOrder;

    #endregion

    #region Methods

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        // A missing picture keeps its slot so names and pictures share indices.
        allCharacterIcons.Clear();
        foreach (Transform pCharacter in characters)
        {
            allCharacterIcons.Add(pCharacter != null ? pCharacter.name : string.Empty);

            // Pictures start hidden; GameManager shows the current one.
            if (pCharacter != null)
            {
                pCharacter.gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
