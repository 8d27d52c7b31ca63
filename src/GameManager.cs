/*
 * Runs a drawing screen where the player paints characters with line, stamp and fill tools. Awake
 * builds one hidden DrawingContents container with a History for each character. Start builds the
 * tool content buttons, picks the starting character from the scene the player came from, and
 * shows it. Each LateUpdate moves the cursor to the pointer. While the static interactable flag is
 * true, LateUpdate also passes presses and releases to the current tool's handler. Each stroke,
 * stamp or fill is tied to the character at Character.currentCharacterIndex and pushed onto its
 * History with a sorting order. The currentSortingOrder and lastPartSortingOrder counters keep new
 * strokes drawn above recoloured parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Counts lines begun; LineFeatureOnClickBegan raises it, and Start and
    /// CleanCurrentCharacterScreen set it back to zero.
    /// </summary>
    private int linesCount;

    public GameObject cursor;
    public GameObject linePrefab;
    public GameObject stampPrefab;

    /// <summary>
    /// The stroke being drawn right now; it is set on press and cleared on release, and a point is
    /// added to it each frame while it is set.
    /// </summary>
    private Line currentLine;

    public Transform drawingArea;
    public Transform toolContentsParent;

    /// <summary>
    /// Shared across instances; LateUpdate ignores input while this is false, Start clears it, and
    /// HandleInput clears it on left mouse release.
    /// </summary>
    public static bool interactable;
    /// <summary>
    /// Shared flag that Start resets to false.
    /// </summary>
    public static bool clickDownOnDrawArea;

    /// <summary>
    /// Captured in Start from the cursor's scale as placed in the scene, and restored on every
    /// release.
    /// </summary>
    private Vector3 cursorDefaultSize;
    /// <summary>
    /// Default scale divided by 1.2, so a scale of (1.2, 1.2, 1) becomes (1, 1, 0.833) while
    /// pressing.
    /// </summary>
    private Vector3 cursorClickSize;

    public Sprite arrowSprite;
    [HideInInspector]
    public Sprite currentCursorSprite;

    public Tool currentTool;

    [HideInInspector]
    public Tool[] tools;

    [HideInInspector]
    public ToolContent currentToolContent;

    /// <summary>
    /// Its value is multiplied by the tool's lineThicknessFactor to give the line width.
    /// </summary>
    public ThicknessSize currentThickness;
    public Image[] thicknessSizeImages;

    /// <summary>
    /// Looked up in Awake and shared through a static field.
    /// </summary>
    public static UIEvents uiEvents;

    /// <summary>
    /// Found by the object name "PaintCamera" in Awake; it turns screen pointer positions into
    /// world positions.
    /// </summary>
    private Camera paintCamera;

    /// <summary>
    /// Subtracted from the pointer's world position to place the cursor body.
    /// </summary>
    [SerializeField]
    private Vector3 Body_Offset;
    /// <summary>
    /// Subtracted from the pointer's world position to place each new line point, so strokes come
    /// from the nib rather than the body.
    /// </summary>
    [SerializeField]
    private Vector3 Nib_Offset;
    public Transform uguiShieldTrans;

    /// <summary>
    /// Camera handed to the screenshot capture in SavePicButtonClick.
    /// </summary>
    public Camera targetCamera;

    // 背景色记录
    private Dictionary<int, ColorInfo> BgColors;

    /// <summary>
    /// Background sprite that a fill outside any character part recolours.
    /// </summary>
    public SpriteRenderer drawingAreaImage;

    /// <summary>
    /// The background colour of one character plus the sorting order the background had when that
    /// colour was set.
    /// </summary>
    public struct ColorInfo
    {
        public Color color;
        public int CurrentOrder;
        public ColorInfo(Color c, int order)
        {
            color = c;
            CurrentOrder = order;
        }
    }

    /// <summary>
    /// BgColors must exist before the fill and character-switch code use it. Drawing contents are
    /// built here so they already exist when Start loads the current character.
    /// </summary>
    private void Awake()
    {
        BgColors = new Dictionary<int, ColorInfo>();

        // GameObject.Find only finds active objects, so the paint camera object must be active at
        // load.
        paintCamera = GameObject.Find("PaintCamera").GetComponent<Camera>();
        uiEvents = FindObjectOfType(typeof(UIEvents)) as UIEvents;
        InstantiateDrawingContents();
    }

    void Start()
    {
        if (EventSystem.current != null)
        {
            // Sets the drag threshold to half a centimetre in pixels, since dpi / 2.54 is pixels
            // per centimetre. At 320 dpi that is 0.5 * 320 / 2.54 = 62.99, cast down to 62. If
            // Screen.dpi reports 0, the threshold becomes 0.
            EventSystem.current.pixelDragThreshold = (int)(0.5f * Screen.dpi / 2.54f);

        }
        // The panel holding the tool content buttons takes its horizontal offsets from the
        // RectTransform of the CanvasScaler above it. Its top offset is fixed at 190 and its
        // bottom offset at -10.
        RectTransform pRectTrans = toolContentsParent.parent.GetComponent<RectTransform>();
        RectTransform drawCanvasContentView = toolContentsParent.GetComponentInParent<CanvasScaler>().GetComponent<RectTransform>();
        pRectTrans.offsetMax = new Vector2(drawCanvasContentView.offsetMax.x, 190);
        pRectTrans.offsetMin = new Vector2(drawCanvasContentView.offsetMin.x, -10);

        // Gathers every active Tool in the scene; later loops over tools use this array.
        tools = FindObjectsOfType<Tool>();

        cursorDefaultSize = cursor.transform.localScale;
        cursorClickSize = cursorDefaultSize / 1.2f;

        interactable = false;
        clickDownOnDrawArea = false;
        linesCount = 0;

        // Hides the cursor object until a tool cursor is shown.
        ChangeCursorToArrow();

        if (currentTool != null)
        {
            currentTool.EnableSelection();

            // This runs before InstantiateToolsContents, so contents still refers to each tool's
            // authored entries. A tool whose button is not its cursor shows the sprite of its
            // entry at the shared selectedContentIndex, if that index is in range.
            foreach (Tool pTool in tools)
            {
                if (pTool.contents.Count != 0 && Tool.selectedContentIndex >= 0 && Tool.selectedContentIndex < pTool.contents.Count && pTool.useAsCursor == false)
                {
                    pTool.GetComponent<Image>().sprite = pTool.contents[Tool.selectedContentIndex].GetComponent<Image>().sprite;

                }
            }
        }
        // Rebuilding replaces each tool's contents with clones under toolContentsParent.
        // ShowCurrentToolContents then picks the selected one, so this order is required.
        InstantiateToolsContents();
        ShowCurrentToolContents();
        string endanimation_name = string.Empty;
        // Maps the scene the player came from to a character icon name. Any scene not listed
        // leaves the name empty.
        switch (GameData.SharedData.targetSceneIdToPainting)
        {
            case GameSceneId.Dress:
                {
                    endanimation_name = "dressup";
                }
                break;
            case GameSceneId.Feed:
                {
                    endanimation_name = "puppyfood";
                }
                break;
            case GameSceneId.Bedroom:
                {
                    endanimation_name = "puppysleep";
                }
                break;
            case GameSceneId.Bathroom:
                {
                    endanimation_name = "puppyshower";
                }
                break;
            case GameSceneId.Clinic:
                {
                    endanimation_name = "puppysick";
                }
                break;
            case GameSceneId.Race:
                {
                    endanimation_name = "puppyflower";
                }
                break;
            case GameSceneId.Park:
                {
                    endanimation_name = "puppyball";
                }
                break;
        }
        // True only when the switch above found a name; it later suppresses the character
        // selection dialog.
        this.enterFromSpecialScene = !string.IsNullOrEmpty(endanimation_name);
        var characters = CharactersCanvas.allCharacterIcons;

        // Uses the icon's position in allCharacterIcons, or 0 when that name or list is missing.
        // For example, arriving from Bedroom with "puppysleep" at position 3 gives index 3.
        int animation_index = (this.enterFromSpecialScene && characters != null) ? (characters.Contains(endanimation_name) ? characters.IndexOf(endanimation_name) : 0) : 0;

        //Because now not support two animation in one scene, so use this to notify actual index
        Character.currentCharacterIndex = animation_index;

        // Shows the chosen character and its drawing container, and sets the order label.
        LoadCurrentCharacter();
        CharactersCanvas.instance.characterOrder.gameObject.SetActive(true);
        // Runs as a coroutine so the dialog decision waits until the end of the first frame.
        StartCoroutine(InitSelectCharacterUI());
    }

    void LateUpdate()
    {
        // The cursor follows the pointer every frame, even while input is ignored.
        DrawCursor(GetCurrentToolBodyPos());

        if (!interactable)
        {
            return;
        }

        if (currentTool == null)
        {
            return;
        }

        // HandleInput runs before the feature handler, so on a release frame the handler below
        // still runs its release step even though interactable has just been cleared.
        HandleInput();

        // Any feature other than Line, Stamp or Fill does nothing on input.
        if (currentTool.feature == Tool.ToolFeature.Line)
        {
            UseLineFeature();
        }
        else if (currentTool.feature == Tool.ToolFeature.Stamp)
        {
            UseStampFeature();
        }
        else if (currentTool.feature == Tool.ToolFeature.Fill)
        {
            UseFillFeature();
        }
    }

    /// <summary>
    /// Unsubscribes ChangeCharacter from the character selection buttons.
    /// </summary>
    public void CleanGameManager()
    {
        DestroySelectCharacterUI();
    }

    /// <summary>
    /// Tears down the shared objects this screen uses: characters are hidden, and the characters
    /// canvas and every drawing container are destroyed. DrawCanvas is destroyed and the character
    /// index goes back to 0 only when DrawCanvas exists.
    /// </summary>
    void OnDestroy()
    {
        foreach (Transform pTrans in CharactersCanvas.instance.characters)
        {
            if (pTrans != null)
            {
                pTrans.gameObject.SetActive(false);
            }
        }
        if (CharactersCanvas.instance != null)
        {
            Destroy(CharactersCanvas.instance.gameObject);
            CharactersCanvas.instance = null;

        }

        foreach (DrawingContents pDC in Area.charactersDrawingContents)
        {
            if (pDC != null)
            {
                Destroy(pDC.gameObject);
            }
        }

        if (DrawCanvas.instance != null)
        {
            Destroy(DrawCanvas.instance.gameObject);
            Character.currentCharacterIndex = 0;

            DrawCanvas.instance = null;
        }

        // The static list must be empty for InstantiateDrawingContents to rebuild containers the
        // next time this screen loads.
        Area.charactersDrawingContents.Clear();
    }

    private void HandleInput()
    {
        // Left and right arrow keys cycle characters on non-mobile platforms only.
        if (!Application.isMobilePlatform)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                NextCharacter();
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                PreviousCharacter();
            }
        }

        // Releasing the left button ends interaction until interactable is set true again.
        if (Input.GetMouseButtonUp(0))
        {
            interactable = false;
        }
    }

    /// <summary>
    /// Returns the pointer position in world space at z = 0. On mobile it uses only the first
    /// touch.
    /// </summary>
    private Vector3 GetCurrentPlatformClickPosition()
    {
        Vector3 pos = Vector3.zero;

        if (Application.isMobilePlatform)
        {
            if (Input.touchCount != 0)
            {
                pos = Input.GetTouch(0).position;
            }
            else
            {
                // With no touch on mobile, the screen point (-100, -100, -100) is used, which is
                // off screen, so the cursor is placed outside the visible area.
                pos = -Vector3.one * 100;
            }
        }
        else
        {
            pos = Input.mousePosition;
        }

        // ScreenToWorldPoint reads z as a distance from the camera; z is then zeroed so everything
        // drawn lies on one plane.
        pos = paintCamera.ScreenToWorldPoint(pos);
        pos.z = 0;
        return pos;
    }
    /// <summary>
    /// Where the cursor sprite is drawn.
    /// </summary>
    private Vector3 GetCurrentToolBodyPos()
    {
        return GetCurrentPlatformClickPosition() - Body_Offset;
    }
    /// <summary>
    /// Where line points are added.
    /// </summary>
    private Vector3 GetCurrentToolNibPos()
    {
        return GetCurrentPlatformClickPosition() - Nib_Offset;
    }
    /// <summary>
    /// Only Began and Ended phases start or end a stroke, whether from a touch or from the left
    /// mouse button.
    /// </summary>
    private void UseLineFeature()
    {
        if (Application.isMobilePlatform)
        {
            if (Input.touchCount != 0)
            {
                Touch pTouches = Input.GetTouch(0);
                if (pTouches.phase == TouchPhase.Began)
                {
                    LineFeatureOnClickBegan();
                }
                else if (pTouches.phase == TouchPhase.Ended)
                {
                    LineFeatureOnClickReleased();
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                LineFeatureOnClickBegan();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                LineFeatureOnClickReleased();
            }
        }

        // Adds a point every frame while a stroke is open, including the press frame itself. On
        // the release frame currentLine is already null, so no point is added.
        if (currentLine != null)
        {
            currentLine.AddPoint(GetCurrentToolNibPos());
        }
    }

    /// <summary>
    /// Starts a stroke under the current character's container and records it in that container's
    /// History.
    /// </summary>
    private void LineFeatureOnClickBegan()
    {
        SetCursorClickSize();

        GameObject pLineObject = Instantiate(linePrefab, Vector3.zero, Quaternion.identity);
        // Parenting to the container ties the line to the current character, so it is hidden with
        // it and destroyed by CleanCurrentCharacterScreen.
        pLineObject.transform.SetParent(Area.charactersDrawingContents[Character.currentCharacterIndex].transform);
        pLineObject.name = "Line";

        currentLine = pLineObject.GetComponent<Line>();

        linesCount++;

        //Adding the line to history

        Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder++;
        // Keeps the new stroke above the last recoloured part or background. For example, with a
        // current order of 4 and a last part order of 7, the increment gives 5, which is not above
        // 7, so the order becomes 8.
        if (Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder <= Area.charactersDrawingContents[Character.currentCharacterIndex].lastPartSortingOrder)
        {
            Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder = Area.charactersDrawingContents[Character.currentCharacterIndex].lastPartSortingOrder + 1;
        }

        // An Object history element keeps the line's transform and sorting order so History can
        // undo it.
        History.Element pElement = new History.Element();
        pElement.transform = pLineObject.transform;
        pElement.type = History.Element.EType.Object;
        pElement.sortingOrder = Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder;

        Area.charactersDrawingContents[Character.currentCharacterIndex].GetComponent<History>().AddToPool(pElement);

        currentLine.SetSortingOrder(Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder);
        // Copies the tool's material, dot sprite, paint-line flag and dot scale factors onto the
        // line before any points are added.
        currentLine.SetMaterial(currentTool.drawMaterial);
        currentLine.SetDotSprite(currentTool.lineDotSprite);
        currentLine.createPaintLines = currentTool.createPaintLines;
        currentLine.SetDotScaleFactors(currentTool.lineDotScaleFactor);


        // The colour is applied only when a content is selected; otherwise the line keeps the
        // prefab's colour.
        if (currentToolContent != null)
        {
            currentLine.SetColor(currentToolContent.value);
        }

        if (currentThickness != null)
        {
            // Start and end widths are both thickness times the tool factor. For example,
            // thickness 2 with factor 0.05 gives 0.1 at both ends.
            currentLine.SetWidth(currentThickness.value * currentTool.lineThicknessFactor, currentThickness.value * currentTool.lineThicknessFactor);
        }
    }

    /// <summary>
    /// For tools that do not create dots, a stroke of two or fewer points is treated as a tap. The
    /// sorting order goes down by one, the last history entry is removed and the line is destroyed.
    /// </summary>
    private void LineFeatureOnClickReleased()
    {
        if (currentLine != null && currentTool.createLineDots == false)
        {
            if (currentLine.GetPointsCount() <= 2)
            {
                Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder--;
                Area.charactersDrawingContents[Character.currentCharacterIndex].GetComponent<History>().RemoveLastElement();
                Destroy(currentLine.gameObject);
            }
        }

        // The cursor returns to its default size whether or not the stroke was kept.
        SetCursorDefaultSize();

        currentLine = null;
    }

    /// <summary>
    /// Same press and release routing as the line feature. Stamps act once on press and add nothing
    /// per frame.
    /// </summary>
    private void UseStampFeature()
    {
        if (Application.isMobilePlatform)
        {
            if (Input.touchCount != 0)
            {
                Touch pTouches = Input.GetTouch(0);
                if (pTouches.phase == TouchPhase.Began)
                {
                    StampFeatureOnClickBegan();
                }
                else if (pTouches.phase == TouchPhase.Ended)
                {
                    StampFeatureOnClickReleased();
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                StampFeatureOnClickBegan();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                StampFeatureOnClickReleased();
            }
        }
    }

    /// <summary>
    /// Places one stamp at the pointer and records it in History with the next sorting order.
    /// </summary>
    private void StampFeatureOnClickBegan()
    {
        SetCursorClickSize();

        // Uses the raw pointer position, not the nib or body offset.
        GameObject pStampObject = Instantiate(stampPrefab, GetCurrentPlatformClickPosition(), Quaternion.identity);
        pStampObject.name = "Stamp";
        pStampObject.transform.SetParent(Area.charactersDrawingContents[Character.currentCharacterIndex].transform);
        // The integer overload of Random.Range excludes its upper bound, so the tilt is a whole
        // number of degrees from -15 to 14.
        pStampObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(-15, 15)));

        //Adding the stamp to history

        Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder++;
        // Same clamp as for lines, so the stamp is drawn above the highest recoloured part or
        // background.
        if (Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder <= Area.charactersDrawingContents[Character.currentCharacterIndex].lastPartSortingOrder)
        {
            Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder = Area.charactersDrawingContents[Character.currentCharacterIndex].lastPartSortingOrder + 1;
        }

        History.Element pElement = new History.Element();
        pElement.transform = pStampObject.transform;
        pElement.type = History.Element.EType.Object;
        pElement.sortingOrder = Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder;

        Area.charactersDrawingContents[Character.currentCharacterIndex].GetComponent<History>().AddToPool(pElement);

        SpriteRenderer pSpriteRenderer = pStampObject.GetComponent<SpriteRenderer>();

        if (pSpriteRenderer != null)
        {
            // The sound plays only when the tool has a clip and music is on.
            if (currentTool.audioClip != null && GameMainController.SharedController.MusicIsOn)
            {
                CommonUtil.PlayOneShotClipAt(currentTool.audioClip, Vector3.zero, 1);
            }
            // The stamp sprite is the image on the selected content's mainSprite. The renderer's
            // order is set to match the order recorded in History.
            pSpriteRenderer.sprite = currentToolContent.mainSprite.GetComponent<Image>().sprite;
            pSpriteRenderer.sortingOrder = Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder;
        }
    }

    private void StampFeatureOnClickReleased()
    {
        SetCursorDefaultSize();
    }

    /// <summary>
    /// Same press and release routing as the other features; the fill acts once on press.
    /// </summary>
    private void UseFillFeature()
    {
        if (Application.isMobilePlatform)
        {
            if (Input.touchCount != 0)
            {
                Touch pTouches = Input.GetTouch(0);
                if (pTouches.phase == TouchPhase.Began)
                {
                    FillFeatureOnClickBegan();
                }
                else if (pTouches.phase == TouchPhase.Ended)
                {
                    FillFeatureOnClickReleased();
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                FillFeatureOnClickBegan();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                FillFeatureOnClickReleased();
            }
        }
    }

    /// <summary>
    /// Recolours a character part or the background under the pointer and records the change in
    /// History.
    /// </summary>
    private void FillFeatureOnClickBegan()
    {
        SetCursorClickSize();

        // A raycast with a zero direction acts as a point test at the pointer position.
        RaycastHit2D pHitInfo = Physics2D.Raycast(GetCurrentPlatformClickPosition(), Vector2.zero);

        if (pHitInfo.collider != null)
        {
            CharacterPart pCharacterPart = pHitInfo.collider.GetComponent<CharacterPart>();

            if (pCharacterPart != null)
            {
                SpriteRenderer pSpriteRenderer = pHitInfo.collider.GetComponent<SpriteRenderer>();

                if (pSpriteRenderer != null)
                {
                    if (currentTool.audioClip != null && GameMainController.SharedController.MusicIsOn)
                    {
                        CommonUtil.PlayOneShotClipAt(currentTool.audioClip, Vector3.zero, 1);
                    }

                    // A click with the same colour changes nothing and adds no history entry,
                    // although the sound has already played.
                    if (pCharacterPart.targetColor != currentToolContent.value)
                    {
                        pCharacterPart.SetColor(currentToolContent.value);
                        Area.charactersDrawingContents[Character.currentCharacterIndex].characterPartsColors[pHitInfo.collider.name] = currentToolContent.value;
                        // Lifts the part above every stroke drawn so far, keeping its own offset.
                        // For example, a current order of 5 and an initial order of 2 give 5 + 1 +
                        // 2 = 8.
                        pSpriteRenderer.sortingOrder = Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder + 1 + pCharacterPart.initialSortingOrder;

                        // The new colour and order are stored under the collider's name.
                        // lastPartSortingOrder then becomes 8, so the next line or stamp gets at
                        // least 9.
                        Area.charactersDrawingContents[Character.currentCharacterIndex].characterPartsSortingOrder[pHitInfo.collider.name] = pSpriteRenderer.sortingOrder;
                        Area.charactersDrawingContents[Character.currentCharacterIndex].lastPartSortingOrder = pSpriteRenderer.sortingOrder;

                        History.Element pElement = new History.Element();
                        pElement.transform = pHitInfo.collider.transform;
                        pElement.type = History.Element.EType.Color;
                        pElement.color = currentToolContent.value;
                        pElement.sortingOrder = pSpriteRenderer.sortingOrder;
                        Area.charactersDrawingContents[Character.currentCharacterIndex].GetComponent<History>().AddToPool(pElement);
                    }
                }
            }
        }
        else
        {
            // Nothing was hit, so the background is filled instead. A collider without a
            // CharacterPart, or without a SpriteRenderer, gets no fill at all.
            if (drawingAreaImage.color != currentToolContent.value)
            {
                drawingAreaImage.color = currentToolContent.value;
                // The background goes one above the current drawing order, so it covers earlier
                // strokes. Later strokes are clamped above it.
                drawingAreaImage.sortingOrder = Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder + 1;
                Area.charactersDrawingContents[Character.currentCharacterIndex].lastPartSortingOrder = drawingAreaImage.sortingOrder;
                // Saves the colour and order for this character so ChangeCharacter can restore
                // them.
                setBgcolor(Character.currentCharacterIndex, new ColorInfo(currentToolContent.value, drawingAreaImage.sortingOrder));

                History.Element pElement = new History.Element();
                pElement.transform = drawingAreaImage.transform;
                pElement.type = History.Element.EType.BgColor;
                pElement.color = currentToolContent.value;
                // The recorded order equals the order just given to the background.
                pElement.sortingOrder = Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder + 1;
                Area.charactersDrawingContents[Character.currentCharacterIndex].GetComponent<History>().AddToPool(pElement);
            }

        }

    }

    private void FillFeatureOnClickReleased()
    {
        SetCursorDefaultSize();
    }

    /// <summary>
    /// Does nothing when no cursor object is set.
    /// </summary>
    void DrawCursor(Vector3 clickPosition)
    {
        if (cursor == null)
        {
            return;
        }

        cursor.transform.position = clickPosition;
    }

    public void SetCursorDefaultSize()
    {
        cursor.transform.localScale = cursorDefaultSize;
    }

    public void SetCursorClickSize()
    {
        cursor.transform.localScale = cursorClickSize;
    }

    public void SetCursorSprite(Sprite sprite)
    {
        cursor.GetComponent<SpriteRenderer>().sprite = sprite;
    }

    /// <summary>
    /// Only hides the cursor object; its sprite is left as is.
    /// </summary>
    public void ChangeCursorToArrow()
    {
        cursor.SetActive(false);
    }

    /// <summary>
    /// Shows the cursor with currentCursorSprite, turned by the current tool's cursorRotation in
    /// degrees about z.
    /// </summary>
    public void ChangeCursorToCurrentSprite()
    {
        if (currentTool == null)
        {
            return;
        }
        cursor.SetActive(true);
        cursor.GetComponent<SpriteRenderer>().sprite = currentCursorSprite;
        cursor.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, currentTool.cursorRotation));
    }

    /// <summary>
    /// Tints every thickness image with the selected content's colour at full alpha, so a
    /// half-transparent roller colour still shows solid. The image belonging to currentThickness is
    /// selected again, matched by game object instance ID.
    /// </summary>
    public void ChangeThicknessSizeColor()
    {
        if (currentToolContent == null)
        {
            Debug.Log("currentToolContent is undefined");
            return;
        }

        if (thicknessSizeImages != null)
        {
            Color c = currentToolContent.value;
            c.a = 1.0f;

            foreach (Image pImage in thicknessSizeImages)
            {
                pImage.color = c;

                if (pImage.gameObject.GetInstanceID() == currentThickness.gameObject.GetInstanceID())
                {
                    currentThickness.EnableSelection();
                }
            }
        }
    }

    /// <summary>
    /// Runs only when the shared list is empty and characters exist, so the containers survive
    /// reloads until OnDestroy clears the list. Each non-null character gets an inactive container
    /// named after it, holding a DrawingContents and a History, parented to drawingArea at the
    /// origin.
    /// </summary>
    private void InstantiateDrawingContents()
    {
        if (Area.charactersDrawingContents.Count == 0 && CharactersCanvas.instance.characters.Count != 0)
        {
            foreach (Transform pTransform in CharactersCanvas.instance.characters)
            {
                if (pTransform == null)
                {
                    continue;
                }

                GameObject pCharacterPartsContainer = new GameObject(pTransform.name + " Contents");
                DrawingContents pDrawingContents = pCharacterPartsContainer.AddComponent(typeof(DrawingContents)) as DrawingContents;
                pCharacterPartsContainer.AddComponent(typeof(History));
                pCharacterPartsContainer.transform.SetParent(drawingArea);
                pCharacterPartsContainer.transform.position = Vector3.zero;
                pCharacterPartsContainer.transform.localScale = Vector3.one;

                pCharacterPartsContainer.SetActive(false);

                // Records the starting colour and sorting order of each child under "Parts" that
                // has both a CharacterPart and a SpriteRenderer, keyed by the part's name.
                Transform pCharacterParts = pTransform.Find("Parts");

                if (pCharacterParts != null)
                {
                    foreach (Transform pPart in pCharacterParts)
                    {
                        if (pPart.GetComponent<CharacterPart>() != null)
                        {
                            if (pPart.GetComponent<SpriteRenderer>() != null)
                            {
                                pDrawingContents.characterPartsColors.Add(pPart.name, pPart.GetComponent<SpriteRenderer>().color);

                                pDrawingContents.characterPartsSortingOrder.Add(pPart.name, pPart.GetComponent<SpriteRenderer>().sortingOrder);
                            }
                        }
                    }
                }



                // The container's position in this list is the index
                // Character.currentCharacterIndex uses everywhere else.
                Area.charactersDrawingContents.Add(pDrawingContents);
            }
        }
    }

    /// <summary>
    /// Rebuilds every tool content button under toolContentsParent. Old children are destroyed
    /// first; Destroy takes effect at the end of the frame.
    /// </summary>
    public void InstantiateToolsContents()
    {
        if (toolContentsParent == null)
        {
            return;
        }

        foreach (Transform pTransform in toolContentsParent)
        {
            Destroy(pTransform.gameObject);
        }

        foreach (Tool pTool in tools)
        {
            Vector3 rotation = new Vector3(0, 0, pTool.contentRotation);
            Vector2 child_cell_size = pTool.sliderContentsCellSize;

            // Eraser and Stamp tools clone each of their own entries. Entries that are null or
            // have no ToolContent are skipped.
            if (pTool.type == Tool.ToolType.Eraser || pTool.type == Tool.ToolType.Stamp)
            {
                for (int i = 0; i < pTool.contents.Count; i++)
                {
                    if (pTool.contents[i] == null || pTool.contents[i].GetComponent<ToolContent>() == null)
                    {
                        continue;
                    }

                    GameObject pToolContent = Instantiate(pTool.contents[i].gameObject, Vector3.zero, Quaternion.identity);
                    pToolContent.name = pTool.contents[i].name;
                    pToolContent.transform.SetParent(toolContentsParent);
                    pToolContent.transform.localScale = Vector3.one;
                    pToolContent.transform.localPosition = Vector3.zero;
                    ToolContent pToolContentManager = pToolContent.GetComponent<ToolContent>();
                    pToolContentManager.selfName = pToolContent.name;
                    // rvName joins the tool type and the content name, for example "Stamp_"
                    // followed by the content's name.
                    pToolContentManager.rvName = pTool.type.ToString() + "_" + pToolContent.name;
                    pToolContentManager.targetToolType = pTool.type;

                    if (pToolContentManager)
                    {
                        pToolContentManager.RotationSelf(rotation, child_cell_size);
                    }
                    else
                    {
                        pToolContent.transform.rotation = Quaternion.Euler(rotation);
                    }
                    pToolContentManager.gameManage = this;

                    Button pButton = pToolContent.GetComponent<Button>();

                    if (pButton != null)
                    {
                        // pToolContentManager is declared inside the loop, so each button's
                        // listener calls its own content.
                        pButton.onClick.AddListener(() => { pToolContentManager.OnItemClick(); });
                    }

                    // Only the current tool's contents start visible.
                    pToolContent.SetActive(false);
                    if (currentTool != null)
                    {
                        if (currentTool.GetInstanceID() == pTool.GetInstanceID())
                        {
                            pToolContent.SetActive(true);
                        }
                        pToolContent.GetComponent<ToolContent>().Index = i;
                    }

                    // The tool's list now points at the clone, so later code works on the
                    // instances, not the originals.
                    pTool.contents[i] = pToolContent.transform;
                }
            }
            else
            {
                // Other tools use their first entry as a template, cloned once for each entry in
                // ColorDatas.Datas, in that order.
                List<ColorData> datas = ColorDatas.Datas;
                if (pTool.contents.Count <= 0 || pTool.contents[0] == null)
                {
                    return;
                }
                for (int i = 0; i < datas.Count; i++)
                {
                    GameObject pToolContent = Instantiate(pTool.contents[0].gameObject, Vector3.zero, Quaternion.identity);
                    pToolContent.name = datas[i].name;
                    pToolContent.transform.SetParent(toolContentsParent);
                    pToolContent.transform.localScale = Vector3.one;
                    pToolContent.transform.localPosition = Vector3.zero;
                    pToolContent.transform.rotation = Quaternion.Euler(rotation);
                    ToolContent pToolContentManager = pToolContent.GetComponent<ToolContent>();
                    // PaintRoller colours are set to half alpha; other tools keep the data colour
                    // as given.
                    if (pTool.type == Tool.ToolType.PaintRoller)
                    {
                        Color c = datas[i].color;
                        c.a = 0.5f;
                        pToolContentManager.value = c;
                    }
                    else
                    {
                        pToolContentManager.value = datas[i].color;
                    }
                    // Unlock state comes from the colour data. Index matches the data position,
                    // which UnLockColorByID relies on.
                    pToolContentManager.mIsUnlocked = datas[i].isUnLock;
                    pToolContentManager.Index = i;
                    pToolContentManager.selfName = pToolContent.name;
                    pToolContentManager.rvName = pTool.type.ToString() + "_" + pToolContent.name;
                    pToolContentManager.targetToolType = pTool.type;
                    pToolContent.name = pToolContentManager.selfName;
                    pToolContentManager.gameManage = this;
                    Button pButton = pToolContent.GetComponent<Button>();

                    if (pButton != null)
                    {
                        pButton.onClick.AddListener(() => { pToolContentManager.OnItemClick(); });
                    }

                    pToolContent.SetActive(false);

                    if ((currentTool != null) && (currentTool.GetInstanceID() == pTool.GetInstanceID()))
                    {
                        pToolContent.SetActive(true);
                    }

                    // The list is overwritten in place and grown as needed, so afterwards it holds
                    // at least one clone per colour.
                    if (pTool.contents.Count > i)
                    {
                        pTool.contents[i] = pToolContent.transform;
                    }
                    else
                    {
                        pTool.contents.Add(pToolContent.transform);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 解锁某一颜色，对应地解锁所有画笔的颜色选项
    /// </summary>
    /// <param name="id">color table in ColorDatas.cs </param>
    public void UnLockColorByID(int id)
    {
        // Does nothing while the current tool is a Stamp type. Otherwise it marks content number
        // id unlocked on every tool whose feature is not Stamp. For example, id 3 needs at least 4
        // contents and sets contents[3], which is colour 3 in ColorDatas order.
        if (this.currentTool.type == Tool.ToolType.Stamp) return;
        foreach (var tool in this.tools)
        {
            if (tool.feature == Tool.ToolFeature.Stamp) continue;
            if (tool.contents == null || tool.contents.Count < id + 1) continue;
            ToolContent cm = tool.contents[id].GetComponent<ToolContent>();
            if (cm)
            {
                cm.mIsUnlocked = true;
            }
        }
    }

    /// <summary>
    /// Lays out and selects the current tool's contents, and sets currentToolContent and the cursor
    /// sprite.
    /// </summary>
    public void ShowCurrentToolContents()
    {
        if (currentTool == null)
        {
            Debug.Log("Current tool is undefined");
            return;
        }

        if (toolContentsParent == null)
        {
            return;
        }

        GridLayoutGroup pToolContentsLayout = toolContentsParent.GetComponent<GridLayoutGroup>();
        // The grid takes its cell size and spacing from the current tool, since tools use
        // differently sized buttons.
        pToolContentsLayout.cellSize = currentTool.sliderContentsCellSize;
        pToolContentsLayout.spacing = currentTool.sliderContentsSpacing;

        // The shared index falls back to 0 when it is out of range for this tool, or when the
        // content it points to is locked.
        if (currentTool.contents.Count <= Tool.selectedContentIndex)
        {
            Tool.selectedContentIndex = 0;
        }

        if ((currentTool.contents.Count >= 1) && (currentTool.contents[Tool.selectedContentIndex] != null) && (currentTool.contents[Tool.selectedContentIndex].GetComponent<ToolContent>() != null))
        {
            if (currentTool.contents[Tool.selectedContentIndex].GetComponent<ToolContent>().mIsUnlocked == false)
            {
                Tool.selectedContentIndex = 0;
            }
        }

        for (int i = 0; i < currentTool.contents.Count; i++)
        {
            if (currentTool.contents[i] == null || currentTool.contents[i].GetComponent<ToolContent>() == null)
            {
                continue;
            }

            // Every valid content is shown, its lock display is refreshed, and it is deselected.
            // Only the entry at selectedContentIndex is then selected and becomes
            // currentToolContent.
            currentTool.contents[i].gameObject.SetActive(true);
            currentTool.contents[i].GetComponent<ToolContent>().ReShowLockState();
            ToolContent pToolContent = currentTool.contents[i].GetComponent<ToolContent>();
            pToolContent.DisableSelection();

            if (Tool.selectedContentIndex == i)
            {
                pToolContent.EnableSelection();
                if (!currentTool.useAsCursor)
                {
                    currentCursorSprite = currentTool.contents[i].GetComponent<Image>().sprite;
                }
                currentToolContent = pToolContent;
            }
        }

        // The cursor sprite ends up as the tool's own button image, whatever the loop set above.
        currentCursorSprite = currentTool.GetComponent<Image>().sprite;

        // Retints the thickness images to match the content just selected.
        ChangeThicknessSizeColor();

        // Each call moves the contents panel 1000 units along x in world position, and the shift
        // adds up over repeated calls.
        toolContentsParent.GetComponent<RectTransform>().position += new Vector3(1000, 0, 0);
    }

    #region Character Selection

    /// <summary>
    /// Set in Start from the scene the player came from.
    /// </summary>
    private bool enterFromSpecialScene;

    /// <summary>
    /// Subscribes ChangeCharacter to every active character button, then waits for the end of the
    /// frame.
    /// </summary>
    System.Collections.IEnumerator InitSelectCharacterUI()
    {
        foreach (SelectCharacterItemButton item in FindObjectsOfType<SelectCharacterItemButton>())
        {
            item.selectCharacterEvent += this.ChangeCharacter;
        }
        yield return new WaitForEndOfFrame();
        //complete we reset the parameter
        GameData.SharedData.targetSceneIdToPainting = GameSceneId.Non;
        //if enter from special scene, just return
        if (enterFromSpecialScene) yield break;

        // The selection dialog is shown only on a normal entry, since a special entry has already
        // picked its character.
        var sct = FindObjectOfType<SelectCharacterDialog>();
        if (sct != null)
        {
            sct.Show();
        }
        yield break;
    }
    /// <summary>
    /// Unsubscribes from the buttons; FindObjectsOfType returns only active objects, so inactive
    /// buttons keep the handler.
    /// </summary>
    void DestroySelectCharacterUI()
    {
        foreach (SelectCharacterItemButton item in FindObjectsOfType<SelectCharacterItemButton>())
        {
            item.selectCharacterEvent -= this.ChangeCharacter;
        }
    }


    /// <summary>
    /// Writes the one-based position over the total, so index 0 of 5 characters shows "1/5".
    /// </summary>
    public void SetCharacterOrder()
    {
        if (CharactersCanvas.instance.characters == null)
        {
            return;
        }

        if (CharactersCanvas.instance.characterOrder == null)
        {
            return;
        }

        CharactersCanvas.instance.characterOrder.text = (Character.currentCharacterIndex + 1) + "/" + CharactersCanvas.instance.characters.Count;
    }

    /// <summary>
    /// Uses the content colour as is, including a PaintRoller's half alpha.
    /// </summary>
    public void SetCharacterOrderColor()
    {
        if (CharactersCanvas.instance.characterOrder == null)
        {
            return;
        }

        if (currentToolContent != null)
        {
            CharactersCanvas.instance.characterOrder.color = currentToolContent.value;
        }
    }

    /// <summary>
    /// Ignores an index outside the character list. Otherwise it shows the character and its
    /// drawing container with the same index, and refreshes the undo and redo buttons from that
    /// container's History.
    /// </summary>
    public void LoadCurrentCharacter()
    {
        if (CharactersCanvas.instance.characters == null)
        {
            return;
        }

        if (Character.currentCharacterIndex < 0 || Character.currentCharacterIndex >= CharactersCanvas.instance.characters.Count)
        {
            return;
        }

        SetCharacterOrder();
        SetCharacterOrderColor();
        CharactersCanvas.instance.characters[Character.currentCharacterIndex].gameObject.SetActive(true);

        Area.charactersDrawingContents[Character.currentCharacterIndex].gameObject.SetActive(true);
        Area.charactersDrawingContents[Character.currentCharacterIndex].GetComponent<History>().CheckUnDoRedoButtonsStatus();
    }

    /// <summary>
    /// Hides the current character and its container, then moves forward, wrapping from the last
    /// index to 0. The background colour is not changed here.
    /// </summary>
    public void NextCharacter()
    {
        if (CharactersCanvas.instance.characters == null)
        {
            return;
        }

        CharactersCanvas.instance.characters[Character.currentCharacterIndex].gameObject.SetActive(false);

        Area.charactersDrawingContents[Character.currentCharacterIndex].gameObject.SetActive(false);

        if (Character.currentCharacterIndex + 1 >= CharactersCanvas.instance.characters.Count)
        {
            Character.currentCharacterIndex = 0;
        }
        else
        {
            Character.currentCharacterIndex++;
        }

        LoadCurrentCharacter();
    }

    /// <summary>
    /// Ignores a request for the character already shown.
    /// </summary>
    public void ChangeCharacter(int index)
    {
        if (CharactersCanvas.instance.characters == null)
        {
            return;
        }
        if (Character.currentCharacterIndex == index)
        {
            return;
        }
        CharactersCanvas.instance.characters[Character.currentCharacterIndex].gameObject.SetActive(false);

        Area.charactersDrawingContents[Character.currentCharacterIndex].gameObject.SetActive(false);

        Character.currentCharacterIndex = index;
        // Restores the background this character last had, or white at order -3 when none was
        // stored.
        this.drawingAreaImage.color = getBgColor(Character.currentCharacterIndex);
        this.drawingAreaImage.sortingOrder = getBgColorCurrOrder(Character.currentCharacterIndex);

        LoadCurrentCharacter();
    }

    /// <summary>
    /// Moves backward like NextCharacter, wrapping from 0 to Count - 1, so with 5 characters index
    /// 0 goes to 4.
    /// </summary>
    public void PreviousCharacter()
    {
        if (CharactersCanvas.instance.characters == null)
        {
            return;
        }

        CharactersCanvas.instance.characters[Character.currentCharacterIndex].gameObject.SetActive(false);

        Area.charactersDrawingContents[Character.currentCharacterIndex].gameObject.SetActive(false);

        if (Character.currentCharacterIndex - 1 < 0)
        {
            Character.currentCharacterIndex = CharactersCanvas.instance.characters.Count - 1;
        }
        else
        {
            Character.currentCharacterIndex--;
        }

        LoadCurrentCharacter();
    }
    #endregion

    /// <summary>
    /// Hides every non-null content of the given tool; a null tool is ignored.
    /// </summary>
    public void HideToolContents(Tool tool)
    {
        if (tool == null)
        {
            return;
        }

        foreach (Transform pTrans in tool.contents)
        {
            if (pTrans != null)
            {
                pTrans.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows every non-null content of the given tool; a null tool is ignored.
    /// </summary>
    public void ShowToolContents(Tool tool)
    {
        if (tool == null)
        {
            return;
        }

        Debug.LogWarning("XXXX " + tool.type);

        foreach (Transform pTrans in tool.contents)
        {
            if (pTrans != null)
            {
                pTrans.gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Clears the current character's History and destroys every line and stamp under its
    /// container.
    /// </summary>
    public void CleanCurrentCharacterScreen()
    {
        if (Area.charactersDrawingContents[Character.currentCharacterIndex] == null)
        {
            return;
        }

        Area.charactersDrawingContents[Character.currentCharacterIndex].GetComponent<History>().CleanPool();

        foreach (Transform pTransform in Area.charactersDrawingContents[Character.currentCharacterIndex].transform)
        {
            Destroy(pTransform.gameObject);
        }

        Transform pCharacterParts = CharactersCanvas.instance.characters[Character.currentCharacterIndex].Find("Parts");

        if (pCharacterParts != null)
        {
            foreach (Transform pPart in pCharacterParts)
            {
                // Each part is first set to white, both on screen and in the stored colours.
                // CharacterPart then reapplies its own initial colour and sorting order.
                pPart.GetComponent<SpriteRenderer>().color = Color.white;
                Area.charactersDrawingContents[Character.currentCharacterIndex].characterPartsColors[pPart.name] = Color.white;

                pPart.GetComponent<CharacterPart>().ApplyInitialSortingOrder();
                pPart.GetComponent<CharacterPart>().ApplyInitialColor();


                // The stored order goes back to the part's initial order, matching what
                // ApplyInitialSortingOrder just applied.
                Area.charactersDrawingContents[Character.currentCharacterIndex].characterPartsSortingOrder[pPart.name] = pPart.GetComponent<CharacterPart>().initialSortingOrder;
            }
        }

        linesCount = 0;

        // With both counters at 0, the next stroke starts again at order 1.
        Area.charactersDrawingContents[Character.currentCharacterIndex].currentSortingOrder = 0;
        Area.charactersDrawingContents[Character.currentCharacterIndex].lastPartSortingOrder = 0;

        // The background is reset to white at order -3, the same default the getters return.
        setBgcolor(Character.currentCharacterIndex, new ColorInfo(Color.white, -3));
        this.drawingAreaImage.color = getBgColor(Character.currentCharacterIndex);
        this.drawingAreaImage.sortingOrder = getBgColorCurrOrder(Character.currentCharacterIndex);
    }

    // 方法：设置索引位置的背景色
    public void setBgcolor(int index, ColorInfo value)
    {
        // Adds an entry for a new index or replaces the existing one, so each character keeps one
        // entry.
        if (BgColors.ContainsKey(index))
        {
            BgColors[index] = value;
        }
        else
        {
            BgColors.Add(index, value);
        }
    }

    // 方法：获取索引位置的背景色
    public Color getBgColor(int index)
    {
        // Characters never filled report white.
        if (BgColors.ContainsKey(index))
        {
            return BgColors[index].color;
        }
        return Color.white;
    }

    /// <summary>
    /// Returns -3 when no background was stored; CleanCurrentCharacterScreen uses the same value.
    /// </summary>
    public int getBgColorCurrOrder(int index)
    {
        if (BgColors.ContainsKey(index))
        {
            return BgColors[index].CurrentOrder;
        }
        return -3;
    }

    #region Process Back Event
    /// <summary>
    /// 处理返回按钮的返回事件，如果这个方法产生了应答处理（处理返回按钮作用而不是退出当前场景），则返回真
    /// </summary>
    /// <returns></returns>
    public bool ProcessBackEvent()
    {
        // Closes at most one dialog per call, checking the confirm dialog before the character
        // dialog. Returns false when neither is visible, so the caller can carry out its default
        // back action.
        ConfirmDialog pConfirmDialog = FindObjectOfType<ConfirmDialog>();

        if (pConfirmDialog != null)
        {
            if (pConfirmDialog.visible)
            {
                pConfirmDialog.Hide();
                return true;
            }
        }

        SelectCharacterDialog pSelectCharacterDialog = FindObjectOfType<SelectCharacterDialog>();
        if (pSelectCharacterDialog != null)
        {
            if (pSelectCharacterDialog.visible)
            {
                pSelectCharacterDialog.Hide();
                return true;
            }
        }
        return false;
    }
    #endregion




    #region Event Method
    /// <summary>
    /// Invoked by HomeButtonClick; nothing happens while it has no subscribers.
    /// </summary>
    public System.Action buttonClickEvent;
    public void HomeButtonClick()
    {
        if (buttonClickEvent != null)
        {
            buttonClickEvent();
        }
    }

    /// <summary>
    /// Captures through targetCamera; nothing happens when the scene manager's shared controller is
    /// absent.
    /// </summary>
    public void SavePicButtonClick()
    {
        if (GamePaintGameSceneManager.SharedController == null)
        {
            return;
        }
        GamePaintGameSceneManager.SharedController.ProcessScreenShortCapture(this.targetCamera);
    }
    #endregion
}
