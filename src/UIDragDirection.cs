/*
 * Drag axis: None at zero, then Horizontal 1 and Vertical 2.
 */
using UnityEngine;

public enum UIDragDirection
{
    None = 0,
    Horizontal = 1,
    Vertical = 2
}
