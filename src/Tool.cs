using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A painting tool of the tool bar (pencil, water colour, paint, roller, can, eraser, stamp).
/// Its contents are the colour or stamp items GameManager spreads in the contents slider while
/// the tool is the current one; the line, stamp and fill settings are read by GameManager.
/// </summary>
[DisallowMultipleComponent]
public class Tool : MonoBehaviour
{
    #region Enums

    public enum ToolType
    {
        Pencil,
        WaterColor,
        Paint,
        PaintRoller,
        PaintingCan,
        Eraser,
        Stamp,
        Other,
    }

    /// <summary>
    /// What a press on the drawing area does with this tool.
    /// </summary>
    public enum ToolFeature
    {
        Line,
        Stamp,
        Fill,
    }

    #endregion

    #region Variables

    public ToolType type = ToolType.Other;
    public ToolFeature feature = ToolFeature.Line;

    /// <summary>
    /// The tool's content items. Colour tools hold one template that GameManager copies once per
    /// colour of ColorDatas; stamp and eraser tools hold their own items.
    /// </summary>
    public List<Transform> contents = new List<Transform>();

    /// <summary>
    /// Index of the selected content, shared by every tool so a colour stays picked when the tool
    /// changes.
    /// </summary>
    public static int selectedContentIndex;

    /// <summary>
    /// True when the cursor keeps the tool's own picture instead of the picked content's one.
    /// </summary>
    public bool useAsCursor;
    public float cursorRotation;
    public float contentRotation;
    public Vector2 sliderContentsCellSize = new Vector2(100, 100);
    public Vector2 sliderContentsSpacing = Vector2.zero;

    // Line settings
    public Material drawMaterial;
    public Sprite lineDotSprite;
    public float lineDotScaleFactor = 1f;
    public float lineThicknessFactor = 1f;
    public bool createPaintLines = true;
    /// <summary>
    /// Tools drawing line dots keep even a single tap as a stroke.
    /// </summary>
    public bool createLineDots;

    // Stamp and fill settings
    public AudioClip audioClip;

    /// <summary>
    /// How far the selected tool rises above its place in the tool bar.
    /// </summary>
    public float selectedOffset = 30f;

    private bool mIsSelected;
    private bool mNormalPositionRecorded;
    private Vector3 mNormalLocalPosition;

    #endregion

    #region Methods

    /// <summary>
    /// Raises this tool and lowers every other tool, so only one shows as selected.
    /// </summary>
    public void EnableSelection()
    {
        foreach (Tool pTool in FindObjectsOfType<Tool>())
        {
            if (pTool != this)
            {
                pTool.DisableSelection();
            }
        }

        if (mIsSelected)
        {
            return;
        }

        RecordNormalPosition();
        transform.localPosition = mNormalLocalPosition + Vector3.up * selectedOffset;
        mIsSelected = true;
    }

    private void DisableSelection()
    {
        if (!mIsSelected)
        {
            return;
        }

        transform.localPosition = mNormalLocalPosition;
        mIsSelected = false;
    }

    private void RecordNormalPosition()
    {
        if (mNormalPositionRecorded)
        {
            return;
        }

        mNormalLocalPosition = transform.localPosition;
        mNormalPositionRecorded = true;
    }

    #endregion
}
