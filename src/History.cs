using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The undo pool of one picture, kept on the picture's DrawingContents object. Every stroke,
/// stamp, part fill and background fill is one element; undoing takes back the last one.
/// </summary>
[DisallowMultipleComponent]
public class History : MonoBehaviour
{
    #region Element

    public class Element
    {
        public enum EType
        {
            /// <summary>
            /// A line or stamp object placed on the picture.
            /// </summary>
            Object,
            /// <summary>
            /// A picture part filled with a colour.
            /// </summary>
            Color,
            /// <summary>
            /// The background filled with a colour.
            /// </summary>
            BgColor,
        }

        public Transform transform;
        public EType type;
        public Color color;
        public int sortingOrder;
    }

    #endregion

    #region Variables

    // Made on first use: the component is added at run time by GameManager.
    private List<Element> mPool;

    // Order of a background never filled, as GameManager.getBgColorCurrOrder gives it.
    private const int mDefaultBgSortingOrder = -3;

    #endregion

    #region Pool

    private List<Element> Pool
    {
        get
        {
            if (mPool == null)
            {
                mPool = new List<Element>();
            }
            return mPool;
        }
    }

    public void AddToPool(Element element)
    {
        if (element == null)
        {
            return;
        }

        Pool.Add(element);
        CheckUnDoRedoButtonsStatus();
    }

    /// <summary>
    /// Drops the last element without taking back what it did (its object is the caller's).
    /// </summary>
    public void RemoveLastElement()
    {
        if (Pool.Count == 0)
        {
            return;
        }

        Pool.RemoveAt(Pool.Count - 1);
        CheckUnDoRedoButtonsStatus();
    }

    public void CleanPool()
    {
        Pool.Clear();
        CheckUnDoRedoButtonsStatus();
    }

    /// <summary>
    /// The undo button can be pressed only while the pool holds something. An undone step is
    /// gone for good (its object is destroyed), so there is nothing to redo.
    /// </summary>
    public void CheckUnDoRedoButtonsStatus()
    {
        UIEvents pUIEvents = GameManager.uiEvents;
        if (pUIEvents == null || pUIEvents.undoButton == null)
        {
            return;
        }

        pUIEvents.undoButton.interactable = Pool.Count > 0;
    }

    #endregion

    #region Undo

    /// <summary>
    /// Takes back the last element: a line or stamp is destroyed, a filled part or background
    /// gets the colour and order it had before.
    /// </summary>
    public void UnDo()
    {
        if (Pool.Count == 0)
        {
            return;
        }

        Element pElement = Pool[Pool.Count - 1];
        Pool.RemoveAt(Pool.Count - 1);

        DrawingContents pContents = GetComponent<DrawingContents>();

        switch (pElement.type)
        {
            case Element.EType.Object:
                if (pElement.transform != null)
                {
                    Destroy(pElement.transform.gameObject);
                }
                if (pContents != null)
                {
                    pContents.currentSortingOrder = LastSortingOrder(true);
                }
                break;
            case Element.EType.Color:
                UnDoPartColor(pElement, pContents);
                if (pContents != null)
                {
                    pContents.lastPartSortingOrder = LastSortingOrder(false);
                }
                break;
            case Element.EType.BgColor:
                UnDoBgColor(pElement, pContents);
                if (pContents != null)
                {
                    pContents.lastPartSortingOrder = LastSortingOrder(false);
                }
                break;
        }

        CheckUnDoRedoButtonsStatus();
    }

    private void UnDoPartColor(Element element, DrawingContents contents)
    {
        if (element.transform == null)
        {
            return;
        }

        SpriteRenderer pSpriteRenderer = element.transform.GetComponent<SpriteRenderer>();
        CharacterPart pPart = element.transform.GetComponent<CharacterPart>();
        Element pPrevious = FindPrevious(element);

        if (pPrevious != null)
        {
            if (pPart != null)
            {
                pPart.SetColor(pPrevious.color);
            }
            if (pSpriteRenderer != null)
            {
                pSpriteRenderer.color = pPrevious.color;
                pSpriteRenderer.sortingOrder = pPrevious.sortingOrder;
            }
        }
        else if (pPart != null)
        {
            pPart.ApplyInitialColor();
            pPart.ApplyInitialSortingOrder();
        }

        if (contents != null && pSpriteRenderer != null)
        {
            contents.characterPartsColors[element.transform.name] = pSpriteRenderer.color;
            contents.characterPartsSortingOrder[element.transform.name] = pSpriteRenderer.sortingOrder;
        }
    }

    private void UnDoBgColor(Element element, DrawingContents contents)
    {
        if (element.transform == null)
        {
            return;
        }

        Element pPrevious = FindPrevious(element);
        Color pColor = pPrevious != null ? pPrevious.color : Color.white;
        int pSortingOrder = pPrevious != null ? pPrevious.sortingOrder : mDefaultBgSortingOrder;

        SpriteRenderer pSpriteRenderer = element.transform.GetComponent<SpriteRenderer>();
        if (pSpriteRenderer != null)
        {
            pSpriteRenderer.color = pColor;
            pSpriteRenderer.sortingOrder = pSortingOrder;
        }

        // The background is shared by all pictures; GameManager keeps each picture's own.
        GameManager pGameManager = FindObjectOfType<GameManager>();
        if (pGameManager != null && contents != null)
        {
            int pIndex = Area.charactersDrawingContents.IndexOf(contents);
            if (pIndex >= 0)
            {
                pGameManager.setBgcolor(pIndex, new GameManager.ColorInfo(pColor, pSortingOrder));
            }
        }
    }

    /// <summary>
    /// The latest element still in the pool of the same type on the same object.
    /// </summary>
    private Element FindPrevious(Element element)
    {
        for (int i = Pool.Count - 1; i >= 0; i--)
        {
            if (Pool[i].type == element.type && Pool[i].transform == element.transform)
            {
                return Pool[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The highest order left among the objects (or among the fills), 0 when there is none.
    /// </summary>
    private int LastSortingOrder(bool objects)
    {
        int pOrder = 0;
        foreach (Element pElement in Pool)
        {
            bool pIsObject = pElement.type == Element.EType.Object;
            if (pIsObject == objects && pElement.sortingOrder > pOrder)
            {
                pOrder = pElement.sortingOrder;
            }
        }
        return pOrder;
    }

    #endregion
}
