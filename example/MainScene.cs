using System.IO;
using UnityEngine;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;

/// <summary>
/// The host's part of the Main scene, as Unity would load it: the objects that GameMainController
/// looks up at Awake and Start, the prefabs it loads from Resources, and blank art for the
/// puppy's base dress. No game logic: the game's own classes do the rest.
/// </summary>
public static class MainScene
{
    public static GameObject ScreenRoot, UIRoot, SceneRoot, Puppy, MainCamera;

    /// <summary>Builds the Main scene and adds GameMainController, as loading the scene does.</summary>
    public static GameMainController Build()
    {
        ScreenRoot = Tagged("UI Root (2D) - Screen", "Screen_Root");
        GameObject mask = Child(ScreenRoot, "Texture - Screen Mask");
        mask.AddComponent<UITexture>();
        mask.AddComponent<BoxCollider>();
        mask.AddComponent<TallenorUIScreenMask>().fadeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

        // NGUI's layout: the UI root holds the UI camera, and the scenes' UI goes under the camera.
        GameObject uiRoot = new GameObject("UI Root (2D)");
        uiRoot.AddComponent<UIRoot>();
        uiRoot.layer = LayerMask.NameToLayer("UI");
        uiRoot.transform.position = Vector3.up * 100f;  // the UI lies away from the 3D scene
        UIRoot = Child(uiRoot, "Camera");
        UIRoot.tag = "UI_Root";
        // NGUI's UI camera is orthographic: half the 720 px screen high, one UI unit a pixel.
        Camera uiCamera = UIRoot.AddComponent<Camera>();
        uiCamera.cullingMask = 1 << uiRoot.layer;
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 360f;
        GameGesturePanel gesturePanel = Child(UIRoot, "Panel - Gesture Icons").AddComponent<GameGesturePanel>();
        gesturePanel.gameObject.tag = "UIPanel_GestureIcon";
        gesturePanel.gestureTypes = new TallenorGestureType[0];
        gesturePanel.gestureIconTranses = new Transform[0];
        // The more-apps shelf waits below the screen's edge until a scene slides it in.
        GameObject appShelf = Child(UIRoot, "App Shelf");
        appShelf.tag = "MoreApps_AppShelf";
        appShelf.transform.localPosition = new Vector3(-62f, -100f, 0f);
        GameObject moreApps = Child(appShelf, "Texture_MoreApp");
        moreApps.AddComponent<UITexture>();
        moreApps.AddComponent<BoxCollider>();

        SceneRoot = Tagged("Scene Root", "Scene_Root");
        GameObject content = Child(SceneRoot, "SceneContentRoot");
        Child(content, "Background Root").AddComponent<BoxCollider>();
        GameObject characterRoot = Child(content, "Character Root");
        Puppy = Child(characterRoot, "puppy");
        Puppy.AddComponent<Animation>();
        Puppy.AddComponent<TallenorRoleIdleAnimationPlayer>();
        Child(Child(Child(Puppy, "puppy"), "puppy Pelvis"), GameData.SharedData.CharacterRootBoneName);
        Child(characterRoot, "Particle System - Suit Effect").AddComponent<ParticleSystem>();

        // The main camera lies under the scene root, which the game keeps across scene loads.
        MainCamera = Child(SceneRoot, "Main Camera");
        MainCamera.tag = "MainCamera";
        MainCamera.AddComponent<Camera>().cullingMask = ~(1 << uiRoot.layer);
        MainCamera.transform.position = new Vector3(0f, 1f, -10f);

        new GameObject("Dress Controller").AddComponent<TallenorDressController>();

        // The SdkManager, loading the big banner ahead; the banner is hidden until a scene shows it,
        // and its close button closes it.
        GameObject sdk = new GameObject("SdkManager");
        SdkManager sdkManager = sdk.AddComponent<SdkManager>();
        sdkManager.isLoadBigBanner = true;
        sdkManager.bigBanner = Child(sdk, "Big Banner");
        sdkManager.closeButton = Child(sdkManager.bigBanner, "Button - Close Banner");
        sdkManager.closeButton.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(sdkManager.OnClickCloseBigbanner);
        sdkManager.bigBanner.SetActive(false);

        RegisterMainSceneManager();
        RegisterTransition();
        PlaceBaseDressArt();

        GameObject controller = new GameObject("GameMainController");
        controller.AddComponent<AudioSource>();
        Child(controller, "FingerGestures").AddComponent<FingerGestures>();
        return controller.AddComponent<GameMainController>();
    }

    /// <summary>Resources "scene_manager_main": the cover page's manager and the UI its InitUI looks up.</summary>
    static void RegisterMainSceneManager()
    {
        GameObject ui = Frame.NewPrefab("UI Root - Main");
        GameUISwitchSpriteIDButton music = Button<GameUISwitchSpriteIDButton>(ui, "Button - Music");
        music.buttonId = GameButtonId.Common_Music;
        music.gameObject.AddComponent<UIPlaySound>();
        GameUISpriteIDButton start = Button<GameUISpriteIDButton>(ui, "Button - Start");
        start.buttonId = GameButtonId.Main_Start;
        start.gameObject.AddComponent<TallenorUITransitionPlayer>();
        Button<GameUISpriteIDButton>(ui, "Button - For Parents").buttonId = GameButtonId.Common_ForParent;
        Button<GameUISpriteIDButton>(ui, "Button - Terms Of Use").buttonId = GameButtonId.Common_TermsOfUse;

        GameObject manager = Frame.NewPrefab("scene_manager_main");
        manager.AddComponent<GameMainSceneManager>().uiRootObjectPrefab = ui;
        Resources.Register("scene_manager_main", manager);
    }

    /// <summary>Resources "UI Root (2D) - Transition": the progress bar shown while scenes switch.</summary>
    static void RegisterTransition()
    {
        GameObject transition = Frame.NewPrefab("UI Root (2D) - Transition");
        Child(transition, "Slider").AddComponent<UISlider>();
        Child(transition, "Label").AddComponent<UILabel>();
        Resources.Register("UI Root (2D) - Transition", transition);
    }

    /// <summary>Blank art for the six puppies' base body, ear and tail models.</summary>
    static void PlaceBaseDressArt()
    {
        foreach (string part in new[] { "body", "ear", "tail" })
        {
            for (int i = 1; i <= 6; i++)
            {
                PlaceModelArt("model_base_001", part + "_00" + i);
            }
        }
        PlaceArt("model_base_001", "dress_toon.matab", new Material(Shader.Find("dress_toon")));
    }

    /// <summary>A model's asset bundles as the game downloads them: an empty bundle file whose
    /// content (a blank model and texture) is registered with Resources under the file's name.</summary>
    public static void PlaceModelArt(string pPack, string pAsset)
    {
        GameObject model = Frame.NewPrefab(pAsset);
        model.AddComponent<SkinnedMeshRenderer>();
        TallenorDressModelHolder holder = model.AddComponent<TallenorDressModelHolder>();
        holder.model = model;
        holder.boneNames = new[] { GameData.SharedData.CharacterRootBoneName };
        PlaceArt(pPack, pAsset + ".modab", model);
        PlaceArt(pPack, pAsset + "_diffuse.texab", new Texture2D(2, 2));
    }

    public static void PlaceArt(string pPack, string pFile, Object pAsset)
    {
        string folder = Path.Combine(Application.streamingAssetsPath, "assetbundles_android/models/" + pPack);
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, pFile), new byte[0]);
        Resources.Register(pFile, pAsset);
    }

    public static T Button<T>(GameObject pParent, string pName) where T : Component
    {
        GameObject button = Child(pParent, pName);
        button.AddComponent<UISprite>();
        button.AddComponent<BoxCollider>();
        return button.AddComponent<T>();
    }

    public static GameObject Child(GameObject pParent, string pName)
    {
        GameObject child = new GameObject(pName);
        child.layer = pParent.layer;
        child.transform.SetParent(pParent.transform, false);
        return child;
    }

    static GameObject Tagged(string pName, string pTag)
    {
        GameObject go = new GameObject(pName);
        go.tag = pTag;
        return go;
    }

    /// <summary>Steps frames until the condition holds; false if it did not within the frames given.</summary>
    public static bool StepUntil(System.Func<bool> pCondition, int pMaxFrames = 600)
    {
        for (int i = 0; i < pMaxFrames; i++)
        {
            if (pCondition())
            {
                return true;
            }
            Frame.Step();
        }
        return pCondition();
    }
}
