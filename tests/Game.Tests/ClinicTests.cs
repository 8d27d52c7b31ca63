using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The clinic's prefabs as the scene holds them: the manager prefab (with the scene objects it
/// looks up: the finish particle and "character_body_001", whose skin texture has real pixels;
/// the puppy doll, firework and gift prefabs), its UI (eight tools in two groups, the sick items
/// they treat, the checklist, the thorn plate, the magnifier with its bug game, the x-ray with its
/// bones panel, the status bar) and the three "SpliceBonesParent_n" bone games. The UI is laid out
/// in pixels (1/360 of a unit, as an NGUI root scales it) on the plane of the Main scene's UI
/// camera, which is orthographic as NGUI's is and lies 100 units above the 3D scene.
/// </summary>
public static class ClinicScene
{
    public const float PixelSize = 1f / 360f;
    public static readonly Color SkinColour = new Color(0.9f, 0.7f, 0.5f, 1f);

    // Where each tool touches its target, in the tool's own pixels (as GameClinicSceneManager probes).
    public static readonly Vector3 ThermometerTip = new Vector3(-60f, 60f, 0f);
    public static readonly Vector3 SyringeTip = new Vector3(-20f, -20f, 0f);
    public static readonly Vector3 StethoscopeTip = new Vector3(0f, 50f, 0f);
    public static readonly Vector3 ClipsTip = new Vector3(-20f, -50f, 0f);
    public static readonly Vector3 SprayTip = new Vector3(-50f, 50f, 0f);
    public static readonly Vector3 LensOffset = new Vector3(-50f, 50f, 0f);

    /// <summary>Registers "scene_manager_clinic", its bone games and the lock mask.</summary>
    public static void Register()
    {
        GameObject characterRoot = MainScene.SceneRoot.transform.Find("SceneContentRoot/Character Root").gameObject;
        if (characterRoot.GetComponent<Collider>() == null)
        {
            characterRoot.AddComponent<CapsuleCollider>();
        }
        // The room behind the clinic puppy, where the clinic camera looks past it.
        MainScene.SceneRoot.transform.Find("SceneContentRoot/Background Root").GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -3f);
        Camera uiCamera = MainScene.UIRoot.GetComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1f;
        MainScene.UIRoot.transform.position = new Vector3(0f, 100f, 0f);

        GameObject mask = Frame.NewPrefab("common_scene_lock_mask");
        mask.AddComponent<GameSceneLockMask>();
        MainScene.Button<GameUISpriteIDButton>(mask, "Button - Map").buttonId = GameButtonId.Common_Map;
        Resources.Register("common_scene_lock_mask", mask);

        GameClinicSceneManager manager = Host.RegisterSceneManager<GameClinicSceneManager>("scene_manager_clinic", BuildUI());
        manager.StatusItemObjName = RoomScene.StarPrefab();
        manager.BubblePromptPrefab = RoomScene.PromptPrefab();
        manager.mGetGiftPrefab = CareScene.GiftPrefab();
        manager.mFireWorkPrefab = Frame.NewPrefab("Firework");
        manager.mPuppyDollPrefab = DollPrefab();
        GameObject scene = manager.gameObject;
        MainScene.Child(scene, "FinishedParticle").AddComponent<ParticleSystem>();
        Texture2D skin = new Texture2D(4, 4);
        skin.SetPixels(0, 0, 4, 4, Enumerable.Repeat(SkinColour, 16).ToArray());
        SkinnedMeshRenderer body = MainScene.Child(scene, "character_body_001").AddComponent<SkinnedMeshRenderer>();
        body.material = new Material(Shader.Find("dress_toon"));
        body.material.mainTexture = skin;

        for (int i = 0; i < 3; i++)
        {
            Resources.Register("SpliceBonesParent_" + i, BoneGamePrefab(i));
        }
        // The map the clinic returns to (its own play is another area's: kept still).
        Host.RegisterSceneManager<GameMapSceneManager>("scene_manager_map", null).enabled = false;
    }

    // The clinic puppy: its clips and the bones the dress system hangs its models on.
    static GameObject DollPrefab()
    {
        GameObject doll = Frame.NewPrefab("puppy_doll");
        Animation animation = doll.AddComponent<Animation>();
        foreach (string clip in new[] { "clinic_stand", "clinic_pain_001", "clinic_pain_002", "clinic_medicine",
            "clinic_happy_001", "clinic_happy_002", "hos_click", "Standby" })
        {
            animation.AddClip(new AnimationClip { length = 1f }, clip);
        }
        MainScene.Child(MainScene.Child(MainScene.Child(doll, "puppy"), "puppy Pelvis"), GameData.SharedData.CharacterRootBoneName);
        return doll;
    }

    static GameObject BuildUI()
    {
        GameObject ui = Frame.NewPrefab("UI Root - Clinic");
        GameObject panel = MainScene.Child(ui, "Panel - Clinic");
        panel.transform.localScale = Vector3.one * PixelSize;
        RoomScene.AddMoodBar(panel);
        MainScene.Child(panel, "UI - Sprite Button (Id) - Map");
        MainScene.Child(panel, "Panel_Center_gift");
        MainScene.Child(MainScene.Child(panel, "FingerTip"), "Finger").AddComponent<UITexture>();
        MainScene.Child(ui, "CameraMagnifier");
        foreach (string group in new[] { "SmallCompleteParticles", "BigCompleteParticles", "SpliceBoneParticle" })
        {
            MainScene.Child(MainScene.Child(panel, group), "Particle").AddComponent<ParticleSystem>();
        }
        // The shield lies behind the whole UI: a lifted finger is over it, and the probes of the
        // tools reach a sick item before it.
        At(panel, "ToolsShield", new Vector3(0f, 0f, 5f)).AddComponent<BoxCollider>().size = new Vector3(1280f, 720f, 1f);
        GameUISpriteIDButton checkListButton = MainScene.Button<GameUISpriteIDButton>(panel, "UI - Sprite Button (Id) - Checklist");
        checkListButton.buttonId = GameButtonId.Main_Start;
        checkListButton.gameObject.AddComponent<Animation>();
        checkListButton.transform.localPosition = new Vector3(580f, 300f, 0f);
        CheckList(panel);

        // The plate the clips drop thorns on: off screen at the left until a thorn is held.
        GameObject plate = At(panel, "Sprite_Plate", new Vector3(-150f, 190f, 0f));
        plate.AddComponent<UISprite>().atlas = Frame.NewPrefab("Clinic Atlas").AddComponent<UIAtlas>();
        Sick(plate, PlayCheckItemType.Clinic_PlateCheck);

        // The sick items, in rows across the middle and right of the screen.
        Sick(At(panel, "Sick - Thermometer", new Vector3(0f, -80f, 0f)), PlayCheckItemType.Clinic_ThermometerCheck);
        Sick(At(panel, "Sick - Syringe", new Vector3(150f, -80f, 0f)), PlayCheckItemType.Clinic_SyringesCheck);
        Sick(At(panel, "Sick - Heart", new Vector3(300f, -80f, 0f)), PlayCheckItemType.Clinic_HeartBeatCheck);
        Sick(At(panel, "Sick - Mouth", new Vector3(450f, -80f, 0f)), PlayCheckItemType.Clinic_MedicineCheck);
        for (int i = 0; i < 3; i++)
        {
            Sick(At(panel, "Thorn_" + i, new Vector3(150f * i, -210f, 0f)), PlayCheckItemType.Clinic_ThornCheck);
            GameClinicSickItemData scar = Sick(At(panel, "Scar_" + i, new Vector3(150f * i, -330f, 0f)), PlayCheckItemType.Clinic_ScarCheck);
            scar.selfChildUISprite = MainScene.Child(scar.gameObject, "Scar").AddComponent<UISprite>();
            Sick(At(panel, "Sprite_Magcheck_" + i, new Vector3(150f * i, 50f, 0f)), PlayCheckItemType.Clinic_MagnifierCheck);
        }
        Sick(At(panel, "Sick - Bone", new Vector3(450f, 50f, 0f)), PlayCheckItemType.Clinic_SpliceCheck);

        // The x-ray: the window that follows the tool, and the bones panel with the three breaks.
        MainScene.Child(panel, "XRayMachineParent");
        GameObject bones = MainScene.Child(panel, "Panel_Bones");
        bones.AddComponent<UIPanel>();
        for (int i = 0; i < 3; i++)
        {
            MainScene.Child(bones, "Sprite_BreakBone_" + i).AddComponent<UISprite>();
        }
        MainScene.Child(panel, "Sprite_ light").AddComponent<UISprite>();
        MainScene.Child(panel, "Anchor (Center)");

        // The magnifier: its lens, the flash over a found spot, and the bug game on the skin.
        MainScene.Child(panel, "Magnifier_Parent");
        MainScene.Child(panel, "Sprite_findBug").AddComponent<UISprite>();
        GameObject bugs = MainScene.Child(panel, "magnigier_Bugs_parent");
        bugs.AddComponent<GameClinicMagnifierPlateParent>().targetCloseButton = MainScene.Button<UISprite>(bugs, "Button - Close").gameObject;
        MainScene.Child(bugs, "Texture_Skin").AddComponent<UITexture>();
        for (int i = 0; i < 5; i++)
        {
            GameObject road = At(bugs, "Bug Road " + i, new Vector3(-200f + 100f * i, 0f, 0f));
            road.AddComponent<UIPlayTween>();
            GameObject bug = MainScene.Child(road, "Bug");
            bug.AddComponent<UISprite>();
            bug.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
            bug.AddComponent<GameClinicBugData>();
        }

        // The toolbar: the first group, then the second (shown when the bar slides up).
        GameObject tools = MainScene.Child(panel, "UI - Obj - Foods");
        Tool(tools, GameItemId.Clinic_Syringes, 240f).AddComponent<UISlider>();
        GameClinicPlayToolEffect beat = Tool(tools, GameItemId.Clinic_Heartbeat, 80f).AddComponent<GameClinicPlayToolEffect>();
        beat.GetComponent<GameUIDragDropItem>().childEffectObj = Hidden(beat.gameObject, "Stethoscope");
        beat.heartBeatParentObj = MainScene.Child(panel, "Heart Beat");
        beat.targetWaveSprite = MainScene.Child(beat.heartBeatParentObj, "Wave").AddComponent<UISprite>();
        beat.targetHeartTweenScales = new TweenScale[3];
        beat.targetHeartTweenColors = new TweenColor[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject heart = MainScene.Child(beat.heartBeatParentObj, "Heart " + i);
            beat.targetHeartTweenScales[i] = heart.AddComponent<TweenScale>();
            beat.targetHeartTweenColors[i] = heart.AddComponent<TweenColor>();
            beat.targetHeartTweenScales[i].enabled = beat.targetHeartTweenColors[i].enabled = false;
        }
        Tool(tools, GameItemId.Clinic_Medication, -80f);
        Tool(tools, GameItemId.Clinic_Magnifier, -240f);
        Tool(tools, GameItemId.Clinic_Clips, 240f - 768f);
        GameObject spray = Tool(tools, GameItemId.Clinic_DrugSpray, 80f - 768f);
        MainScene.Child(spray, "Spray").AddComponent<ParticleSystem>();
        GameClinicTipController tip = spray.AddComponent<GameClinicTipController>();
        tip.targetToolTips = new[] { Hidden(spray, "Spray Tip") };
        tip.targetArrows = new GameObject[0];
        Tool(tools, GameItemId.Clinic_XrayMachine, -80f - 768f);
        Tool(tools, GameItemId.Clinic_Thermometer, -240f - 768f).AddComponent<UISlider>().value = 0f;
        return ui;
    }

    static void CheckList(GameObject pPanel)
    {
        GameHospitalCureListData list = MainScene.Child(pPanel, "Check List").AddComponent<GameHospitalCureListData>();
        list.targetProgressSlider = MainScene.Child(list.gameObject, "Slider").AddComponent<UISlider>();
        list.targetProgressLabel = MainScene.Child(list.gameObject, "Label").AddComponent<UILabel>();
        list.grayBgObj = MainScene.Child(list.gameObject, "Gray");
        list.targetListParentObj = MainScene.Child(list.gameObject, "List");
        MainScene.Button<GameUISpriteIDButton>(list.targetListParentObj, "Button - Close").buttonId = GameButtonId.Common_Close;
        GameObject done = list.targetListParentObj;
        list.thermometerFinishObj = Hidden(done, "Thermometer Done");
        list.syringFihishObj = Hidden(done, "Syringe Done");
        list.heartFihishObj = Hidden(done, "Heart Done");
        list.medicineFihishObj = Hidden(done, "Medicine Done");
        list.clipFihishObj = Hidden(done, "Clips Done");
        list.sprayFihishObj = Hidden(done, "Spray Done");
        list.xrayFihishObj = Hidden(done, "Xray Done");
        list.magnifierFihishObj = Hidden(done, "Magnifier Done");
    }

    // A tool in its slot at the left edge; the slot's play-tween shows the tool done.
    static GameObject Tool(GameObject pTools, GameItemId pId, float y)
    {
        GameObject slot = At(pTools, "Slot - " + pId, new Vector3(-580f, y, 0f));
        slot.AddComponent<UIPlayTween>();
        GameObject item = MainScene.Button<UISprite>(slot, "Tool - " + pId).gameObject;
        item.GetComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
        item.AddComponent<GameUIDragDropItem>().mItemId = pId;
        item.AddComponent<GameUIChangeWidgetDepth>().targetUIWidgets = new UIWidget[0];
        return item;
    }

    static GameClinicSickItemData Sick(GameObject pObj, PlayCheckItemType pType)
    {
        if (pObj.GetComponent<UISprite>() == null)
        {
            pObj.AddComponent<UISprite>();
        }
        pObj.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
        GameClinicSickItemData data = pObj.AddComponent<GameClinicSickItemData>();
        data.selfItemType = pType;
        return data;
    }

    // A bone game: three pieces, each dragged onto its slot in the top left; a shield behind
    // them while one is dragged, and the close button.
    static GameObject BoneGamePrefab(int pIndex)
    {
        GameObject game = Frame.NewPrefab("SpliceBonesParent_" + pIndex);
        GameClinicSpliceParentController parent = game.AddComponent<GameClinicSpliceParentController>();
        parent.mSpliceCloseButton = MainScene.Button<UISprite>(game, "Button - Close").gameObject;
        parent.mSpliceShieldObj = At(game, "Shield", new Vector3(0f, 0f, 5f));
        parent.mSpliceShieldObj.AddComponent<BoxCollider>().size = new Vector3(1280f, 720f, 1f);
        parent.mSpliceShieldObj.GetComponent<Collider>().enabled = false;
        for (int i = 0; i < 3; i++)
        {
            GameObject area = At(game, "Bone Area " + i, new Vector3(-450f + 150f * i, 280f, 0f));
            area.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
            GameObject piece = MainScene.Button<UISprite>(At(game, "Bone Slot " + i, new Vector3(250f + 150f * i, 280f, 0f)), "Bone").gameObject;
            GameClinicSpliceBoneController bone = piece.AddComponent<GameClinicSpliceBoneController>();
            bone.targetShieldObj = parent.mSpliceShieldObj;
            bone.targetCloseButtonObj = parent.mSpliceCloseButton;
            bone.targetBoneAreaObj = area;
        }
        return game;
    }

    static GameObject At(GameObject pParent, string pName, Vector3 pLocal)
    {
        GameObject child = MainScene.Child(pParent, pName);
        child.transform.localPosition = pLocal;
        return child;
    }

    static GameObject Hidden(GameObject pParent, string pName)
    {
        GameObject child = MainScene.Child(pParent, pName);
        child.SetActive(false);
        return child;
    }
}

/// <summary>J25 treat the puppy at the clinic (and J28's tap in the clinic), with its lock (J34).</summary>
public class ClinicTests
{
    static GameMainController StartClinic(bool pBought)
    {
        GameMainController controller = Host.StartGame();
        ClinicScene.Register();
        if (pBought)
        {
            CareScene.Buy(controller, GameStoreProductId.SceneLimitation_Clinic);
        }
        Host.EnterScene(controller, GameSceneId.Clinic);
        // The puppy is dressed and the broken bone's game loaded once the switch has finished.
        MainScene.StepUntil(() => GameObject.Find("Anchor (Center)").transform.childCount > 0, 120);
        return controller;
    }

    static GameUIDragDropItem Tool(GameItemId pId)
    {
        return Object.FindObjectsOfType<GameUIDragDropItem>().First(i => i.mItemId == pId);
    }

    static GameClinicSickItemData[] Sick(PlayCheckItemType pType)
    {
        return Object.FindObjectsOfType<GameClinicSickItemData>().Where(s => s.selfItemType == pType).ToArray();
    }

    static GameHospitalCureListData CheckList()
    {
        return Object.FindObjectOfType<GameHospitalCureListData>();
    }

    static void Press(GameUIDragDropItem pItem)
    {
        pItem.SendMessage("OnPress", true);
        pItem.SendMessage("OnDragStart");
    }

    // Moves the tool so that its point pTip is over pUi (a point of the UI plane); the game reads
    // the tool where it was before each drag step, so a second, empty step lets it see it there.
    static void DragTo(GameUIDragDropItem pItem, Vector3 pUi, Vector3 pTip = default(Vector3))
    {
        Transform t = pItem.transform;
        Vector3 want = pUi - (t.TransformPoint(pTip) - t.position);
        Vector3 d = t.parent.InverseTransformPoint(want) - t.localPosition;
        pItem.SendMessage("OnDrag", new Vector2(d.x, d.y));
        pItem.SendMessage("OnDrag", Vector2.zero);
    }

    // Lifts the finger over whatever UI lies under the tool.
    static void Release(GameUIDragDropItem pItem)
    {
        RaycastHit hit;
        Physics.Raycast(new Ray(pItem.transform.position - Vector3.forward, Vector3.forward), out hit, 2f);
        UICamera.lastHit = hit;
        pItem.SendMessage("OnDragEnd");
        pItem.SendMessage("OnPress", false);
        UICamera.lastHit = new RaycastHit();
        Frame.Step(2);
    }

    // One tool from its slot onto a target, let go there, and run until the task is ticked.
    static void Treat(GameItemId pTool, PlayCheckItemType pTarget, Vector3 pTip, GameObject pTick)
    {
        GameUIDragDropItem tool = Tool(pTool);
        Press(tool);
        DragTo(tool, Sick(pTarget)[0].transform.position, pTip);
        Release(tool);
        Assert.True(MainScene.StepUntil(() => pTick.activeSelf, 240), pTool + " was not ticked");
        Frame.Step(15);
    }

    static void TapStars(int pFrames = 30)
    {
        CareScene.CollectStars(() => false, pFrames);
    }

    [Fact]
    public void J25_TheClinicStaysLockedUntilBought()
    {
        StartClinic(false);
        Frame.Step(3);
        Assert.NotNull(Object.FindObjectOfType<GameSceneLockMask>());

        GameUIDragDropItem syringe = Tool(GameItemId.Clinic_Syringes);
        Press(syringe);
        DragTo(syringe, Sick(PlayCheckItemType.Clinic_SyringesCheck)[0].transform.position, ClinicScene.SyringeTip);
        Release(syringe);
        Frame.Step(150);

        Assert.Equal(0f, CheckList().targetProgressSlider.value);
        Assert.False(CheckList().syringFihishObj.activeSelf);
        Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Clinic));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J25_EightTreatmentsFillTheChecklistEarnAGiftAndReturnToTheMap()
    {
        GameMainController controller = StartClinic(true);
        Assert.Null(Object.FindObjectOfType<GameSceneLockMask>());
        // The bug game's skin is tinted with the pixel read from the puppy's skin texture.
        Assert.Equal(ClinicScene.SkinColour, GameObject.Find("Panel - Clinic").GetComponentsInChildren<UITexture>(true)
            .First(t => t.name == "Texture_Skin").color);
        GameHospitalCureListData list = CheckList();
        int gifts = GameData.SharedData.GiftCount;

        // First group: syringe, stethoscope, medicine, magnifier.
        Treat(GameItemId.Clinic_Syringes, PlayCheckItemType.Clinic_SyringesCheck, ClinicScene.SyringeTip, list.syringFihishObj);
        Assert.Equal(0.125f, list.targetProgressSlider.value, 3);
        Assert.Equal("12%", list.targetProgressLabel.text);
        TapStars();
        Assert.NotEqual("0/100", CareScene.StarLabel());
        Treat(GameItemId.Clinic_Heartbeat, PlayCheckItemType.Clinic_HeartBeatCheck, ClinicScene.StethoscopeTip, list.heartFihishObj);
        Treat(GameItemId.Clinic_Medication, PlayCheckItemType.Clinic_MedicineCheck, Vector3.zero, list.medicineFihishObj);
        FindAndTapTheBugs(list);
        TapStars();

        // Second group: thermometer, clips, spray, x-ray.
        Treat(GameItemId.Clinic_Thermometer, PlayCheckItemType.Clinic_ThermometerCheck, ClinicScene.ThermometerTip, list.thermometerFinishObj);
        PullTheThorns(list);
        SprayTheScars(list);
        TapStars();
        XRayAndSpliceTheBone(list);

        // All eight ticked; with every star in the bar the gift comes, and the map follows.
        Assert.Equal(1f, list.targetProgressSlider.value, 3);
        Assert.Equal("100%", list.targetProgressLabel.text);
        Assert.True(CareScene.CollectStars(() => CareScene.StarLabel() == "100/100"));
        Assert.True(MainScene.StepUntil(() => GameObject.Find("Button - Gift") != null, 150));
        Frame.Step(3);
        Host.Click(GameObject.Find("Button - Gift"));
        Assert.True(MainScene.StepUntil(() => controller.mCurrSceneManager is GameMapSceneManager, 300));

        Assert.Empty(Frame.Exceptions);
        Assert.Equal(gifts + 1, GameData.SharedData.GiftCount);
        Assert.Contains("scene_manager_map", Resources.AskedPaths);
        Assert.Equal(GameSceneId.Map, controller.CurSceneId);
    }

    // The magnifier's lens over the one spot with bugs opens the bug game; five bugs tapped end it.
    static void FindAndTapTheBugs(GameHospitalCureListData pList)
    {
        GameClinicSickItemData spot = Sick(PlayCheckItemType.Clinic_MagnifierCheck).Single(s => s.gameObject.activeInHierarchy);
        GameObject bugGame = GameObject.Find("Panel - Clinic").GetComponentsInChildren<GameClinicMagnifierPlateParent>(true)[0].gameObject;
        GameUIDragDropItem magnifier = Tool(GameItemId.Clinic_Magnifier);
        Press(magnifier);
        DragTo(magnifier, spot.transform.position, ClinicScene.LensOffset);
        Release(magnifier);
        Assert.True(MainScene.StepUntil(() => bugGame.activeSelf, 90));
        Frame.Step(10);
        foreach (GameClinicBugData bug in bugGame.GetComponentsInChildren<GameClinicBugData>())
        {
            Host.Click(bug.gameObject);
        }
        Assert.True(MainScene.StepUntil(() => pList.magnifierFihishObj.activeSelf, 120));
        Frame.Step(20);
        Assert.False(bugGame.activeSelf);
    }

    // The clips take each of the three thorns to the plate, in one drag.
    static void PullTheThorns(GameHospitalCureListData pList)
    {
        GameUIDragDropItem clips = Tool(GameItemId.Clinic_Clips);
        Transform plate = GameObject.Find("Sprite_Plate").transform;
        Press(clips);
        foreach (GameClinicSickItemData thorn in Sick(PlayCheckItemType.Clinic_ThornCheck))
        {
            DragTo(clips, thorn.transform.position, ClinicScene.ClipsTip);
            Frame.Step(12);
            DragTo(clips, plate.position, ClinicScene.ClipsTip);
            Frame.Step(12);
        }
        Release(clips);
        Assert.True(MainScene.StepUntil(() => pList.clipFihishObj.activeSelf, 60));
        Frame.Step(15);
    }

    // The spray held over each scar until it has faded away.
    static void SprayTheScars(GameHospitalCureListData pList)
    {
        GameUIDragDropItem spray = Tool(GameItemId.Clinic_DrugSpray);
        Press(spray);
        foreach (GameClinicSickItemData scar in Sick(PlayCheckItemType.Clinic_ScarCheck))
        {
            DragTo(spray, scar.transform.position, ClinicScene.SprayTip);
            for (int i = 0; i < 40 && scar.gameObject.activeSelf; i++)
            {
                spray.SendMessage("OnDrag", Vector2.zero);
                Frame.Step();
            }
        }
        Release(spray);
        Assert.True(MainScene.StepUntil(() => pList.sprayFihishObj.activeSelf, 60));
        Frame.Step(15);
    }

    // The x-ray over the break opens the bone game; three pieces set on their slots end it.
    static void XRayAndSpliceTheBone(GameHospitalCureListData pList)
    {
        GameUIDragDropItem xray = Tool(GameItemId.Clinic_XrayMachine);
        GameObject boneGame = GameObject.Find("Anchor (Center)").transform.GetChild(0).gameObject;
        Press(xray);
        DragTo(xray, Sick(PlayCheckItemType.Clinic_SpliceCheck)[0].transform.position);
        Release(xray);
        Assert.True(MainScene.StepUntil(() => boneGame.activeSelf, 60));
        Frame.Step(10);
        foreach (GameClinicSpliceBoneController bone in boneGame.GetComponentsInChildren<GameClinicSpliceBoneController>())
        {
            SetBone(bone);
        }
        Assert.True(MainScene.StepUntil(() => pList.xrayFihishObj.activeSelf, 60));
        Frame.Step(15);
        Assert.False(boneGame.activeSelf);
    }

    // Drags a bone piece by the finger (the piece sits up and left of it) onto its slot.
    static void SetBone(GameClinicSpliceBoneController pBone)
    {
        Camera uiCamera = MainScene.UIRoot.GetComponent<Camera>();
        GameObject piece = pBone.gameObject;
        piece.SendMessage("OnPress", true);
        piece.SendMessage("OnDragStart");
        Vector3 finger = pBone.targetBoneAreaObj.transform.position - (piece.transform.TransformPoint(new Vector3(-50f, 50f, 0f)) - piece.transform.position);
        Vector3 screen = uiCamera.WorldToScreenPoint(finger);
        UICamera.currentTouch.pos = new Vector2(screen.x, screen.y);
        piece.SendMessage("OnDrag", Vector2.zero);
        piece.SendMessage("OnDragEnd");
        piece.SendMessage("OnPress", false);
        Frame.Step(15);
    }

    [Fact]
    public void J25_ToolsOffTheirTargetGoBackWithoutProgressAndAHeldThornGoesBack()
    {
        StartClinic(true);
        GameHospitalCureListData list = CheckList();

        // The syringe let go over the thermometer's spot: back to its slot, nothing done.
        GameUIDragDropItem syringe = Tool(GameItemId.Clinic_Syringes);
        Press(syringe);
        DragTo(syringe, Sick(PlayCheckItemType.Clinic_ThermometerCheck)[0].transform.position, ClinicScene.SyringeTip);
        Release(syringe);
        Frame.Step(10);
        Assert.Equal(Vector3.zero, syringe.transform.localPosition);
        Assert.True(Sick(PlayCheckItemType.Clinic_ThermometerCheck)[0].GetComponent<Collider>().enabled);

        // The clips let go while holding a thorn: the thorn is back on the puppy.
        GameUIDragDropItem clips = Tool(GameItemId.Clinic_Clips);
        GameClinicSickItemData thorn = Sick(PlayCheckItemType.Clinic_ThornCheck)[0];
        Press(clips);
        DragTo(clips, thorn.transform.position, ClinicScene.ClipsTip);
        Assert.False(thorn.gameObject.activeSelf);
        Release(clips);
        Assert.True(thorn.gameObject.activeSelf);
        Assert.True(thorn.GetComponent<Collider>().enabled);
        Assert.Equal(0, clips.SelfMessionStatus);

        Frame.Step(60);
        Assert.Equal(0f, list.targetProgressSlider.value);
        Assert.DoesNotContain(new[] { list.syringFihishObj, list.thermometerFinishObj, list.clipFihishObj }, o => o.activeSelf);
        Assert.Equal("0/100", CareScene.StarLabel());
        Assert.Empty(Frame.Exceptions);
    }

    // A finger down and up where the main camera sees the world point (the clinic polls touches
    // in its update rather than taking the tap gesture).
    static void Touch(Vector3 pWorld)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(pWorld);
        UICamera.touchCount = 1;
        Frame.Step(1);
        UICamera.touchCount = 0;
        Frame.Step(1);
    }

    [Fact]
    public void J28_TouchingThePuppyInTheClinicPlaysItsReactionUnlessAToolIsHeld()
    {
        StartClinic(true);
        Animation puppy = Object.FindObjectOfType<GameAnimPlayerController>().GetComponent<Animation>();
        Vector3 body = puppy.transform.position + new Vector3(0f, 0.3f, 0f);

        GameUIDragDropItem syringe = Tool(GameItemId.Clinic_Syringes);
        Press(syringe);
        Touch(body);
        Assert.False(puppy.IsPlaying("hos_click"));
        Release(syringe);

        Touch(body);
        Assert.True(puppy.IsPlaying("hos_click"));
        Assert.Empty(Frame.Exceptions);
    }
}
