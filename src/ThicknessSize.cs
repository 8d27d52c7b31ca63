using UnityEngine;

/// <summary>
/// One of the line thickness buttons. GameManager multiplies value by the tool's
/// lineThicknessFactor for the width of a new line.
/// </summary>
[DisallowMultipleComponent]
public class ThicknessSize : MonoBehaviour
{
    #region Variables

    public float value = 1f;

    /// <summary>
    /// Scale of the selected button; the others go back to their own scale.
    /// </summary>
    public float selectedScale = 1.2f;

    private bool mIsSelected;
    private bool mNormalScaleRecorded;
    private Vector3 mNormalScale;

    #endregion

    #region Methods

    /// <summary>
    /// Marks this size as the selected one and clears the mark from the other sizes.
    /// </summary>
    public void EnableSelection()
    {
        foreach (ThicknessSize pSize in FindObjectsOfType<ThicknessSize>())
        {
            if (pSize != this)
            {
                pSize.DisableSelection();
            }
        }

        if (mIsSelected)
        {
            return;
        }

        RecordNormalScale();
        transform.localScale = mNormalScale * selectedScale;
        mIsSelected = true;
    }

    private void DisableSelection()
    {
        if (!mIsSelected)
        {
            return;
        }

        transform.localScale = mNormalScale;
        mIsSelected = false;
    }

    private void RecordNormalScale()
    {
        if (mNormalScaleRecorded)
        {
            return;
        }

        mNormalScale = transform.localScale;
        mNormalScaleRecorded = true;
    }

    #endregion
}
