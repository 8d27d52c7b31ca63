using UnityEngine;

/// <summary>
/// A picture to colour. The picture on show is the static currentCharacterIndex, shared by
/// GameManager and AlbumScroll.
/// </summary>
[DisallowMultipleComponent]
public class Character : MonoBehaviour
{
    /// <summary>
    /// Index of the picture on show.
    /// </summary>
    public static int currentCharacterIndex;

    /// <summary>
    /// This picture's position in the picture list.
    /// </summary>
    public int index;
}
