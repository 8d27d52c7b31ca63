using UnityEngine;

/// <summary>
/// A page dot of AlbumScroll; pressing it goes to the picture at targetIndex.
/// </summary>
[DisallowMultipleComponent]
public class Pointer : MonoBehaviour
{
    public int targetIndex;
}
