/*
 * Registers everything the map loads so the game can reach the Map scene from the cover page: the
 * map manager with a UI holding only the objects it looks up, and the popups and prefabs stored in
 * Resources under the names the game asks for. StartOnMap starts the game and calls
 * EnterFromCover, which must register before clicking Start so the switch finds
 * "scene_manager_map". PaintGame gets a working manager, while dress, feed, race and park are
 * registered with disabled managers so a switch to them stops there. MapUi, HomePopup and
 * SelectFacePopup build button hierarchies whose ids the click handling routes on.
 */
using RenreRia.GlobalCommon;
using UnityEngine;

/// <summary>
/// The Map scene's prefabs as the game loads them: Resources "scene_manager_map" (the manager and
/// its UI with only the objects InitUI/Start look up), the home popup, the puppy chooser, the
/// invitation, the rating popup, the tip dialog, the mini store and a plain PaintGame scene (a
/// play scene the map can visit).
/// </summary>
public static class MapScene
{
    /// <summary>Starts the game on the cover page, registers the map and presses Start; runs until
    /// the map plays.</summary>
    public static GameMainController StartOnMap()
    {
        GameMainController controller = Host.StartGame();
        EnterFromCover(controller);
        return controller;
    }

    /// <summary>Registers the map, presses the cover's Start and runs until the map plays.</summary>
    public static void EnterFromCover(GameMainController pController)
    {
        Register();
        Host.Click(GameObject.Find("Button - Start"));
        // Waits up to 900 frames until the current manager is the map's and its transition has
        // finished.
        MainScene.StepUntil(() => pController.mCurrSceneManager is GameMapSceneManager && pController.SceneSwitchTransitionFinished, 900);
        // Two more frames let the map's first updates run before the caller acts.
        Frame.Step(2);
    }

    /// <summary>Registers every prefab the map loads.</summary>
    public static void Register()
    {
        GameMapSceneManager manager = Host.RegisterSceneManager<GameMapSceneManager>("scene_manager_map", MapUi());
        // The home popup is stored on the manager itself, not in Resources.
        manager.mHomePopupPrefabName = HomePopup();
        Resources.Register("common_race_invitation", Invitation());
        Resources.Register("InvatationPrefab", InvitationLabel());
        Resources.Register("common_retaus", Retaus());
        Resources.Register("Popup - Obj - GameTip", Tip());
        Resources.Register("common_mini_store", MiniStore());
        // PaintGame's manager stays enabled with an empty UI root, so the map can switch into it
        // and it runs.
        Host.RegisterSceneManager<GamePaintGameSceneManager>("scene_manager_paintgame", Frame.NewPrefab("UI Root - PaintGame"));
        SceneTheMapOpens<GameDressSceneManager>("scene_manager_dress");
        SceneTheMapOpens<GameFeedSceneManager>("scene_manager_feed");
        SceneTheMapOpens<GameRaceSceneManager>("scene_manager_race");
        SceneTheMapOpens<GameParkSceneManager>("scene_manager_park");
    }

    /// <summary>A scene the map switches to, kept from running (its play is another area's): its
    /// manager is disabled, so the switch makes it the current scene and waits there.</summary>
    static void SceneTheMapOpens<T>(string pResourceName) where T : GameSceneManagerBase
    {
        // With no UI prefab and the manager disabled, the switch makes it the current scene but
        // nothing in it runs.
        Host.RegisterSceneManager<T>(pResourceName, null).enabled = false;
    }

    static GameObject MapUi()
    {
        GameObject ui = Frame.NewPrefab("UI Root - Map");
        // The root is put on the "UI" layer.
        ui.layer = LayerMask.NameToLayer("UI");
        GameObject panel = MainScene.Child(ui, "Panel - Map");
        panel.AddComponent<TallenorUITransitionPlayer>();
        MainScene.Child(panel, "BackGround").AddComponent<UITexture>();
        // Seven buttons at fixed spots: three on the top row at y 200, three on the bottom row at
        // y -200, and Park at (200, 0).
        MapButton(panel, "Button - Dress", GameButtonId.Map_Dressup, -400, 200, true);
        MapButton(panel, "Button - Home", GameButtonId.Map_Home, 0, 200, true);
        MapButton(panel, "Button - Paint", GameButtonId.Map_PaintGame, 400, 200, true);
        MapButton(panel, "Button - Photo", GameButtonId.Map_Photo, -400, -200, false);
        MapButton(panel, "Button - Clinic", GameButtonId.Map_Clinic, 0, -200, false);
        MapButton(panel, "Button - Race", GameButtonId.Map_Race, 400, -200, false);
        MapButton(panel, "Button - Park", GameButtonId.Map_Park, 200, 0, false);
        MainScene.Child(panel, "Panel - Sprite Buttons");

        GameUISelectFaceButton face = MainScene.Button<GameUISelectFaceButton>(ui, "Button - Select Puppy");
        face.buttonId = GameButtonId.Common_SelectPuppy;
        // The face button carries its own popup prefab to open.
        face.PopupSelectFace = SelectFacePopup();
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - For Parents").buttonId = GameButtonId.Common_ForParent;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Terms Of Use").buttonId = GameButtonId.Common_TermsOfUse;
        return ui;
    }

    /// <summary>A map button with its title bar sprite and, on Dress, Home and PaintGame, a new flag.</summary>
    static void MapButton(GameObject pPanel, string pName, GameButtonId pId, float pX, float pY, bool pNewFlag)
    {
        GameUISpriteIDButton button = MainScene.Button<GameUISpriteIDButton>(pPanel, pName);
        button.buttonId = pId;
        // Each button's sprite is named after the button, such as "Button - Dress".
        button.GetComponent<UISprite>().spriteName = pName;
        button.transform.localPosition = new Vector3(pX, pY, 0f);
        MainScene.Child(button.gameObject, "Title").AddComponent<UISprite>().spriteName = "puppy_map_title_bar";
        if (pNewFlag)
        {
            // The new flag is the button's "New" child.
            button.gameObject.AddComponent<GameNewFlagButton>().newFlag = MainScene.Child(button.gameObject, "New");
        }
    }

    static GameObject HomePopup()
    {
        GameObject popup = Frame.NewPrefab("Popup - Home");
        MainScene.Child(popup, "Popup - Sprite - Bathroom").AddComponent<UISprite>();
        MainScene.Child(popup, "bathroom_lock");
        MainScene.Button<GameUISpriteIDButton>(popup, "Button - Feed").buttonId = GameButtonId.Map_Feed;
        MainScene.Button<GameUISpriteIDButton>(popup, "Button - Bedroom").buttonId = GameButtonId.Map_Bedroom;
        MainScene.Button<GameUISpriteIDButton>(popup, "Button - Bathroom").buttonId = GameButtonId.Map_Bathroom;
        MainScene.Button<GameUISpriteIDButton>(popup, "Button - Close").buttonId = GameButtonId.Common_Popup_Close;
        return popup;
    }

    static GameObject SelectFacePopup()
    {
        GameObject popup = Frame.NewPrefab("PopupSelectFace");
        // Six buttons with ids counted from Map_Select_Puppy1 and puppy ids 0 to 5: i = 2 makes
        // "Button - Puppy3", Map_Select_Puppy1 + 2 and GamePuppyId 2.
        for (int i = 0; i < 6; i++)
        {
            GameUISpriteIDButton button = MainScene.Button<GameUISpriteIDButton>(popup, "Button - Puppy" + (i + 1));
            button.buttonId = GameButtonId.Map_Select_Puppy1 + i;
            GameUISelectPuppySpriteButton puppy = button.gameObject.AddComponent<GameUISelectPuppySpriteButton>();
            puppy.mPuppyId = (GamePuppyId)i;
            puppy.mPuppyBG = button.GetComponent<UISprite>();
            puppy.mPuppyNameBG = MainScene.Child(button.gameObject, "Name").AddComponent<UISprite>();
            // Each puppy button has a "Lock" child for its locked state.
            puppy.mLockGameObject = MainScene.Child(button.gameObject, "Lock");
        }
        MainScene.Button<GameUISpriteIDButton>(popup, "Button - Close").buttonId = GameButtonId.Map_Select_Close;
        return popup;
    }

    static GameObject Invitation()
    {
        GameObject popup = Frame.NewPrefab("Popup - Invitation");
        popup.AddComponent<TallenorUITransitionPlayer>();
        // The invitation's Go and Later buttons reuse the race pause Continue and Close ids.
        MainScene.Button<GameUISpriteIDButton>(popup, "Button - Go").buttonId = GameButtonId.Race_Pause_Continue;
        MainScene.Button<GameUISpriteIDButton>(popup, "Button - Later").buttonId = GameButtonId.Race_Pause_Close;

        GameObject invitation = Frame.NewPrefab("common_race_invitation");
        // The registered prefab is the controller holder; the popup it opens is a separate prefab
        // referenced from it.
        invitation.AddComponent<GameInvitationController>().mPopupObjectPrefabs = popup;
        return invitation;
    }

    static GameObject InvitationLabel()
    {
        GameObject prefab = Frame.NewPrefab("InvatationPrefab");
        GameObject label = MainScene.Child(prefab, "Label_Invitation_Time");
        label.AddComponent<UILabel>();
        // The time label has a "Sprite" child.
        MainScene.Child(label, "Sprite");
        return prefab;
    }

    static GameObject Retaus()
    {
        GameObject retaus = Frame.NewPrefab("common_retaus");
        retaus.AddComponent<GameRetaus>();
        GameObject panel = MainScene.Child(retaus, "Panel");
        panel.AddComponent<TallenorUITransitionPlayer>();
        // The rating buttons sit under "Panel", the object that carries the transition player.
        MainScene.Button<GameUISpriteIDButton>(panel, "Button - Rate Now").buttonId = GameButtonId.Gutaus_RateNow;
        MainScene.Button<GameUISpriteIDButton>(panel, "Button - Rate Later").buttonId = GameButtonId.Gutaus_RateLate;
        return retaus;
    }

    static GameObject Tip()
    {
        GameObject tip = Frame.NewPrefab("Popup - Obj - GameTip");
        GameDialogController dialog = tip.AddComponent<GameDialogController>();
        dialog.buttonOkObj = MainScene.Child(tip, "Button - OK");
        // Both dialog buttons get a BoxCollider.
        dialog.buttonOkObj.AddComponent<BoxCollider>();
        dialog.buttonCancleObj = MainScene.Child(tip, "Button - Cancel");
        dialog.buttonCancleObj.AddComponent<BoxCollider>();
        dialog.targetPuppySprite = MainScene.Child(tip, "Sprite - Puppy").AddComponent<UISprite>();
        dialog.targetTipLabel = MainScene.Child(tip, "Label - Tip").AddComponent<UILabel>();
        return tip;
    }

    static GameObject MiniStore()
    {
        GameObject ui = Frame.NewPrefab("UI - Mini Store");
        ui.AddComponent<TallenorUITransitionPlayer>();
        GameObject store = Frame.NewPrefab("common_mini_store");
        // As with the invitation, the registered store object holds the UI prefab it opens rather
        // than being that UI.
        store.AddComponent<GameMiniStoreManager>().uiMiniStoreObjectPrefab = ui;
        return store;
    }
}
