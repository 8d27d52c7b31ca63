/*
 * Keeps one static DrawingContents list shared by every Area instance.
 */
using System.Collections.Generic;

[UnityEngine.DisallowMultipleComponent]
public class Area : UnityEngine.MonoBehaviour {
    public static List<DrawingContents> charactersDrawingContents = new List<DrawingContents>();
}
