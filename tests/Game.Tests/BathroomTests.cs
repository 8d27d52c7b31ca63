using System.Collections.Generic;
using System.Linq;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

/// <summary>
/// The bathroom's prefabs as the scene holds them: the manager prefab (with the 3D scene objects
/// it looks up: leaves, water, particles, the bubble emitter) and its UI (tools, checklist, status
/// bar, lather bubbles, a UI camera tagged UI_Root). The UI sits 100 units above the 3D scene so
/// the two cameras' casts do not cross.
/// </summary>
public static class BathroomScene
{
    public static readonly Vector3 UiOrigin = new Vector3(0f, 100f, 0f);
    public static Camera UiCamera;
    // As an NGUI root scales its pixels: the UI camera sees 720 pixels across its height.
    public const float PixelSize = 1f / 360f;
    public static readonly float UiDepth = 1f / Mathf.Tan(30f * Mathf.Deg2Rad);

    /// <summary>Registers "scene_manager_bathroom", the lock mask, and gives the Main scene's
    /// character root the capsule the room scenes switch off.</summary>
    public static void Register()
    {
        GameObject characterRoot = MainScene.SceneRoot.transform.Find("SceneContentRoot/Character Root").gameObject;
        if (characterRoot.GetComponent<CapsuleCollider>() == null)
        {
            characterRoot.AddComponent<CapsuleCollider>();
        }
        RegisterLockMask();

        GameBathroomSceneManager manager = Host.RegisterSceneManager<GameBathroomSceneManager>("scene_manager_bathroom", BuildUI());
        GameObject scene = manager.gameObject;
        manager.StatusItemObjName = RoomScene.StarPrefab();
        manager.BubblePromptPrefab = RoomScene.PromptPrefab();
        manager.mPuppyPrefab = PuppyPrefab();
        manager.mShakeWaterParticlePerfab = Particle(Frame.NewPrefab("Particle - Shake Water"));
        manager.mShampooParticlePerfab = Frame.NewPrefab("Particle - Shampoo");
        Particle(MainScene.Child(manager.mShampooParticlePerfab, "Particle"));
        manager.mGetGiftPrefab = CareScene.GiftPrefab();
        manager.mFireWorkPrefab = Frame.NewPrefab("Firework");
        manager.stainMaterialResName = new Material(Shader.Find("stain"));
        manager.waterMaterialResName = new Material(Shader.Find("water"));

        Particle(MainScene.Child(scene, "FinishedParticle"));
        Particle(MainScene.Child(scene, "Particle_water_003"));
        BathroomBubbleEmitController emitter = MainScene.Child(scene, "Bubble Emitter").AddComponent<BathroomBubbleEmitController>();
        emitter.targetBubblePrefab = Frame.NewPrefab("Floating Bubble");
        emitter.targetBubblePrefab.AddComponent<GameObjectLookAtMainCamera>();
        foreach (string part in new[] { "Ribcage", "Pelvis", "Head", "Back" })
        {
            GameObject leaf = MainScene.Child(MainScene.Child(scene, "Leaf_Parent_" + part), "Leaf");
            leaf.AddComponent<BoxCollider>().size = Vector3.one * 0.15f;
            leaf.AddComponent<GameBathroomColliderData>().selfBathroomColliderType = BathroomColliderType.LeafType;
        }
    }

    static void RegisterLockMask()
    {
        GameObject mask = Frame.NewPrefab("common_scene_lock_mask");
        mask.AddComponent<GameSceneLockMask>();
        MainScene.Button<GameUISpriteIDButton>(mask, "Button - Map").buttonId = GameButtonId.Common_Map;
        Resources.Register("common_scene_lock_mask", mask);
    }

    // The bath puppy: a body model (turned by the scene, scaled to cover the Main scene's
    // background box), the four bones the leaves hang on, and its clips.
    static GameObject PuppyPrefab()
    {
        GameObject puppy = Frame.NewPrefab("puppy_bath");
        Animation animation = puppy.AddComponent<Animation>();
        foreach (string clip in new[] { "Standby", "boutique_eyes", "boutique_eyes_002", "boutique_rinse_001",
            "boutique_rinse_002", "boutique_water", "boutique_happy", "interaction01" })
        {
            animation.AddClip(new AnimationClip(), clip);
        }
        GameObject body = MainScene.Child(puppy, "character_body_001");
        body.transform.localScale = Vector3.one * 1.5f;
        SkinnedMeshRenderer renderer = body.AddComponent<SkinnedMeshRenderer>();
        renderer.material = new Material(Shader.Find("dress_toon"));
        renderer.sharedMesh = new Mesh();
        Child(puppy, "puppy Head", new Vector3(-0.35f, 0.55f, 1.1f));
        Child(puppy, "puppy R UpperArm", new Vector3(0.15f, 0.55f, 1.1f));
        Child(puppy, "puppy Neck1", new Vector3(-0.35f, 0.05f, 1.1f));
        Child(puppy, "bizi", new Vector3(0.15f, 0.05f, 1.1f));
        MainScene.Child(MainScene.Child(puppy, "puppy"), "puppy Pelvis");
        return puppy;
    }

    static GameObject BuildUI()
    {
        GameObject ui = Frame.NewPrefab("UI Root - Bathroom");
        GameObject frame = Child(ui, "Panel - Bathroom", UiOrigin);
        frame.transform.localScale = Vector3.one * PixelSize;
        GameObject camera = Child(ui, "Camera - UI", UiOrigin + new Vector3(0f, 0f, -UiDepth));
        camera.tag = "UI_Root";
        camera.AddComponent<Camera>();

        RoomScene.AddMoodBar(frame);
        MainScene.Child(frame, "Bath_Sprite_ToolShield");
        MainScene.Child(frame, "Center");
        MainScene.Child(frame, "UI - Sprite Button (Id) - Home");
        MainScene.Child(frame, "BathroomUI - Sprite Button (Id) - Checklist").AddComponent<Animation>();
        Particle(MainScene.Child(MainScene.Child(frame, "BigCompleteParticles"), "Particle"));
        Particle(MainScene.Child(MainScene.Child(frame, "SmallCompleteParticles"), "Particle"));

        GameUIBathroomCheckListData checkList = MainScene.Child(frame, "Check List").AddComponent<GameUIBathroomCheckListData>();
        checkList.targetProgressSlider = MainScene.Child(checkList.gameObject, "Slider").AddComponent<UISlider>();
        checkList.targetProgressLabel = MainScene.Child(checkList.gameObject, "Label").AddComponent<UILabel>();
        checkList.targetListParentObj = MainScene.Child(checkList.gameObject, "List");
        checkList.brushFinishObj = Hidden(checkList.targetListParentObj, "Brush Done");
        checkList.spongFinishObj = Hidden(checkList.targetListParentObj, "Sponge Done");
        checkList.showerFinishObj = Hidden(checkList.targetListParentObj, "Shower Done");
        checkList.towelFinishObj = Hidden(checkList.targetListParentObj, "Towel Done");
        checkList.perfumeFinishObj = Hidden(checkList.targetListParentObj, "Perfume Done");

        GameBathroomTipController tips = MainScene.Child(frame, "Tips").AddComponent<GameBathroomTipController>();
        tips.targetTipObj = Hidden(tips.gameObject, "Tip");
        tips.fingerObj = Hidden(tips.gameObject, "Finger");
        tips.targetBrushTipObjs = new GameObject[0];
        tips.BrushArrowTipSprite = new GameObject[0];
        tips.initArrowPos = new Vector3[3];

        // Lather bubbles over the middle of the puppy as the cameras see it.
        GameObject bubbles = MainScene.Child(frame, "Bubbles");
        foreach (Vector3 at in new[] { new Vector3(-60f, 150f, 0f), new Vector3(100f, 200f, 0f) })
        {
            GameObject bubble = Child(bubbles, "SamllBubble", at);
            bubble.AddComponent<BathroomBubbleAnimationPlay>().targetScale = Vector3.one;
            bubble.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
        }

        // The five tools, each in its slot beside a hidden "CompleteParent" badge, at the left
        // edge, where the cameras see no puppy.
        Tool(frame, GameItemId.Bathroom_Brush, -580f, 240f);
        Tool(frame, GameItemId.Bathroom_Sponge, -580f, 120f);
        Tool(frame, GameItemId.Bathroom_Showers, -580f, 0f);
        Tool(frame, GameItemId.Bathroom_Tower, -580f, -120f);
        Particle(MainScene.Child(Tool(frame, GameItemId.Bathroom_Perfume, -580f, -240f), "Spray"));
        return ui;
    }

    static GameObject Tool(GameObject pFrame, GameItemId pId, float x, float y)
    {
        GameObject slot = Child(pFrame, "Slot - " + pId, new Vector3(x, y, 0f));
        Hidden(slot, "CompleteParent");
        GameObject item = MainScene.Child(slot, "Tool - " + pId);
        item.AddComponent<UISprite>();
        item.AddComponent<GameUIDragDropItem>().mItemId = pId;
        return item;
    }

    public static GameObject Child(GameObject pParent, string pName, Vector3 pLocal)
    {
        GameObject child = MainScene.Child(pParent, pName);
        child.transform.localPosition = pLocal;
        return child;
    }

    public static GameObject Hidden(GameObject pParent, string pName)
    {
        GameObject child = MainScene.Child(pParent, pName);
        child.SetActive(false);
        return child;
    }

    public static GameObject Particle(GameObject pObj)
    {
        pObj.AddComponent<ParticleSystem>();
        return pObj;
    }
}

/// <summary>What the care rooms share beyond the rooms' mood bar: the gift, collecting stars, buying the room.</summary>
public static class CareScene
{
    public static GameObject GiftPrefab()
    {
        GameObject gift = Frame.NewPrefab("Gift");
        GameGiftEffect effect = gift.AddComponent<GameGiftEffect>();
        effect.giftIconTrans = MainScene.Child(gift, "Gift Icon").transform;
        effect.foodIconTrans = MainScene.Child(gift, "Food Icon").transform;
        effect.label = MainScene.Child(gift, "Label").AddComponent<UILabel>();
        effect.background1Trans = MainScene.Child(gift, "Background 1").transform;
        effect.background2Trans = MainScene.Child(gift, "Background 2").transform;
        effect.grayTexture = MainScene.Child(gift, "Gray");
        MainScene.Button<GameUISpriteIDButton>(gift, "Button - Gift").buttonId = GameButtonId.Common_Close;
        return gift;
    }

    /// <summary>Taps every landed star until the bar is full (or the frames run out).</summary>
    public static bool CollectStars(System.Func<bool> pFull, int pMaxFrames = 300)
    {
        for (int i = 0; i < pMaxFrames && !pFull(); i += 3)
        {
            foreach (GameUIStatusValueButton star in Object.FindObjectsOfType<GameUIStatusValueButton>())
            {
                star.mStatusValueSpr.SendMessage("OnPress", true);
            }
            Frame.Step(3);
        }
        return pFull();
    }

    public static string StarLabel()
    {
        return GameObject.Find("Label-StarValue").GetComponent<UILabel>().text;
    }

    /// <summary>Buys a product as the store does: paid in billing, then the plugin's purchase.</summary>
    public static void Buy(GameMainController pController, GameStoreProductId pProduct)
    {
        string bundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(pProduct);
        PsdkBilling.MarkPaid(bundleId);
        pController.StartCoroutine(GamePluginManager.ShareManager.StoreKitPurchaseProduct(bundleId));
        Frame.Step(3);
    }
}

/// <summary>J24 bathe the puppy (and J28's tap in the bathroom), with the bathroom's lock (J34).</summary>
public class BathroomTests
{
    static GameBathroomSceneManager Enter(GameMainController pController)
    {
        GameBathroomSceneManager manager = (GameBathroomSceneManager)Host.EnterScene(pController, GameSceneId.Bathroom);
        BathroomScene.UiCamera = GameObject.Find("Camera - UI").GetComponent<Camera>();
        return manager;
    }

    static GameMainController StartBought()
    {
        GameMainController controller = Host.StartGame();
        BathroomScene.Register();
        CareScene.Buy(controller, GameStoreProductId.SceneLimitation_Bath);
        return controller;
    }

    static GameUIDragDropItem Tool(GameItemId pId)
    {
        return Object.FindObjectsOfType<GameUIDragDropItem>().First(i => i.mItemId == pId);
    }

    // Moves the item so that the point pTip of it (in its own space) is at the UI point pUi, and
    // lets the game see it there (the game reads the item before it follows a drag step).
    static void DragTo(GameUIDragDropItem pItem, Vector3 pUi, Vector3 pTip = default(Vector3))
    {
        Transform t = pItem.transform;
        Vector3 want = pUi - (t.TransformPoint(pTip) - t.position);
        Vector3 d = t.parent.InverseTransformPoint(want) - t.localPosition;
        pItem.SendMessage("OnDrag", new Vector2(d.x, d.y));
        pItem.SendMessage("OnDrag", Vector2.zero);
    }

    // The UI point whose screen point the main camera sees the world point at.
    static Vector3 UiPointOver(Vector3 pWorld)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(pWorld);
        return BathroomScene.UiCamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, BathroomScene.UiDepth));
    }

    static void Press(GameUIDragDropItem pItem)
    {
        pItem.SendMessage("OnPress", true);
        pItem.SendMessage("OnDragStart");
    }

    static void Release(GameUIDragDropItem pItem)
    {
        pItem.SendMessage("OnDragEnd");
        pItem.SendMessage("OnPress", false);
        Frame.Step(2);
    }

    // Rubs the item over the given UI points for about the given seconds.
    static void Rub(GameUIDragDropItem pItem, Vector3[] pUiPoints, float pSeconds, Vector3 pTip = default(Vector3))
    {
        Press(pItem);
        for (float t = 0f; t < pSeconds; t += 0.1f)
        {
            foreach (Vector3 p in pUiPoints)
            {
                DragTo(pItem, p, pTip);
            }
            Frame.Step(3);
        }
        Release(pItem);
    }

    static Vector3[] Bubbles()
    {
        return GameObject.Find("Bubbles").GetComponentsInChildren<BathroomBubbleAnimationPlay>(true).Select(b => b.transform.position).ToArray();
    }

    static Vector3 BodyUi()
    {
        return UiPointOver(GameObject.Find("character_body_001").transform.position + new Vector3(0f, 0.2f, 0f));
    }

    static readonly Vector3 ShowerHead = new Vector3(-135f, -150f, 0f);

    [Fact]
    public void J24_TheBathroomStaysLockedUntilBought()
    {
        GameMainController controller = Host.StartGame();
        BathroomScene.Register();

        Enter(controller);
        Frame.Step(3);

        Assert.NotNull(Object.FindObjectOfType<GameSceneLockMask>());
        Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Bathroom));
    }

    [Fact]
    public void J24_FiveToolsBatheThePuppyTickTheListAndEarnAGift()
    {
        GameMainController controller = StartBought();
        GameBathroomSceneManager bathroom = Enter(controller);
        Frame.Step(5);
        Assert.Null(Object.FindObjectOfType<GameSceneLockMask>());
        int gifts = GameData.SharedData.GiftCount;
        GameUIBathroomCheckListData checkList = Object.FindObjectOfType<GameUIBathroomCheckListData>();

        // Brush: each leaf brushed drops off; the fourth finishes the brush.
        GameUIDragDropItem brush = Tool(GameItemId.Bathroom_Brush);
        Press(brush);
        foreach (GameBathroomColliderData leaf in Object.FindObjectsOfType<GameBathroomColliderData>()
            .Where(d => d.selfBathroomColliderType == BathroomColliderType.LeafType).ToArray())
        {
            DragTo(brush, UiPointOver(leaf.transform.position));
            Assert.Null(leaf.transform.parent);
        }
        Release(brush);
        Assert.Equal(4, bathroom.leafMessionCompleteNum);
        Assert.True(bathroom.BrushCompleteStatus);

        // Sponge over the puppy: lathers until every bubble is open.
        Rub(Tool(GameItemId.Bathroom_Sponge), Bubbles(), 2.5f);
        Assert.True(bathroom.SpongeCompleteStatus);

        // Shower over the lather: closes the bubbles and rinses.
        Rub(Tool(GameItemId.Bathroom_Showers), Bubbles(), 3.5f, ShowerHead);
        Assert.Equal(0, bathroom.OpenBubbleCount());
        Assert.True(bathroom.ShowersCompleteStatus);

        Rub(Tool(GameItemId.Bathroom_Tower), new[] { BodyUi() }, 2.5f);
        Assert.True(bathroom.TowelCompleteStatus);
        Rub(Tool(GameItemId.Bathroom_Perfume), new[] { BodyUi() }, 2.5f);
        Assert.True(bathroom.PerfumeCompleteStatus);

        Frame.Step(12);
        Assert.Equal(5, bathroom.showerAllToolCompleteNum);
        Assert.Equal(1f, checkList.targetProgressSlider.value, 3);
        Assert.True(new[] { checkList.brushFinishObj, checkList.spongFinishObj, checkList.showerFinishObj,
            checkList.towelFinishObj, checkList.perfumeFinishObj }.All(o => o.activeSelf));

        Assert.True(CareScene.CollectStars(() => CareScene.StarLabel() == "100/100"));
        MainScene.StepUntil(() => GameObject.Find("Button - Gift") != null, 200);
        Frame.Step(3);
        Host.Click(GameObject.Find("Button - Gift"));
        Assert.Empty(Frame.Exceptions);
        // (No map prefab is registered here: the switch stops at loading it.)
        MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 120);

        Assert.Equal(gifts + 1, GameData.SharedData.GiftCount);
        Assert.Contains("scene_manager_map", Resources.AskedPaths);
    }

    [Fact]
    public void J24_ToolsOutOfTurnOrOffThePuppyMakeNoProgress()
    {
        GameBathroomSceneManager bathroom = Enter(StartBought());
        Frame.Step(5);

        // The brush swept beside the puppy drops no leaf.
        GameUIDragDropItem brush = Tool(GameItemId.Bathroom_Brush);
        Press(brush);
        DragTo(brush, brush.transform.position + new Vector3(0f, -0.2f, 0f));
        Release(brush);
        // The towel before the shower, the shower before the sponge: both on the puppy.
        Rub(Tool(GameItemId.Bathroom_Tower), new[] { BodyUi() }, 2.5f);
        Rub(Tool(GameItemId.Bathroom_Showers), new[] { BodyUi() }, 3.5f, ShowerHead);

        Assert.Equal(0, bathroom.leafMessionCompleteNum);
        Assert.Equal(0f, bathroom.TowelProgressValue);
        Assert.Equal(0f, bathroom.ShowersProgressValue);
        Assert.Equal(0, bathroom.showerAllToolCompleteNum);
        Assert.Equal(0f, Object.FindObjectOfType<GameUIBathroomCheckListData>().targetProgressSlider.value);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J28_TappingThePuppyInTheBathPlaysItsReaction()
    {
        GameMainController controller = StartBought();
        Enter(controller);
        // The puppy takes the taps once it stands by after a first wash stroke.
        Rub(Tool(GameItemId.Bathroom_Brush), new[] { BodyUi() }, 0.2f);
        Assert.True(MainScene.StepUntil(() => GameObject.Find("character_body_001").transform.parent.GetComponent<Animation>().IsPlaying("Standby"), 90));

        Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find("character_body_001").transform.position);
        controller.GetComponentInChildren<TapRecognizer>().RaiseTap(Input.mousePosition);
        Frame.Step(1);

        Assert.True(GameObject.Find("character_body_001").transform.parent.GetComponent<Animation>().IsPlaying("interaction01"));
        Assert.Empty(Frame.Exceptions);
    }
}
