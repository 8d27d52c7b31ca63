/*
 * Drives the painting scene through what a player does there: drawing with the pencil, stamping,
 * filling a part, unlocking a colour by rewarded video, arriving from the Dress scene or the map,
 * and leaving. Each test calls PaintScene.Enter, which starts the game, registers the manager
 * prefab and hands Build to the scene loader, so the scene's objects are wired before GameManager
 * wakes. The static fields Build fills give the tests the camera, tools, buttons and dialog.
 * Stroke feeds touches frame by frame between the pointer-down and pointer-up events, and most
 * tests end by checking that Frame.Exceptions stayed empty.
 */
using System.Linq;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>J31 paint a picture (GamePaintGameSceneManager loading "PaintGame", GameManager painting).</summary>
public class PaintTests
{
    [Fact]
    public void J31_APencilDragDrawsALineOfTheChosenColourAndThickness()
    {
        PaintScene.Enter();
        // CurrentContents follows Character.currentCharacterIndex, so this same Transform is read
        // both before and after drawing.
        Transform contents = PaintScene.CurrentContents();

        // A tap alone leaves no line.
        PaintScene.Stroke(new Vector2(600, 300));
        // A single point gives only a Began and an Ended touch, so a line needs movement to
        // appear.
        Assert.Equal(0, contents.childCount);

        // A drag draws a line in the colour and thickness chosen.
        PaintScene.ColourButton("pink").onClick.Invoke();
        // Three points give Began at the first point, Moved at the other two, then Ended at the
        // last.
        PaintScene.Stroke(new Vector2(600, 300), new Vector2(640, 320), new Vector2(680, 340));
        Line line = Assert.Single(contents.GetComponentsInChildren<Line>());
        // The line must hold more than two points, so the moves were recorded and not only the
        // press and release.
        Assert.True(line.GetPointsCount() > 2);
        SpriteRenderer dot = line.GetComponentsInChildren<SpriteRenderer>().First();
        // The pink button is expected to give entry 5 of ColorDatas.Datas, and the line's dot
        // takes that colour.
        Assert.Equal(ColorDatas.Datas[5].color, dot.color);
        // Build sets Thickness.value to 0.4 and lineThicknessFactor to 0.5, so the dot's x scale
        // must be 0.2, compared to 4 decimal places.
        Assert.Equal(PaintScene.Thickness.value * PaintScene.Pencil.lineThicknessFactor, dot.transform.localScale.x, 4);

        // Undo takes it back.
        PaintScene.UndoButton.onClick.Invoke();
        // Unity removes a destroyed object only at the end of a frame, so one step passes before
        // the count is read.
        Frame.Step();
        Assert.Equal(0, contents.childCount);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J31_AStampPlacesAStampWhereThePlayerPresses()
    {
        PaintScene.Enter();
        // The stamp tool is chosen through its button, whose listener NewTool wired to
        // UIEvents.ToolClickEvent.
        PaintScene.StampTool.GetComponent<Button>().onClick.Invoke();

        // Unlike with the pencil, a single press is enough to place a stamp.
        PaintScene.Stroke(new Vector2(900, 500));

        Transform stamp = PaintScene.CurrentContents().Find("Stamp");
        Assert.NotNull(stamp);
        // The stamp must show the very sprite instance Build loaded as "stamp_star".
        Assert.Same(PaintScene.StampSprite, stamp.GetComponent<SpriteRenderer>().sprite);
        // Only x is compared, to 3 decimals: it is the press at screen (900, 500) mapped through
        // the orthographic paint camera.
        Assert.Equal(PaintScene.Camera.ScreenToWorldPoint(new Vector3(900, 500, 0)).x, stamp.position.x, 3);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J31_AFillColoursThePartUnderThePointerOnce()
    {
        PaintScene.Enter();
        // The fill tool is chosen first, then yellow from the colour items it shows.
        PaintScene.FillTool.GetComponent<Button>().onClick.Invoke();
        PaintScene.ColourButton("yellow").onClick.Invoke();
        // Build puts the Body part at world (0, 1, 0) with a 2x2 collider, so the screen point of
        // its centre lands on it.
        Vector2 onBody = PaintScene.Camera.WorldToScreenPoint(PaintScene.Part().transform.position);
        History history = PaintScene.CurrentContents().GetComponent<History>();

        PaintScene.Stroke(onBody);
        // Yellow is expected to be entry 11 of ColorDatas.Datas.
        Assert.Equal(ColorDatas.Datas[11].color, PaintScene.Part().GetComponent<SpriteRenderer>().color);
        // The sorting order after the first fill is kept, to show that a second fill in the same
        // colour leaves it alone.
        int order = PaintScene.Part().GetComponent<SpriteRenderer>().sortingOrder;

        // The same colour again changes nothing: no new step to undo.
        PaintScene.Stroke(onBody);
        Assert.Equal(order, PaintScene.Part().GetComponent<SpriteRenderer>().sortingOrder);
        // A single undo brings the part back to white and leaves nothing more to undo, so the two
        // fills recorded exactly one step.
        PaintScene.UndoButton.onClick.Invoke();
        Assert.Equal(Color.white, PaintScene.Part().GetComponent<SpriteRenderer>().color);
        Assert.False(PaintScene.UndoButton.interactable);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J31_ALockedColourOffersTheRewardedVideoAndIsThenUnlocked()
    {
        PaintScene.Enter();
        // The ad is made ready before the click, so the locked colour can offer it at once.
        PsdkRewardedAds.MakeAdReady();
        ToolContent darkRed = PaintScene.ColourButton("dark red").GetComponent<ToolContent>();
        // The selection on entry is kept, to prove that the locked click does not replace it.
        ToolContent chosen = PaintScene.Manager.currentToolContent;

        darkRed.GetComponent<Button>().onClick.Invoke();
        Assert.Same(chosen, PaintScene.Manager.currentToolContent);
        // Five frames let the ad run and grant its reward.
        Frame.Step(5);

        Assert.Equal(1, PsdkRewardedAds.ShownCount);
        Assert.True(darkRed.mIsUnlocked);
        // The unlock is also stored in the shared data under the colour's name.
        Assert.True(GameData.SharedData.HasRvRewardItem("dark red"));
        // Only now does a click select dark red.
        darkRed.GetComponent<Button>().onClick.Invoke();
        Assert.Same(darkRed, PaintScene.Manager.currentToolContent);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J31_ArrivingFromTheDressSceneSelectsItsPictureAndHomeReturnsToTheMap()
    {
        // Arriving from Dress sets targetSceneIdToPainting to Dress before the scene loads.
        GameMainController controller = PaintScene.Enter(GameSceneId.Dress);

        // Index 1 is "dressup", the second of the three pictures Build adds.
        Assert.Equal(1, Character.currentCharacterIndex);
        Assert.True(CharactersCanvas.instance.characters[1].gameObject.activeSelf);
        Assert.False(CharactersCanvas.instance.characters[0].gameObject.activeSelf);
        // The order text counts from one, so index 1 of 3 reads "2/3".
        Assert.Equal("2/3", CharactersCanvas.instance.characterOrder.text);
        Assert.False(PaintScene.SelectDialog.visible);
        // The arrival target is set back to Non once it has been taken.
        Assert.Equal(GameSceneId.Non, GameData.SharedData.targetSceneIdToPainting);

        PaintScene.HomeButton.onClick.Invoke();
        // (No map prefab is registered here: the switch stops at loading it.)
        MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 120);
        // The wait above allows up to 120 frames for the map's manager to be asked for.
        Assert.Contains("scene_manager_map", Resources.AskedPaths);
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J31_BackWhileThePictureIsSavedClosesTheCaptureAndStaysInThePainting()
    {
        GameMainController controller = PaintScene.Enter(GameSceneId.Dress);
        // Saving needs the capture prefab, which PhotoScene.RegisterCapture supplies.
        PhotoScene.RegisterCapture();
        PaintScene.Manager.SavePicButtonClick();
        // Thirty frames let the capture open before Back is pressed.
        Frame.Step(30);

        // Escape is the key Unity reports for the device Back button.
        Input.SetKeyDown(KeyCode.Escape);
        Frame.Step(60);

        // Back closes only the capture: the paint manager is still current and the map was never
        // asked for.
        Assert.IsType<GamePaintGameSceneManager>(controller.mCurrSceneManager);
        Assert.DoesNotContain("scene_manager_map", Resources.AskedPaths);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J31_LeavingThePaintingAndComingBackFromTheMapStartsOnFreshPictures()
    {
        GameMainController controller = PaintScene.Enter(GameSceneId.Dress);
        // A three-point stroke leaves exactly one line in the current picture's contents.
        PaintScene.Stroke(new Vector2(600, 300), new Vector2(640, 320), new Vector2(680, 340));
        Assert.Equal(1, PaintScene.CurrentContents().childCount);

        // With the map registered, the home switch can finish, unlike in the test above.
        MapScene.Register();
        PaintScene.HomeButton.onClick.Invoke();
        // Waits up to 600 frames for the map manager to be current and its transition done.
        MainScene.StepUntil(() => controller.mCurrSceneManager is GameMapSceneManager && controller.SceneSwitchTransitionFinished, 600);
        // Leaving empties the static drawing contents list and clears CharactersCanvas.instance,
        // so no old picture survives in static state.
        Assert.Empty(Area.charactersDrawingContents);
        Assert.Null(CharactersCanvas.instance);

        // Entering again builds three fresh contents lists and starts on picture 0, and the
        // earlier line is gone.
        Host.EnterScene(controller, GameSceneId.PaintGame, 600);
        Assert.Equal(0, Character.currentCharacterIndex);
        Assert.Equal(3, Area.charactersDrawingContents.Count);
        Assert.Equal(0, PaintScene.CurrentContents().childCount);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J31_ArrivingFromTheMapShowsThePicturePicker()
    {
        // Arriving with Non opens the picker instead of choosing a picture.
        PaintScene.Enter(GameSceneId.Non);

        Assert.True(PaintScene.SelectDialog.visible);
        // SelectItem is the "puppysleep" item, whose characterIndex is 2.
        PaintScene.SelectItem.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2, Character.currentCharacterIndex);
        Assert.True(CharactersCanvas.instance.characters[2].gameObject.activeSelf);
        Assert.False(PaintScene.SelectDialog.visible);
        Assert.Empty(Frame.Exceptions);
    }
}

/// <summary>
/// The painting as the game loads it: Resources "scene_manager_paintgame" (the manager and its UI
/// root), and the objects of the Unity scene "PaintGame" that GameManager finds, built when the
/// manager loads that scene: the paint camera, the UI events hub, the pictures canvas (three
/// pictures, "dressup" with a fillable part), the drawing area, the tools (pencil, stamp, paint
/// can) with their contents panel, a thickness button, the cursor, line and stamp prefabs, the
/// picture picker and the home and undo buttons wired as the scene wires them.
/// </summary>
public static class PaintScene
{
    /// <summary>
    /// Build fills these each time the scene loads, so each Enter replaces them all.
    /// </summary>
    public static GameManager Manager;
    public static Camera Camera;
    public static Tool Pencil, StampTool, FillTool;
    public static ThicknessSize Thickness;
    public static Sprite StampSprite;
    public static Button UndoButton, HomeButton;
    public static SelectCharacterDialog SelectDialog;
    public static SelectCharacterItemButton SelectItem;

    /// <summary>Starts the game and enters the painting from the cover page, coming from pFrom
    /// (as the scene's paint button records it).</summary>
    public static GameMainController Enter(GameSceneId pFrom = GameSceneId.Non)
    {
        // The manager prefab is registered under the Resources name the game loads it by.
        GameMainController controller = Host.StartGame();
        Host.RegisterSceneManager<GamePaintGameSceneManager>("scene_manager_paintgame", Frame.NewPrefab("UI Root - PaintGame"));
        // Build runs when the "PaintGame" scene loads, not now.
        SceneManager.Layouts["PaintGame"] = Build;
        // The arrival is recorded before the switch starts, and tests 5 and 8 show it decides what
        // the scene opens with.
        GameData.SharedData.targetSceneIdToPainting = pFrom;
        Host.EnterScene(controller, GameSceneId.PaintGame, 600);
        return controller;
    }

    /// <summary>The "PaintGame" scene's objects; each is woken in the order the scene needs.</summary>
    static void Build()
    {
        // Every object starts inactive through Sleeping, so its components and fields are in place
        // before Unity runs their Awake and OnEnable on activation at the end.
        GameObject cameraObject = Sleeping("PaintCamera");
        Camera = cameraObject.AddComponent<Camera>();
        Camera.orthographic = true;
        // An orthographic camera of size 5 at z -10 looks at the z 0 plane, which
        // ScreenToWorldPoint maps the tests' screen points onto.
        Camera.orthographicSize = 5f;
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);

        GameObject events = Sleeping("UIEvents");
        UIEvents uiEvents = events.AddComponent<UIEvents>();
        // The undo button both calls UIEvents and is handed to it; test 3 then reads the button's
        // interactable state.
        UndoButton = MainScene.Child(events, "Button - Undo").AddComponent<Button>();
        UndoButton.onClick.AddListener(uiEvents.UndoButtonEvent);
        uiEvents.undoButton = UndoButton;

        GameObject charactersObject = Sleeping("CharactersCanvas");
        CharactersCanvas characters = charactersObject.AddComponent<CharactersCanvas>();
        characters.characterOrder = MainScene.Child(charactersObject, "Text - Order").AddComponent<Text>();
        // Indices run 0, 1, 2 in this order: each index is the list count before Add, so
        // Character.index matches its place in characters.
        foreach (string name in new[] { "puppyfood", "dressup", "puppysleep" })
        {
            GameObject picture = MainScene.Child(charactersObject, name);
            picture.AddComponent<Character>().index = characters.characters.Count;
            characters.characters.Add(picture.transform);
            // Each picture gets one fillable "Parts/Body" at world (0, 1, 0) with sorting order 2
            // and a 2x2 collider.
            GameObject part = MainScene.Child(MainScene.Child(picture, "Parts"), "Body");
            part.AddComponent<SpriteRenderer>().sortingOrder = 2;
            part.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            part.AddComponent<CharacterPart>();
            part.transform.position = new Vector3(0f, 1f, 0f);
        }

        GameObject drawCanvas = Sleeping("DrawCanvas");
        drawCanvas.AddComponent<Canvas>();
        drawCanvas.AddComponent<DrawCanvas>();
        GameObject area = MainScene.Child(drawCanvas, "Drawing Area");
        area.AddComponent<Area>();
        SpriteRenderer areaImage = MainScene.Child(area, "Drawing Area Image").AddComponent<SpriteRenderer>();
        // The drawing area image sorts at -3, below the parts at 2.
        areaImage.sortingOrder = -3;

        GameObject toolsCanvas = Sleeping("Tools Canvas");
        toolsCanvas.AddComponent<RectTransform>();
        toolsCanvas.AddComponent<CanvasScaler>();
        GameObject panel = MainScene.Child(toolsCanvas, "Contents Panel");
        panel.AddComponent<RectTransform>();
        GameObject slider = MainScene.Child(panel, "Contents");
        slider.AddComponent<RectTransform>();
        slider.AddComponent<GridLayoutGroup>();
        // The pencil and the paint can each get their own freshly built colour template, while the
        // stamp tool gets the single star item.
        Pencil = NewTool(toolsCanvas, "Pencil", Tool.ToolType.Pencil, Tool.ToolFeature.Line, ColourTemplate(toolsCanvas), uiEvents);
        Pencil.lineDotSprite = Resources.Load<Sprite>("pencil_dot");
        Pencil.lineThicknessFactor = 0.5f;
        FillTool = NewTool(toolsCanvas, "PaintingCan", Tool.ToolType.PaintingCan, Tool.ToolFeature.Fill, ColourTemplate(toolsCanvas), uiEvents);
        // StampSprite must be loaded before StampItem runs, because the star item's image takes
        // it.
        StampSprite = Resources.Load<Sprite>("stamp_star");
        StampTool = NewTool(toolsCanvas, "Stamp", Tool.ToolType.Stamp, Tool.ToolFeature.Stamp, StampItem(toolsCanvas), uiEvents);
        GameObject thickness = MainScene.Child(toolsCanvas, "Thickness");
        Thickness = thickness.AddComponent<ThicknessSize>();
        // A value of 0.4 times the pencil's factor of 0.5 gives the 0.2 dot scale that test 1
        // checks.
        Thickness.value = 0.4f;
        Image thicknessImage = thickness.AddComponent<Image>();
        thickness.AddComponent<Button>().onClick.AddListener(() => uiEvents.ThicknessSizeClickEvent(Thickness));

        GameObject cursor = Sleeping("Cursor");
        cursor.AddComponent<SpriteRenderer>();
        // Line and Stamp are made as prefabs handed to the manager below rather than placed in the
        // scene, so they are not in the activation list.
        GameObject line = Frame.NewPrefab("Line");
        line.AddComponent<Line>();
        GameObject stamp = Frame.NewPrefab("Stamp");
        stamp.AddComponent<SpriteRenderer>();

        GameObject dialogObject = Sleeping("SelectCharacterDialog");
        SelectDialog = dialogObject.AddComponent<SelectCharacterDialog>();
        SelectDialog.dialog = MainScene.Child(dialogObject, "Dialog");
        // The picker holds one item, "puppysleep" at index 2, the one test 8 picks.
        SelectItem = MainScene.Child(SelectDialog.dialog, "Item - puppysleep").AddComponent<SelectCharacterItemButton>();
        SelectItem.gameObject.AddComponent<Button>();
        SelectItem.characterIndex = 2;

        // The manager is wired last, after every object it refers to exists.
        GameObject managerObject = Sleeping("GameManager");
        Manager = managerObject.AddComponent<GameManager>();
        Manager.cursor = cursor;
        Manager.linePrefab = line;
        Manager.stampPrefab = stamp;
        Manager.drawingArea = area.transform;
        Manager.toolContentsParent = slider.transform;
        Manager.currentTool = Pencil;
        Manager.currentThickness = Thickness;
        Manager.thicknessSizeImages = new[] { thicknessImage };
        Manager.uguiShieldTrans = MainScene.Child(toolsCanvas, "Shield").transform;
        Manager.targetCamera = Camera;
        Manager.drawingAreaImage = areaImage;
        HomeButton = MainScene.Child(toolsCanvas, "Button - Home").AddComponent<Button>();
        HomeButton.onClick.AddListener(Manager.HomeButtonClick);

        // Activation follows this array, so the manager wakes after the camera, events, pictures,
        // canvases, cursor and dialog.
        foreach (GameObject go in new[] { cameraObject, events, charactersObject, drawCanvas, toolsCanvas, cursor, dialogObject, managerObject })
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Creates a named object that is already inactive, so nothing on it wakes until Build
    /// activates it.
    /// </summary>
    static GameObject Sleeping(string pName)
    {
        GameObject go = new GameObject(pName);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Builds a tool under pParent with one content template; its button passes the captured tool
    /// to UIEvents.ToolClickEvent.
    /// </summary>
    static Tool NewTool(GameObject pParent, string pName, Tool.ToolType pType, Tool.ToolFeature pFeature, Transform pContent, UIEvents pEvents)
    {
        GameObject toolObject = MainScene.Child(pParent, pName);
        toolObject.AddComponent<Image>();
        Tool tool = toolObject.AddComponent<Tool>();
        tool.type = pType;
        tool.feature = pFeature;
        tool.contents.Add(pContent);
        toolObject.AddComponent<Button>().onClick.AddListener(() => pEvents.ToolClickEvent(tool));
        return tool;
    }

    /// <summary>A colour item as the tools hold it: GameManager copies it once per colour.</summary>
    static Transform ColourTemplate(GameObject pParent)
    {
        // The template is kept inactive, so only copies show; ColourButton also passes over
        // inactive children.
        GameObject item = MainScene.Child(pParent, "Colour Item");
        item.SetActive(false);
        item.AddComponent<Image>();
        item.AddComponent<Button>();
        foreach (string child in new[] { "select", "Lock", "freeget" })
        {
            MainScene.Child(item, child);
        }
        item.AddComponent<ToolContent>();
        return item.transform;
    }

    static Transform StampItem(GameObject pParent)
    {
        GameObject item = MainScene.Child(pParent, "star");
        item.SetActive(false);
        item.AddComponent<Image>();
        item.AddComponent<Button>();
        MainScene.Child(item, "select");
        MainScene.Child(item, "bady").AddComponent<Image>().sprite = StampSprite;
        ToolContent content = item.AddComponent<ToolContent>();
        // The star is marked never-lockable, unlike colour items, which can need a rewarded video
        // as in test 4.
        content.isNeverLock = true;
        return item.transform;
    }

    /// <summary>The colour button of that name in the contents panel.</summary>
    public static Button ColourButton(string pName)
    {
        // Searches only the direct children of the contents panel, matching both name and
        // activeSelf; First throws when no such colour is shown.
        return Manager.toolContentsParent.Cast<Transform>().First(t => t.name == pName && t.gameObject.activeSelf).GetComponent<Button>();
    }

    /// <summary>The fillable part of the picture on show.</summary>
    public static GameObject Part()
    {
        // Follows Character.currentCharacterIndex, so the result changes when another picture is
        // chosen.
        return CharactersCanvas.instance.characters[Character.currentCharacterIndex].Find("Parts/Body").gameObject;
    }

    /// <summary>The drawing contents of the picture on show.</summary>
    public static Transform CurrentContents()
    {
        // Area.charactersDrawingContents is static and indexed like the pictures, and it is
        // emptied when the scene is left.
        return Area.charactersDrawingContents[Character.currentCharacterIndex].transform;
    }

    /// <summary>The player presses the drawing area, moves a finger through the points and lets go.</summary>
    public static void Stroke(params Vector2[] pPoints)
    {
        // Pointer-down is raised before any touch arrives.
        GameManager.uiEvents.DrawAreaPointerDownEvent();
        for (int i = 0; i < pPoints.Length; i++)
        {
            // The first point is Began and the rest Moved, each in its own frame; a single point
            // gives just Began then Ended, which is a tap.
            Input.SetTouches(new Touch { position = pPoints[i], phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
            Frame.Step();
        }
        // Ended repeats the last position; then touches are cleared and pointer-up is raised, with
        // a frame stepped after each.
        Input.SetTouches(new Touch { position = pPoints[pPoints.Length - 1], phase = TouchPhase.Ended });
        Frame.Step();
        Input.SetTouches();
        GameManager.uiEvents.DrawAreaPointerUpEvent();
        Frame.Step();
    }
}
