using System.Reflection;
using TabTale.Plugins.PSDK;
using UnityEngine;

/// <summary>
/// The host's part for the tests: a clean world for each test, the game started on the Main scene
/// the example builds, and scene managers registered and entered as the program does it.
/// </summary>
public static class Host
{
    /// <summary>Empties the engine and every stand-in, and drops the game's record object.</summary>
    public static void Reset()
    {
        Frame.Reset();
        PSDKMgr.Reset();
        CytarenSdk.Reset();
        ADManager.Reset();
        AndroidPermissionsWrapper.Reset();
        NativeGallery.Reset();
        GooglePlayDownloader.Reset();
        Prime31.EtceteraAndroid.Reset();
        RenreRiaAndroid.Reset();
        Umeng.Analytics.Reset();
        UICamera.lastHit = new RaycastHit();
        UICamera.currentTouch = new UICamera.MouseOrTouch();
        UICamera.touchCount = 0;
        typeof(GameData).GetField("mSharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Static events the scenes' managers join; a world ended without callbacks leaves them joined.
        typeof(GameUIStatusValueButton).GetField("sendStatusValue", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameRaceObstacle.onTriggerPuppy = null;
        // The painting's statics, which a test ended inside the painting leaves set.
        Area.charactersDrawingContents.Clear();
        Tool.selectedContentIndex = 0;
        Character.currentCharacterIndex = 0;
    }

    /// <summary>Starts the game on the example's Main scene and runs until the cover page plays.</summary>
    public static GameMainController StartGame()
    {
        Reset();
        GameMainController controller = MainScene.Build();
        MainScene.StepUntil(() => GameObject.Find("Button - Start") != null);
        return controller;
    }

    /// <summary>Registers a scene manager prefab: the manager component on a prefab named as the
    /// game loads it, with its UI prefab.</summary>
    public static T RegisterSceneManager<T>(string pResourceName, GameObject pUiPrefab) where T : GameSceneManagerBase
    {
        GameObject manager = Frame.NewPrefab(pResourceName);
        T component = manager.AddComponent<T>();
        component.uiRootObjectPrefab = pUiPrefab;
        Resources.Register(pResourceName, manager);
        return component;
    }

    /// <summary>Switches from the current scene as the game does and runs until the new scene plays
    /// (the switch has finished and the new manager is current).</summary>
    public static GameSceneManagerBase EnterScene(GameMainController pController, GameSceneId pSceneId, int pMaxFrames = 900)
    {
        pController.mCurrSceneManager.EnterGameScene(pSceneId);
        MainScene.StepUntil(() => pController.mCurrSceneManager != null && pController.mCurrSceneManager.SceneId == pSceneId
            && pController.SceneSwitchTransitionFinished, pMaxFrames);
        Frame.Step(2);
        return pController.mCurrSceneManager;
    }

    /// <summary>Presses a widget as NGUI would: press, release, click.</summary>
    public static void Click(GameObject pWidget)
    {
        pWidget.SendMessage("OnPress", true);
        pWidget.SendMessage("OnPress", false);
        pWidget.SendMessage("OnClick");
    }

    /// <summary>The active button with that id under the given root (or anywhere).</summary>
    public static GameUISpriteIDButton FindButton(GameButtonId pId)
    {
        foreach (GameUISpriteIDButton button in Object.FindObjectsOfType<GameUISpriteIDButton>())
        {
            if (button.buttonId == pId && button.gameObject.activeInHierarchy)
            {
                return button;
            }
        }
        return null;
    }
}
