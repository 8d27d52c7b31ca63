using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The painting scene's UI event hub: the scene's buttons and the drawing area call these, and
/// they pass the player's choice on to GameManager.
/// </summary>
[DisallowMultipleComponent]
public class UIEvents : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Enabled by the current picture's History while it has something to undo.
    /// </summary>
    public Button undoButton;

    #endregion

    #region Events

    /// <summary>
    /// A page dot of AlbumScroll: goes to its picture.
    /// </summary>
    public void PointerButtonEvent(Pointer pointer)
    {
        AlbumScroll pAlbumScroll = FindObjectOfType<AlbumScroll>();
        if (pointer == null || pAlbumScroll == null)
        {
            return;
        }

        pAlbumScroll.DisableCurrentPointer();
        Character.currentCharacterIndex = pointer.targetIndex;
        pAlbumScroll.GoToCurrentCharacter();
    }

    /// <summary>
    /// An unlocked colour or stamp of the current tool: it becomes the selected content.
    /// </summary>
    public void ToolContentClickEvent(ToolContent toolContent)
    {
        GameManager pGameManager = FindObjectOfType<GameManager>();
        if (toolContent == null || pGameManager == null || pGameManager.currentTool == null)
        {
            return;
        }

        Tool pTool = pGameManager.currentTool;
        int pIndex = pTool.contents.IndexOf(toolContent.transform);
        if (pIndex < 0)
        {
            return;
        }

        Tool.selectedContentIndex = pIndex;

        foreach (Transform pContent in pTool.contents)
        {
            ToolContent pToolContent = pContent != null ? pContent.GetComponent<ToolContent>() : null;
            if (pToolContent != null)
            {
                pToolContent.DisableSelection();
            }
        }
        toolContent.EnableSelection();
        pGameManager.currentToolContent = toolContent;

        // A tool that is not its own cursor shows the picked content, and the cursor follows it.
        Image pToolImage = pTool.GetComponent<Image>();
        Image pContentImage = toolContent.GetComponent<Image>();
        if (!pTool.useAsCursor && pToolImage != null && pContentImage != null)
        {
            pToolImage.sprite = pContentImage.sprite;
        }
        if (pToolImage != null)
        {
            pGameManager.currentCursorSprite = pToolImage.sprite;
        }

        pGameManager.ChangeThicknessSizeColor();
        pGameManager.SetCharacterOrderColor();
    }

    /// <summary>
    /// A tool of the tool bar: it becomes the current tool and its contents fill the slider.
    /// </summary>
    public void ToolClickEvent(Tool tool)
    {
        GameManager pGameManager = FindObjectOfType<GameManager>();
        if (tool == null || pGameManager == null || pGameManager.currentTool == tool)
        {
            return;
        }

        pGameManager.HideToolContents(pGameManager.currentTool);
        pGameManager.currentTool = tool;
        tool.EnableSelection();
        pGameManager.ShowCurrentToolContents();
    }

    /// <summary>
    /// A line thickness button.
    /// </summary>
    public void ThicknessSizeClickEvent(ThicknessSize thicknessSize)
    {
        GameManager pGameManager = FindObjectOfType<GameManager>();
        if (thicknessSize == null || pGameManager == null)
        {
            return;
        }

        pGameManager.currentThickness = thicknessSize;
        thicknessSize.EnableSelection();
    }

    /// <summary>
    /// A press on the drawing area lets GameManager handle the stroke, stamp or fill; releasing
    /// the press turns that off again (GameManager.HandleInput).
    /// </summary>
    public void DrawAreaPointerDownEvent()
    {
        GameManager pGameManager = FindObjectOfType<GameManager>();
        if (pGameManager == null)
        {
            return;
        }

        GameManager.interactable = true;
        GameManager.clickDownOnDrawArea = true;
        pGameManager.ChangeCursorToCurrentSprite();
    }

    public void DrawAreaPointerUpEvent()
    {
        GameManager pGameManager = FindObjectOfType<GameManager>();
        GameManager.clickDownOnDrawArea = false;
        if (pGameManager != null)
        {
            pGameManager.ChangeCursorToArrow();
        }
    }

    /// <summary>
    /// Takes back the last step on the picture on show.
    /// </summary>
    public void UndoButtonEvent()
    {
        int pIndex = Character.currentCharacterIndex;
        if (pIndex < 0 || pIndex >= Area.charactersDrawingContents.Count || Area.charactersDrawingContents[pIndex] == null)
        {
            return;
        }

        History pHistory = Area.charactersDrawingContents[pIndex].GetComponent<History>();
        if (pHistory != null)
        {
            pHistory.UnDo();
        }
    }

    #endregion
}
