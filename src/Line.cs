using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stroke on a picture: the points the pen went through, with the stroke's colour, width,
/// material and sorting order. When the tool gives a dot sprite, each point also gets a dot
/// sprite child drawn in the stroke's colour and order.
/// </summary>
[DisallowMultipleComponent]
public class Line : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Whether the stroke is drawn as a continuous paint line through its points.
    /// </summary>
    public bool createPaintLines = true;

    /// <summary>
    /// A point closer than this to the last one is not added, so holding the pen still does not
    /// grow the stroke.
    /// </summary>
    public float minPointsDistance = 0.01f;

    // The lists are made on first use: a copy made from the line prefab starts without points.
    private List<Vector3> mPoints;
    private List<SpriteRenderer> mDots;

    private Color mColor = Color.white;
    private float mStartWidth = 1f;
    private float mEndWidth = 1f;
    private Material mMaterial;
    private int mSortingOrder;
    private Sprite mDotSprite;
    private float mDotScaleFactor = 1f;

    #endregion

    #region Methods

    public void AddPoint(Vector3 point)
    {
        if (mPoints == null)
        {
            mPoints = new List<Vector3>();
        }

        if (mPoints.Count != 0 && Vector3.Distance(mPoints[mPoints.Count - 1], point) < minPointsDistance)
        {
            return;
        }

        mPoints.Add(point);

        if (mDotSprite != null)
        {
            CreateDot(point);
        }
    }

    public int GetPointsCount()
    {
        return mPoints == null ? 0 : mPoints.Count;
    }

    public void SetColor(Color color)
    {
        mColor = color;

        if (mDots != null)
        {
            foreach (SpriteRenderer pDot in mDots)
            {
                pDot.color = mColor;
            }
        }
    }

    public void SetWidth(float startWidth, float endWidth)
    {
        mStartWidth = startWidth;
        mEndWidth = endWidth;
    }

    public void SetMaterial(Material material)
    {
        mMaterial = material;
    }

    public void SetSortingOrder(int sortingOrder)
    {
        mSortingOrder = sortingOrder;

        if (mDots != null)
        {
            foreach (SpriteRenderer pDot in mDots)
            {
                pDot.sortingOrder = mSortingOrder;
            }
        }
    }

    public void SetDotSprite(Sprite sprite)
    {
        mDotSprite = sprite;
    }

    /// <summary>
    /// A dot is as wide as the stroke times this factor.
    /// </summary>
    public void SetDotScaleFactors(float factor)
    {
        mDotScaleFactor = factor;
    }

    private void CreateDot(Vector3 point)
    {
        if (mDots == null)
        {
            mDots = new List<SpriteRenderer>();
        }

        GameObject pDotObject = new GameObject("Dot");
        pDotObject.transform.SetParent(transform);
        pDotObject.transform.position = point;
        pDotObject.transform.localScale = Vector3.one * mStartWidth * mDotScaleFactor;

        SpriteRenderer pDot = pDotObject.AddComponent<SpriteRenderer>();
        pDot.sprite = mDotSprite;
        pDot.color = mColor;
        pDot.sortingOrder = mSortingOrder;
        mDots.Add(pDot);
    }

    #endregion
}
