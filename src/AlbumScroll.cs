/*
 * Drives a horizontal character carousel inside a ScrollRect. It sizes grid cells from its own
 * rect, builds one pointer button per character, and eases the content so the selected character
 * comes into view. The selected index lives in the static Character.currentCharacterIndex, which
 * is shared with the pointers and any other script. Arrow keys and drag release lead to
 * NextCharacter, PreviousCharacter or a direct index change, each followed by
 * GoToCurrentCharacter. That method updates the buttons, the counter text and the pointer,
 * computes the target and turns lerping on. Update then calls SnapToCharacter each frame until the
 * content is within 5 units of the target.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class AlbumScroll : MonoBehaviour {
    #region Variables
    /// <summary>
    /// When true, stepping past either end wraps to the other end; when false the index stays put
    /// but the view still re-snaps to the current character.
    /// </summary>
    public bool loop = true;
    /// <summary>
    /// Lerp factor per second for normal moves: with 8 and a 0.016 s frame, the content closes
    /// about 13% of the remaining gap each frame.
    /// </summary>
    [Range(5f, 100f)]
    public float lerpSpeed = 8f;
    /// <summary>
    /// Cell width as a fraction of this object's rect width; a rect 800 wide with ratio 1 gives
    /// cells 800 wide.
    /// </summary>
    [Range(0.1f, 1f)]
    public float characterWidthRatio = 1f;
    /// <summary>
    /// Same scaling for cell height, against this rect's height.
    /// </summary>
    [Range(0.1f, 1f)]
    public float characterHeightRatio = 1f;
    /// <summary>
    /// Gap between cells as a fraction of this rect's width: 0.1 of 800 gives an 80-unit gap.
    /// </summary>
    [Range(0f, 5f)]
    public float characterSpacingRatio = 0.1f;
    /// <summary>
    /// Button image alpha while usable; disabledAlpha dims it to half when not.
    /// </summary>
    private float enabledAlpha = 1f;
    private float disabledAlpha = 0.5f;
    private Color tempColor;
    /// <summary>
    /// Content position being eased each frame; GoToCurrentCharacter seeds it from the content's
    /// actual position, so a move starts where a drag left off.
    /// </summary>
    private Vector3 tempAnchoredPostion;
    /// <summary>
    /// Target anchoredPosition for the content, written by CalcualteCharacterAnchoredPosition.
    /// </summary>
    private Vector3 characterAnchoredPosition;
    /// <summary>
    /// While set, Update calls SnapToCharacter every frame.
    /// </summary>
    private bool isLerping;
    public List<Character> characters = new List<Character>();
    /// <summary>
    /// Pointer transforms in character order, so pointers[i] belongs to characters[i] and can be
    /// indexed with the shared current index.
    /// </summary>
    private List<Transform> pointers = new List<Transform>();
    public UnityEngine.UI.GridLayoutGroup gridLayout;
    public UnityEngine.UI.GridLayoutGroup pointersGridLayout;
    private UnityEngine.UI.ScrollRect scrollRect;
    public RectTransform scrollContent;
    private RectTransform rectTransform;
    public Transform nextButton;
    public Transform previousButton;
    public UnityEngine.UI.Text currentCharacterText;
    public GameObject pointerPrefab;
    public Transform pointersParent;
    /// <summary>
    /// Last seen camera aspect; a change triggers a grid resize.
    /// </summary>
    private float initialAspectRatio;
    /// <summary>
    /// Speed that SnapToCharacter actually uses: lerpSpeed for normal moves, 100 right after Start,
    /// so the first settle is near-instant (100 × 0.016 clamps to 1).
    /// </summary>
    private float tempLerpSpeed;
    #endregion
    #region Methods
    /// <summary>
    /// Resolves missing references in dependency order: the ScrollRect must be found before its
    /// content's grid is looked up. No target exists yet, so the first SnapToCharacter lerps with
    /// speed 0 from zero, parks the content at (0,0) and turns lerping off. GoToCurrentCharacter
    /// then sets the real target and turns lerping on. tempLerpSpeed is raised to 100 last because
    /// GoToCurrentCharacter resets it to lerpSpeed.
    /// </summary>
    private void Start() {
        // Getting scrollrect component.
        if (scrollRect == null) {
            scrollRect = GetComponent<UnityEngine.UI.ScrollRect>();
        }
        // Getting rectTransform component.
        if (rectTransform == null) {
            rectTransform = GetComponent<RectTransform>();
        }
        // Getting grid layout group component.
        if (gridLayout == null) {
            gridLayout = scrollRect.content.GetComponent<UnityEngine.UI.GridLayoutGroup>();
        }
        if (pointersGridLayout == null) {
            // Fallback looks up a scene object named exactly Pointers; InstantiatePointers needs
            // this grid.
            pointersGridLayout = GameObject.Find("Pointers")
                                           .GetComponent<UnityEngine.UI.GridLayoutGroup>();
        }
        // Getting initial aspect ratio.
        initialAspectRatio = Camera.main.aspect;
        // Calculating some values.
        CalculateGridLayoutValues();
        // Creating pointers.
        InstantiatePointers();
        // Snapping to character.
        SnapToCharacter();
        // Setting up current character.
        GoToCurrentCharacter();
        // Setting current lerp speed to 100f.
        tempLerpSpeed = 100f;
    }
    /// <summary>
    /// Grid cells are ratios of the rect, so they are recomputed when the camera aspect changes,
    /// compared exactly. Easing runs only while isLerping, and keyboard input is polled every
    /// frame.
    /// </summary>
    private void Update() {
        // If aspect ratio changed.
        if (Camera.main.aspect != initialAspectRatio) {
            // Calculating some values.
            CalculateGridLayoutValues();
            // Planting new aspect ratio.
            initialAspectRatio = Camera.main.aspect;
        }
        // Checking if is lerping is enabled.
        if (isLerping) {
            // Snapping to character.
            SnapToCharacter();
        }
        // Handling input
        HandleInput();
    }
    /// <summary>
    /// Creates one pointer per character under pointersParent, as square cells as tall as the
    /// parent. If characters, the prefab or the parent is missing, it creates none and pointers
    /// stays empty, so the pointer colour methods only log warnings.
    /// </summary>
    private void InstantiatePointers() {
        // Checking characters.
        if (characters == null || pointerPrefab == null || pointersParent == null) {
            return;
        }
        RectTransform parentRectTransform = pointersParent.GetComponent<RectTransform>();
        pointersGridLayout.cellSize = new Vector2(parentRectTransform.rect.height, parentRectTransform.rect.height);
        // Creating pointers.
        for (var i = 0; i < characters.Count; i++) {
            GameObject pointer = Instantiate(pointerPrefab, Vector3.zero, Quaternion.identity);
            pointer.name = "Pointer " + (i + 1);
            pointer.transform.SetParent(pointersParent);
            // SetParent keeps the world transform, so scale is reset to 1 to undo any parent
            // scaling.
            pointer.transform.localScale = Vector3.one;
            pointer.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            pointer.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            pointer.GetComponent<Pointer>().targetIndex = i;
            // The lambda captures this iteration's own pointer variable, so each button hands its
            // own Pointer to the scene's UIEvents.
            pointer.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {
                FindObjectOfType<UIEvents>().PointerButtonEvent(pointer.GetComponent<Pointer>());
            });
            // Added in character order, which keeps pointers[i] aligned with characters[i].
            pointers.Add(pointer.transform);
        }
    }
    /// <summary>
    /// An 800×600 rect with ratios 1, 1 and 0.1 gives 800×600 cells 80 apart, so one character
    /// fills the view width.
    /// </summary>
    private void CalculateGridLayoutValues() {
        gridLayout.spacing = new Vector2(rectTransform.rect.width * characterSpacingRatio, 0f);
        gridLayout.cellSize = new Vector2(rectTransform.rect.width * characterWidthRatio, rectTransform.rect.height * characterHeightRatio);
    }
    /// <summary>
    /// Only one step per frame; the right arrow wins if both are pressed.
    /// </summary>
    private void HandleInput() {
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            NextCharacter();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            PreviousCharacter();
        }
    }
    /// <summary>
    /// Works in the ScrollRect's local space. Content position minus character position is how far
    /// the content must shift for the character to land where the content's pivot is, and half this
    /// rect's width is added on x. Content at x 0, a character at x 600 and a width of 800 give a
    /// target x of -200.
    /// </summary>
    public void CalcualteCharacterAnchoredPosition(RectTransform character) {
        characterAnchoredPosition = (Vector2)scrollRect.transform.InverseTransformPoint(scrollContent.position) - (Vector2)scrollRect.transform.InverseTransformPoint(character.position) + new Vector2(rectTransform.rect.width / 2f, 0f);
    }
    /// <summary>
    /// Eases x toward the target by tempLerpSpeed × smoothDeltaTime, which Mathf.Lerp clamps to
    /// 0–1, and writes the result to the content. With a gap of 100, speed 8 and dt 0.016, t is
    /// 0.128 and the content moves 12.8. Within 5 units, lerping stops.
    /// </summary>
    public void SnapToCharacter() {
        // Checking characters.
        if (characters == null) {
            Debug.LogWarning("No characters found");
            return;
        }
        if (characters.Count == 0) {
            Debug.LogWarning("No characters found");
            return;
        }
        // Forcing canvases update.
        Canvas.ForceUpdateCanvases();
        // Lerping anchored position to the target.
        tempAnchoredPostion.x = Mathf.Lerp(tempAnchoredPostion.x, characterAnchoredPosition.x, tempLerpSpeed * Time.smoothDeltaTime);
        // y is pinned to 0, so only horizontal scrolling is driven.
        tempAnchoredPostion.y = 0f;
        scrollContent.anchoredPosition = tempAnchoredPostion;
        // Checking if is close enough to the target.
        if (Vector2.Distance(tempAnchoredPostion, characterAnchoredPosition) <= 5f) {
            // Disabling lerping.
            DisableLerping();
        }
    }
    /// <summary>
    /// Central refresh after any index change; it assumes Character.currentCharacterIndex is within
    /// 0..Count-1. StopMovement halts ScrollRect inertia so it doesn't fight the ease, and the
    /// eased position is seeded from where the content is now.
    /// </summary>
    public void GoToCurrentCharacter() {
        // Setting up function vars.
        tempLerpSpeed = lerpSpeed;
        // Checking characters.
        if (characters == null) {
            Debug.LogWarning("No characters found");
            return;
        }
        if (characters.Count == 0) {
            Debug.LogWarning("No characters found");
            return;
        }
        // Checking next character index.
        if (characters.Count <= 1) {
            DisableNextButton();
            DisablePreviousButton();
        }
        else if (Character.currentCharacterIndex == 0) {
            DisablePreviousButton();
            EnableNextButton();
        }
        else if (Character.currentCharacterIndex == characters.Count - 1) {
            DisableNextButton();
            EnablePreviousButton();
        }
        else {
            EnableNextButton();
            EnablePreviousButton();
        }
        if (currentCharacterText != null) {
            // Integer addition runs before the string join, so index 1 of 3 shows 2/3.
            currentCharacterText.text = Character.currentCharacterIndex + 1 + "/" + characters.Count;
        }
        // Stopping inertia.
        scrollRect.StopMovement();
        // Calculating character anchored position.
        CalcualteCharacterAnchoredPosition(characters[Character.currentCharacterIndex].GetComponent<RectTransform>());
        // Setting up vars.
        tempAnchoredPostion = scrollContent.anchoredPosition;
        // Enabling current pointer.
        EnableCurrentPointer();
        // Enabling lerping.
        EnableLerping();
    }
    /// <summary>
    /// The old pointer is uncoloured before the index changes. At the last index with loop off the
    /// index stays, but GoToCurrentCharacter still re-snaps.
    /// </summary>
    public void NextCharacter() {
        // Checking characters.
        if (characters == null) {
            Debug.LogWarning("No characters found");
            return;
        }
        if (characters.Count == 0) {
            Debug.LogWarning("No characters found");
            return;
        }
        // Checking next character index.
        if (Character.currentCharacterIndex + 1 >= characters.Count) {
            if (loop) {
                DisableCurrentPointer();
                Character.currentCharacterIndex = 0;
            }
        }
        else {
            DisableCurrentPointer();
            Character.currentCharacterIndex++;
        }
        // Going to current character.
        GoToCurrentCharacter();
    }
    /// <summary>
    /// Mirror of NextCharacter: steps back, wrapping to the last index only when loop is on.
    /// </summary>
    public void PreviousCharacter() {
        // Checking characters.
        if (characters == null) {
            Debug.LogWarning("No characters found");
            return;
        }
        if (characters.Count == 0) {
            Debug.LogWarning("No characters found");
            return;
        }
        // Checking previous character index.
        if (Character.currentCharacterIndex - 1 < 0) {
            if (loop) {
                DisableCurrentPointer();
                Character.currentCharacterIndex = characters.Count - 1;
            }
        }
        else {
            DisableCurrentPointer();
            Character.currentCharacterIndex--;
        }
        // Going to current character.
        GoToCurrentCharacter();
    }
    /// <summary>
    /// Stops the ease so it doesn't pull against the user's drag.
    /// </summary>
    public void OnDragBegin() {
        // Disabling lerping.
        DisableLerping();
    }
    /// <summary>
    /// A fast fling steps one character: velocity -500 means next, +500 means previous. Otherwise,
    /// as with -200, it picks the character whose world x is closest to this object's x. Ties keep
    /// the earlier one because the comparison is strict.
    /// </summary>
    public void OnDragEnd() {
        // Checking characters.
        if (characters == null) {
            return;
        }
        if (characters.Count == 0) {
            return;
        }
        if (scrollRect.velocity.x < -350f) {
            NextCharacter();
        }
        else if (scrollRect.velocity.x > 350f) {
            PreviousCharacter();
        }
        else {
            RectTransform tempChar = characters[0].GetComponent<RectTransform>();
            foreach (Character _char in characters) {
                float distance = Mathf.Abs(_char.transform.position.x - rectTransform.transform.position.x);
                float currentDistance = Mathf.Abs(tempChar.transform.position.x - rectTransform.transform.position.x);
                if (distance < currentDistance) {
                    tempChar = _char.GetComponent<RectTransform>();
                }
            }
            DisableCurrentPointer();
            // Uses the character's own index field, so that value must match its position in
            // characters.
            Character.currentCharacterIndex = tempChar.transform.GetComponent<Character>().index;
            GoToCurrentCharacter();
        }
    }
    /// <summary>
    /// Components are given on a 0–255 scale, and dividing by 255 maps them into Unity's 0–1 colour
    /// range.
    /// </summary>
    public void EnableCurrentPointer() {
        // Checking pointers.
        if (pointers == null) {
            Debug.LogWarning("No pointers found");
            return;
        }
        if (pointers.Count == 0) {
            Debug.LogWarning("No pointers found");
            return;
        }
        pointers[Character.currentCharacterIndex].GetComponent<UnityEngine.UI.Image>().color = new Color(255, 160, 0, 255)/255f;
    }
    /// <summary>
    /// Callers run this before changing the index, so the previous pointer loses its highlight.
    /// </summary>
    public void DisableCurrentPointer() {
        // Checking pointers.
        if (pointers == null) {
            Debug.LogWarning("No pointers found");
            return;
        }
        if (pointers.Count == 0) {
            Debug.LogWarning("No pointers found");
            return;
        }
        // Checking pointers.
        if (pointers == null) {
            return;
        }
        pointers[Character.currentCharacterIndex].GetComponent<UnityEngine.UI.Image>().color = Color.white;
    }
    /// <summary>
    /// Image.color returns a struct copy, so the colour is read into tempColor, given a new alpha
    /// and written back; RGB is kept.
    /// </summary>
    public void EnableNextButton() {
        // Checking button.
        if (nextButton != null) {
            // Enabling next button.
            nextButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
            tempColor = nextButton.GetComponent<UnityEngine.UI.Image>().color;
            tempColor.a = enabledAlpha;
            nextButton.GetComponent<UnityEngine.UI.Image>().color = tempColor;
        }
    }
    public void DisableNextButton() {
        // Checking button.
        if (nextButton != null) {
            // Disabling next button.
            nextButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
            tempColor = nextButton.GetComponent<UnityEngine.UI.Image>().color;
            tempColor.a = disabledAlpha;
            nextButton.GetComponent<UnityEngine.UI.Image>().color = tempColor;
        }
    }
    public void EnablePreviousButton() {
        // Checking button.
        if (previousButton != null) {
            // Enabling previous button.
            previousButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
            tempColor = previousButton.GetComponent<UnityEngine.UI.Image>().color;
            tempColor.a = enabledAlpha;
            previousButton.GetComponent<UnityEngine.UI.Image>().color = tempColor;
        }
    }
    public void DisablePreviousButton() {
        // Checking button.
        if (previousButton != null) {
            // Disabling previous button.
            previousButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
            tempColor = previousButton.GetComponent<UnityEngine.UI.Image>().color;
            tempColor.a = disabledAlpha;
            previousButton.GetComponent<UnityEngine.UI.Image>().color = tempColor;
        }
    }
    /// <summary>
    /// Stops per-frame easing; OnDragBegin and SnapToCharacter's arrival check use it.
    /// </summary>
    public void DisableLerping() {
        isLerping = false;
    }
    public void EnableLerping() {
        isLerping = true;
    }
    #endregion
}
