/*
 * Tests that drive the Dress scene through the game's own controller: dressing and clearing an
 * item, leaving for the map with Next, the two paths for a locked item (mini store or rewarded
 * video), turning the puppy by dragging, and recolouring a worn item. The static DressScene helper
 * builds the scene before it is entered: a manager prefab registered as "scene_manager_dress" with
 * tagged UI panels, the puppy's shadow, the mini store prefab, and icon atlases and dress models
 * placed as art. Each test starts with DressScene.Enter, which starts the game, builds the scene,
 * enters it and steps frames until the icon panel has shown. The helpers look the panels up by tag
 * on every call, so they see whatever icons the manager has created at that moment. Each test ends
 * by checking that no frame raised an exception.
 */
using System.IO;
using System.Linq;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

/// <summary>J18 dress up the puppy, J19 recolour a worn item: the Dress scene as GameMainController loads it.</summary>
public class DressSceneTests
{
    [Fact]
    public void J18_ACategoryShowsItsItems_AnItemTappedIsDressed_ClearRemovesIt_NextLeavesForTheMap()
    {
        GameMainController controller = DressScene.Enter();
        TallenorDressController dress = TallenorDressController.SharedController;
        // Build adds no category buttons itself; the manager fills the category grid from
        // CategoryButtonPrefab, and eight of them are expected.
        Assert.Equal(8, DressScene.CategoryButtons().Length);

        DressScene.TapCategory("dress");
        // IconNames sorts ordinally, so "__Clear" comes first: '_' is 0x5F and sorts before 'd' at
        // 0x64.
        Assert.Equal(new[] { "__Clear", "dress_001", "dress_002" }, DressScene.IconNames());

        Host.Click(DressScene.Icon("dress_001"));
        // Straight after the click the item is not dressed yet, because dressing waits for its
        // model art to load; the check below steps up to 60 frames for it.
        Assert.False(dress.StyleItemIsDressed("dress_001"));
        Host.Click(Host.FindButton(GameButtonId.Common_Next).gameObject);   // ignored while the assets load
        Assert.True(MainScene.StepUntil(() => dress.StyleItemIsDressed("dress_001"), 60));
        // Once dressed, the tapped icon shows as selected.
        Assert.True(DressScene.Icon("dress_001").GetComponent<GameUIDressIconSpriteButton>().Selected);

        // The next click is made only after the icon panel has shown again, when the scene takes
        // touches.
        DressScene.WaitForPlay();
        Host.Click(DressScene.ClearIcon());
        Assert.True(MainScene.StepUntil(() => !dress.StyleItemIsDressed("dress_001"), 60));

        DressScene.WaitForPlay();
        // Before Next is pressed, the Map scene's manager has not been asked for.
        Assert.DoesNotContain("scene_manager_map", Resources.AskedPaths);
        Assert.Empty(Frame.Exceptions);

        // Dressup is the only step: Next leaves the scene and the Map scene is asked for.
        GameSceneManagerBase dressManager = controller.mCurrSceneManager;
        Host.Click(Host.FindButton(GameButtonId.Common_Next).gameObject);
        // Leaving runs over several frames, so the map request is awaited for up to 120.
        Assert.True(MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 120));
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null, using a
        // plain reference check, would not.
        Assert.True(dressManager == null);
    }

    [Fact]
    public void J18_ALockedItemWithoutAReadyVideoIsNotDressedAndOpensTheMiniStore()
    {
        DressScene.Enter();
        DressScene.TapCategory("dress");

        Host.Click(DressScene.Icon("dress_002"));
        // Thirty frames let the click run its lock check and load the mini store.
        Frame.Step(30);

        Assert.False(TallenorDressController.SharedController.StyleItemIsDressed("dress_002"));
        Assert.Contains("common_mini_store", Resources.AskedPaths);
        // The mini store is opened for the single product that unlocks the food and dresses scene.
        Assert.Equal(GameStoreProductId.SceneLimitation_Food_Dresses, Object.FindObjectOfType<GameMiniStoreManager>().singleStoreProductId);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J18_ALockedItemWithAReadyVideoPlaysItAndIsUnlockedNotDressed()
    {
        // The rewarded video is made ready before the scene is built and entered.
        DressScene.Enter(pMakeAdReady: true);
        DressScene.TapCategory("dress");

        Host.Click(DressScene.Icon("dress_002"));
        Frame.Step(30);

        // Exactly one video was shown for the one click.
        Assert.Equal(1, PsdkRewardedAds.ShownCount);
        Assert.False(TallenorDressController.SharedController.StyleItemIsDressed("dress_002"));
        // Watching the video unlocks the item but does not dress it, and its icon drops the lock.
        Assert.True(TallenorDressController.SharedController.DressItemIsRewardUnlocked("dress_002"));
        Assert.False(DressScene.Icon("dress_002").GetComponent<GameUIDressIconSpriteButton>().Locked);
        Assert.DoesNotContain("common_mini_store", Resources.AskedPaths);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J18_ASidewaysDragTurnsThePuppy_NotWhileAnItemIsBeingDressed()
    {
        GameMainController controller = DressScene.Enter();
        Frame.Step(70);   // the focus on the first category has ended
        Transform puppy = controller.SceneCharacterTrans;
        DragRecognizer drag = controller.GetComponentInChildren<DragRecognizer>();
        // The drags start at the screen centre, over the puppy's area.
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        float before = puppy.localEulerAngles.y;

        // A 20-pixel rightward drag in three phases; together they are expected to turn the puppy
        // by -10 degrees.
        drag.RaiseDrag(ContinuousGesturePhase.Started, centre, new Vector2(20f, 0f));
        drag.RaiseDrag(ContinuousGesturePhase.Updated, centre + new Vector2(20f, 0f), new Vector2(20f, 0f));
        drag.RaiseDrag(ContinuousGesturePhase.Ended, centre + new Vector2(20f, 0f), Vector2.zero);
        float turned = puppy.localEulerAngles.y;
        // localEulerAngles.y reads between 0 and 360, so the difference goes through WrapAngle
        // before it is compared with -10 to three decimal places.
        Assert.Equal(-10f, TallenorGlobalDefs.WrapAngle(turned - before), 3);

        DressScene.TapCategory("dress");
        Frame.Step(70);
        // The yaw is read before the item is tapped, so any turn made during dressing would show.
        turned = puppy.localEulerAngles.y;
        Host.Click(DressScene.Icon("dress_001"));
        // The drag comes while the tapped item is still being dressed; no Ended phase is needed to
        // see that nothing turned.
        drag.RaiseDrag(ContinuousGesturePhase.Started, centre, new Vector2(20f, 0f));
        drag.RaiseDrag(ContinuousGesturePhase.Updated, centre + new Vector2(20f, 0f), new Vector2(20f, 0f));
        Assert.Equal(turned, puppy.localEulerAngles.y);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J19_AColourButtonRecoloursTheWornItem_DefaultRestoresIt_AHiddenBarIgnoresClicks()
    {
        DressScene.Enter();
        DressScene.TapCategory("dress");
        Host.Click(DressScene.Icon("dress_001"));
        Assert.True(MainScene.StepUntil(() => TallenorDressController.SharedController.StyleItemIsDressed("dress_001"), 60));
        DressScene.WaitForPlay();
        // The renderers of worn items are kept by item name.
        SkinnedMeshRenderer worn = TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers["dress_001"];
        // The reference colour is read from the first material only.
        Color original = worn.material.GetColor("_Discolor");

        Host.Click(Host.FindButton(GameButtonId.Dress_Color_Red).gameObject);
        // Every material of the worn item takes the colour, not only the first.
        Assert.All(worn.materials, m => Assert.Equal(Color.red, m.GetColor("_Discolor")));

        Host.Click(Host.FindButton(GameButtonId.Dress_Color_Default).gameObject);
        Color restored = worn.material.GetColor("_Discolor");
        // Only red, green and blue are compared, so the default button may restore the colour with
        // a different alpha.
        Assert.Equal(new Vector3(original.r, original.g, original.b), new Vector3(restored.r, restored.g, restored.b));

        // Nothing is worn in the glasses category: the bar hides, and a colour click there does nothing.
        DressScene.TapCategory("glass");
        GameUISpriteIDButton blue = Host.FindButton(GameButtonId.Dress_Color_Blue);
        Host.Click(blue.gameObject);
        Assert.Equal(restored, worn.material.GetColor("_Discolor"));
        // The first child of a colour button is the Highlight object Build adds, which stays
        // inactive.
        Assert.False(blue.transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Frame.Exceptions);
    }
}

/// <summary>
/// The Dress scene's part: the manager prefab "scene_manager_dress" with the UI its InitUI looks
/// up, the shadow under the puppy, the mini store prefab, and the
/// dress art (icon atlases and the dress models) as asset bundles.
/// </summary>
public static class DressScene
{
    /// <summary>
    /// The colour buttons Build adds to the colour bar, each with an inactive Highlight child.
    /// </summary>
    static readonly GameButtonId[] ColourIds =
    {
        GameButtonId.Dress_Color_Default, GameButtonId.Dress_Color_Green, GameButtonId.Dress_Color_Blue,
        GameButtonId.Dress_Color_Yellow, GameButtonId.Dress_Color_Red,
    };

    /// <summary>Starts the game, builds the Dress scene and enters it from the cover, until its icons show.</summary>
    public static GameMainController Enter(bool pMakeAdReady = false)
    {
        GameMainController controller = Host.StartGame();
        if (pMakeAdReady)
        {
            // The ad is made ready before the scene is built and entered, so the first locked tap
            // already finds it.
            PsdkRewardedAds.MakeAdReady();
        }
        Build();
        Host.EnterScene(controller, GameSceneId.Dress);
        // Returns only once the icon panel has shown, so callers can click icons at once.
        WaitForPlay();
        return controller;
    }

    public static void Build()
    {
        // Shadow is a child of the main scene's puppy.
        MainScene.Child(MainScene.Puppy, "Shadow").AddComponent<TallenorSceneObjectShadow>();

        GameObject ui = Frame.NewPrefab("UI Root (2D) - Dress");
        GameObject categoryTransition = MainScene.Child(ui, "Panel - Category");
        categoryTransition.AddComponent<TallenorUITransitionPlayer>();
        categoryTransition.AddComponent<GameSceneContentAutoEvade>();
        GameObject categoryPanel = MainScene.Child(categoryTransition, "Scroll - Category");
        // The tag is how CategoryButtons finds this panel.
        categoryPanel.tag = "UIPanel_DressCategory";
        categoryPanel.AddComponent<UIPanel>();
        MainScene.Child(categoryPanel, "Grid").AddComponent<UIGrid>();

        GameObject iconPanel = MainScene.Child(ui, "Panel - Icons");
        // The tag is how Icons and WaitForPlay find this panel; WaitForPlay reads its
        // TallenorUITransitionPlayer.
        iconPanel.tag = "UIPanel_DressIcon";
        iconPanel.AddComponent<TallenorUITransitionPlayer>();
        iconPanel.AddComponent<UIPanel>();
        iconPanel.AddComponent<UIScrollView>();
        MainScene.Child(iconPanel, "Grid").AddComponent<UIGrid>();

        GameObject colourBar = MainScene.Child(ui, "Panel - Color");
        // The colour bar the colour buttons sit on, looked up by this tag.
        colourBar.tag = "UIPanel_Color";
        colourBar.AddComponent<Animation>();
        foreach (GameButtonId id in ColourIds)
        {
            GameUISpriteIDButton colour = MainScene.Button<GameUISpriteIDButton>(colourBar, "Button - " + id);
            colour.buttonId = id;
            GameObject highlight = MainScene.Child(colour.gameObject, "Highlight");
            highlight.AddComponent<UISprite>();
            highlight.SetActive(false);
        }
        // Next and Back are matched by buttonId, which is how Host.FindButton finds them in the
        // tests.
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Next").buttonId = GameButtonId.Common_Next;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Back").buttonId = GameButtonId.Common_Back;

        GameObject background = Frame.NewPrefab("Background");
        background.AddComponent<UITexture>();

        // The manager prefab is registered under the resource name the game asks for when it
        // enters the Dress scene, with the UI prefab alongside.
        GameDressSceneManager manager = Host.RegisterSceneManager<GameDressSceneManager>("scene_manager_dress", ui);
        manager.sceneBackgroundObjectPrefab = background;
        // The background texture is named here rather than given as an object.
        manager.backgroundResourceName = "puppy_dressup_bg";
        manager.uiCategoryButtonObjectPrefab = CategoryButtonPrefab();
        manager.uiIconItemObjectPrefab = IconButtonPrefab("Dress Icon");
        manager.uiIconClearItemObjectPrefab = IconButtonPrefab("Dress Icon - Clear");

        RegisterMiniStore();
        PlaceDressArt();
    }

    static GameObject CategoryButtonPrefab()
    {
        GameObject button = Frame.NewPrefab("Dress Category");
        UISprite frame = button.AddComponent<UISprite>();
        button.AddComponent<BoxCollider>();
        GameUIDressCategoryFrameSpriteButton category = button.AddComponent<GameUIDressCategoryFrameSpriteButton>();
        category.frameTarget = frame;
        category.target = MainScene.Child(button, "Icon").AddComponent<UISprite>();
        // The button data starts with three empty strings; the manager supplies the category's own
        // data.
        category.contentData = new TallenorUIFrameSpriteButtonData(string.Empty, string.Empty, string.Empty);
        return button;
    }

    static GameObject IconButtonPrefab(string pName)
    {
        GameObject button = Frame.NewPrefab(pName);
        button.AddComponent<UISprite>();
        button.AddComponent<BoxCollider>();
        GameUIDressIconSpriteButton icon = button.AddComponent<GameUIDressIconSpriteButton>();
        icon.target = MainScene.Child(button, "Icon").AddComponent<UISprite>();
        icon.m_NormalBackground = MainScene.Child(button, "Background - Normal").AddComponent<UITexture>();
        icon.m_SelectBackground = MainScene.Child(button, "Background - Select").AddComponent<UITexture>();
        // Each icon carries an unlock controller, which handles the locked-item path to the video
        // or the mini store.
        button.AddComponent<GameUnlockItemController>();
        return button;
    }

    /// <summary>Resources "common_mini_store": the mini store's manager and a popup with its transition.</summary>
    static void RegisterMiniStore()
    {
        GameObject popup = Frame.NewPrefab("UI - Mini Store");
        popup.AddComponent<TallenorUITransitionPlayer>();
        GameObject store = Frame.NewPrefab("common_mini_store");
        store.AddComponent<GameMiniStoreManager>().uiMiniStoreObjectPrefab = popup;
        // Registered under the same path that the locked-item tests look for in
        // Resources.AskedPaths.
        Resources.Register("common_mini_store", store);
    }

    /// <summary>The icon atlases of the dress-up packs and the models of both dresses.</summary>
    static void PlaceDressArt()
    {
        foreach (string atlas in new[] { "uiatlas_dress_dressup_001", "uiatlas_dress_dressup_002" })
        {
            string folder = Path.Combine(Application.streamingAssetsPath, "assetbundles_android/styles");
            Directory.CreateDirectory(folder);
            // A zero-length file is written at the bundle path, and the UIAtlas itself is
            // registered under that same file name.
            File.WriteAllBytes(Path.Combine(folder, atlas + ".atlab"), new byte[0]);
            Resources.Register(atlas + ".atlab", Frame.NewPrefab(atlas).AddComponent<UIAtlas>());
        }
        foreach (string item in new[] { "dress_001", "dress_002" })
        {
            MainScene.PlaceModelArt("model_" + item, item);
            // Each dress model gets a material using the "dress_toon" shader, placed under the
            // model's art name.
            MainScene.PlaceArt("model_" + item, "dress_toon.matab", new Material(Shader.Find("dress_toon")));
        }
    }

    /// <summary>Runs until the icon panel shows and the scene takes touches again.</summary>
    public static void WaitForPlay()
    {
        // The panel is found once, before stepping, and the condition reads its transition player
        // on each frame.
        GameObject icons = GameObject.FindWithTag("UIPanel_DressIcon");
        Assert.True(MainScene.StepUntil(() => icons.GetComponent<TallenorUITransitionPlayer>().IsShowed, 120));
    }

    public static GameUIDressCategoryFrameSpriteButton[] CategoryButtons()
    {
        return GameObject.FindWithTag("UIPanel_DressCategory").GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
    }

    public static void TapCategory(string pName)
    {
        // First throws if no category has that name; after the click one frame is stepped so the
        // panel starts changing before the wait.
        Host.Click(CategoryButtons().First(b => b.ItemData.Name == pName).gameObject);
        Frame.Step();
        WaitForPlay();
    }

    /// <summary>The items the icon panel lists (the clear button by its object name).</summary>
    public static string[] IconNames()
    {
        // An icon with no ItemData is the clear button and is listed by its object name.
        return Icons().Select(b => b.ItemData == null ? b.name : b.ItemData.itemInfo.name)
            .OrderBy(n => n, System.StringComparer.Ordinal).ToArray();
    }

    public static GameObject Icon(string pItem)
    {
        // First throws if the panel lists no icon for that item.
        return Icons().First(b => b.ItemData != null && b.ItemData.itemInfo.name == pItem).gameObject;
    }

    public static GameObject ClearIcon()
    {
        return Icons().First(b => b.ItemData == null).gameObject;
    }

    static GameUIDressIconSpriteButton[] Icons()
    {
        // GetComponentsInChildren without includeInactive returns only the icons on active
        // objects.
        return GameObject.FindWithTag("UIPanel_DressIcon").GetComponentsInChildren<GameUIDressIconSpriteButton>();
    }
}
