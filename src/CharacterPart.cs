using UnityEngine;

/// <summary>
/// A fillable part of a picture (a sprite with a 2D collider under the picture's "Parts").
/// It remembers the colour and sorting order it started with so a cleaned picture or an undone
/// fill can get them back.
/// </summary>
[DisallowMultipleComponent]
public class CharacterPart : MonoBehaviour
{
    #region Variables

    private SpriteRenderer mSpriteRenderer;
    private Color mInitialColor = Color.white;
    private Color mTargetColor = Color.white;
    private int mInitialSortingOrder;
    private bool mInited;

    #endregion

    #region Properties

    /// <summary>
    /// The colour last given to the part.
    /// </summary>
    public Color targetColor
    {
        get
        {
            Init();
            return mTargetColor;
        }
    }

    public int initialSortingOrder
    {
        get
        {
            Init();
            return mInitialSortingOrder;
        }
    }

    #endregion

    #region Methods

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Reads the starting colour and order off the sprite. Runs at Awake, or on the first call
    /// when the picture has not been shown yet.
    /// </summary>
    private void Init()
    {
        if (mInited)
        {
            return;
        }
        mInited = true;

        mSpriteRenderer = GetComponent<SpriteRenderer>();
        if (mSpriteRenderer != null)
        {
            mInitialColor = mSpriteRenderer.color;
            mInitialSortingOrder = mSpriteRenderer.sortingOrder;
        }
        mTargetColor = mInitialColor;
    }

    public void SetColor(Color color)
    {
        Init();
        mTargetColor = color;
        if (mSpriteRenderer != null)
        {
            mSpriteRenderer.color = color;
        }
    }

    public void ApplyInitialColor()
    {
        Init();
        SetColor(mInitialColor);
    }

    public void ApplyInitialSortingOrder()
    {
        Init();
        if (mSpriteRenderer != null)
        {
            mSpriteRenderer.sortingOrder = mInitialSortingOrder;
        }
    }

    #endregion
}
