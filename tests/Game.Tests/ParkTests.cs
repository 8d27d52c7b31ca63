/*
 * Tests for the park scene. Each test starts a fresh game through Host.StartGame, which empties
 * every static, and uses ParkScene to register the park manager's prefab and the layout of the
 * Park level. It then enters the park, moves frames forward and sends input messages, and checks
 * scene objects, saved game data, requested resource paths and SDK logs. ParkScene.Register must
 * run after StartGame and before EnterScene, because the game looks up "scene_manager_park" in
 * Resources while it switches scenes. Most tests end by asserting that Frame.Exceptions is empty.
 */
using RenreRia.GlobalCommon;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J26 play with the puppy in the park, J28 tap or stroke the puppy (park).</summary>
public class ParkTests
{
    [Fact]
    public void J26_EntryNeedsAnInvitationOrAPurchase_TheLockMaskShowsWithNeither()
    {
        // Unlike ParkScene.Enter, this adds no invitations, so the park is entered with neither an
        // invitation nor a purchase.
        GameMainController controller = Host.StartGame();
        ParkScene.Register();
        Host.EnterScene(controller, GameSceneId.Park);
        // The same three extra frames ParkScene.Enter takes after the switch, so the scene has
        // started before anything is checked.
        Frame.Step(3);

        Assert.NotNull(Object.FindObjectOfType<GameSceneLockMask>());
        // Besides the mask itself, the park must have asked for the mini store prefab that
        // Register put under "common_mini_store".
        Assert.Contains("common_mini_store", Resources.AskedPaths);

        // Enter calls Host.StartGame again, so the previous world and its mask are gone and a
        // single invitation is all that differs.
        controller = ParkScene.Enter(1);
        Assert.Null(Object.FindObjectOfType<GameSceneLockMask>());

        controller = Host.StartGame();
        ParkScene.Register();
        // The third way in: no invitation, but the park is marked as allowed in saved data, the
        // way a purchase would mark it.
        GameData.SharedData.ReleaseSceneAllowEnter(new[] { GameSceneId.Park }, true);
        Host.EnterScene(controller, GameSceneId.Park);
        Frame.Step(3);
        Assert.Null(Object.FindObjectOfType<GameSceneLockMask>());
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J26_LeavingUsesOneInvitation_WithOneLeftNone()
    {
        // One invitation, which leaving through the Paint button should use up.
        GameMainController controller = ParkScene.Enter(1);

        Host.Click(GameObject.Find("UI - Sprite Button (Id) - Paint"));
        // No paint manager is registered, so the test only waits up to 120 frames for its resource
        // to be asked for, which shows the switch began.
        MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_paintgame"), 120);

        // After the only invitation is used, the count is 0 and entry is refused again.
        Assert.Equal(0, GameData.SharedData.InvitationRemainingTimes);
        Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Park));

        // A fresh world with two invitations: leaving uses one, so 1 is expected.
        ParkScene.Enter(2);
        Host.Click(GameObject.Find("UI - Sprite Button (Id) - Paint"));
        MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_paintgame"), 120);
        Frame.Step(5);
        Assert.Equal(1, GameData.SharedData.InvitationRemainingTimes);
    }

    [Fact]
    public void J26_TheMapButtonLeavesForTheMapAndShowsTheBigBanner()
    {
        ParkScene.Enter(1);

        Host.Click(GameObject.Find("UI - Sprite Button (Id) - Map"));
        // StepUntil returns false on a timeout, so asserting it makes a missing switch fail here.
        Assert.True(MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 120));
        // Leaving for the map shows the big banner on both SDK objects: the banner GameObject and
        // the native ad flag.
        Assert.True(SdkManager.Instance.bigBanner.activeSelf);
        Assert.True(CytarenSdk.Instance.BigNativeShown);
    }

    [Fact]
    public void J26_AToyDroppedOnThePuppyPlaysItAndAddsItsStars()
    {
        ParkScene.Enter(1);
        // This is the toolbar toy at "UI - Obj - Foods/Balloon", not the balloon object that
        // LayOutLevel places in the level.
        GameObject balloon = ParkScene.Toy("Balloon");

        ParkScene.DropOnPuppy(balloon);
        Frame.Step(2);
        // A balloon dropped on the puppy plays "play06", and the level's balloon toy stays at
        // local zero while it plays.
        Assert.True(MainScene.Puppy.GetComponent<Animation>().IsPlaying("play06"));
        Assert.Equal(Vector3.zero, ParkScene.Toys.balloonToyObj.transform.localPosition);

        Frame.Step(200);                        // the 5 s play, then the stars drop
        // Each star is collected by calling its sprite's onPress listener directly.
        ParkScene.TapAllStars();
        UILabel bar = GameObject.Find("Label-StarValue").GetComponent<UILabel>();
        // The bar shows stars out of 100; one balloon play pays 10, so "10/100".
        MainScene.StepUntil(() => bar.text == "10/100", 60);

        Assert.Equal("10/100", bar.text);
        // Every star was tapped, so no GameUIStatusValueButton is left.
        Assert.Empty(Object.FindObjectsOfType<GameUIStatusValueButton>());
        // Once the play has been paid, the level's balloon toy has moved 10 units down.
        Assert.Equal(Vector3.down * 10f, ParkScene.Toys.balloonToyObj.transform.localPosition);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J26_AToyPlayedAgainPaysItsStarsThoughAnotherWasPressedDuringThem()
    {
        ParkScene.Enter(1);
        GameObject balloon = ParkScene.Toy("Balloon");
        UILabel bar = GameObject.Find("Label-StarValue").GetComponent<UILabel>();

        ParkScene.DropOnPuppy(balloon);
        // Waits up to 250 frames for the first star, so the water gun is pressed while the
        // balloon's stars are still out.
        MainScene.StepUntil(() => Object.FindObjectsOfType<GameUIStatusValueButton>().Length > 0, 250);
        ParkScene.HoldWaterGun(ParkScene.Toy("WaterGun"), 5);     // under a second: pays nothing
        Frame.Step(60);
        ParkScene.TapAllStars();
        MainScene.StepUntil(() => bar.text == "10/100", 60);

        // The same toy again must pay again, even after the other press: 10 + 10 gives "20/100".
        ParkScene.DropOnPuppy(balloon);
        Frame.Step(250);
        ParkScene.TapAllStars();
        MainScene.StepUntil(() => bar.text == "20/100", 60);

        Assert.Equal("20/100", bar.text);
    }

    [Fact]
    public void J26_ALockedToyIsRefusedAndOffersTheVideoOrTheMiniStore()
    {
        ParkScene.Enter(1);
        // In a fresh world the Kiss toy is locked.
        GameObject kiss = ParkScene.Toy("Kiss");

        ParkScene.DropOnPuppy(kiss);
        Frame.Step(5);
        // A drop of the locked toy must not start "play04".
        Assert.False(MainScene.Puppy.GetComponent<Animation>().IsPlaying("play04"));
        Assert.NotNull(GameObject.Find("common_mini_store(Clone)"));
        // Assert.Single needs exactly one "Got_to_Store" event, so a repeated log fails too.
        Assert.Single(PsdkAnalytics.Logged, e => e.Name == "Got_to_Store");
        Assert.Equal(0, PsdkRewardedAds.ShownCount);
        // The refusal neither shows a video nor grants a kiss count.
        Assert.False(GameData.SharedData.ConsumeHasRemainingCount(GameConsumeCategory.Kiss));

        // Enter resets the world, so the Kiss is locked again for the video route.
        ParkScene.Enter(1);
        kiss = ParkScene.Toy("Kiss");
        // The rewarded ad is made ready and the controller is told to refresh, so clicking the
        // locked toy shows the video (ShownCount 1), grants a count and clears isLock.
        PsdkRewardedAds.MakeAdReady();
        TallenorAdRewardController.SharedController.RefreshRvEvent();
        Host.Click(kiss);
        Frame.Step(5);

        Assert.Equal(1, PsdkRewardedAds.ShownCount);
        Assert.True(GameData.SharedData.ConsumeHasRemainingCount(GameConsumeCategory.Kiss));
        Assert.False(kiss.GetComponent<GameFeedButtonData>().isLock);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J26_AFullBarAddsOneGiftClearsTheTemporaryUnlocksAndReturnsToTheMap()
    {
        ParkScene.Enter(1);
        // The gift count before, so the end can check that exactly one gift was added.
        int gifts = GameData.SharedData.GiftCount;
        // A kiss unlocked by video first, so the end can show the temporary unlock is cleared.
        PsdkRewardedAds.MakeAdReady();
        TallenorAdRewardController.SharedController.RefreshRvEvent();
        Host.Click(ParkScene.Toy("Kiss"));
        Frame.Step(5);
        Assert.True(GameData.SharedData.ConsumeHasRemainingCount(GameConsumeCategory.Kiss));

        GameObject gun = ParkScene.Toy("WaterGun");
        UILabel bar = GameObject.Find("Label-StarValue").GetComponent<UILabel>();
        // At most ten rounds of a 40-frame hold, stopping once the bar reads "100/100"; the cap
        // keeps a bar that never fills from looping forever.
        for (int round = 0; round < 10 && bar.text != "100/100"; round++)
        {
            ParkScene.HoldWaterGun(gun, 40);
            Frame.Step(75);                     // the stars of one hold drop in turn
            ParkScene.TapAllStars();
            Frame.Step(25);
        }
        // If ten rounds did not fill the bar, the test fails here.
        Assert.Equal("100/100", bar.text);

        MainScene.StepUntil(() => Object.FindObjectOfType<GameGiftEffect>() != null, 200);
        Frame.Step(35);
        // GiftPrefab gives the popup only one GameUISpriteIDButton, "Button - Gift" with
        // Common_Close, and pressing it leads back to the map.
        Host.Click(Object.FindObjectOfType<GameGiftEffect>().GetComponentInChildren<GameUISpriteIDButton>().gameObject);
        MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 120);

        // A full bar adds exactly one gift and takes back the kiss unlocked by the video.
        Assert.Equal(gifts + 1, GameData.SharedData.GiftCount);
        Assert.False(GameData.SharedData.ConsumeHasRemainingCount(GameConsumeCategory.Kiss));
        // Only the map itself is missing (no map manager is registered here).
        Assert.All(Frame.Exceptions, e => Assert.Contains("ActivateWillEnteredScene", e.StackTrace));
    }

    [Fact]
    public void J28_TappingTheIdlePuppyPlaysAReaction_IgnoredDuringAToySequence()
    {
        ParkScene.Enter(1);
        Animation puppy = MainScene.Puppy.GetComponent<Animation>();

        // While the balloon sequence runs, a tap must not start "interaction04" and "play06" keeps
        // playing.
        ParkScene.DropOnPuppy(ParkScene.Toy("Balloon"));
        Frame.Step(2);
        ParkScene.TapPuppy();
        Assert.False(puppy.IsPlaying("interaction04"));
        Assert.True(puppy.IsPlaying("play06"));

        // After the play, its stars and 30 more frames, the puppy is idle and a tap plays
        // "interaction04".
        Frame.Step(200);
        ParkScene.TapAllStars();
        Frame.Step(30);
        ParkScene.TapPuppy();
        Frame.Step(1);
        Assert.True(puppy.IsPlaying("interaction04"));

        Frame.Step(100);
        // A stroke is sent as Started, Updated with a one-unit delta, then Ended, through the drag
        // recognizer under the main controller.
        DragRecognizer drag = GameMainController.SharedController.GetComponentInChildren<DragRecognizer>();
        // Integer halves of the screen; for 1920 by 1080 this gives (960, 540), and an odd size is
        // rounded down.
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        drag.RaiseDrag(ContinuousGesturePhase.Started, centre, Vector2.zero);
        Frame.Step(1);
        drag.RaiseDrag(ContinuousGesturePhase.Updated, centre, Vector2.one);
        Frame.Step(2);
        // The stroke's update plays "interaction03".
        Assert.True(puppy.IsPlaying("interaction03"));
        drag.RaiseDrag(ContinuousGesturePhase.Ended, centre, Vector2.zero);
        Frame.Step(2);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J40_ThePromptedToySlidesTheToolbarToItsRow_UpForTheKissThenDownForTheBalloon()
    {
        ParkScene.Enter(1);
        // The toolbar whose y position the prompted toy moves to show that toy's row.
        Transform tray = GameObject.Find("UI - Obj - Foods").transform;

        foreach (string toy in new[] { "Kiss", "Balloon" })
        {
            // For each toy, waits up to 600 frames for a bubble prompt to appear.
            Assert.True(MainScene.StepUntil(() => Object.FindObjectOfType<GamePrompt>() != null, 600));
            GamePrompt prompt = Object.FindObjectOfType<GamePrompt>();
            prompt.mCurItem = ParkScene.Toy(toy).GetComponent<GameUIDragDropItem>();   // in place of the bubble's random pick
            Host.Click(prompt.GetComponentInChildren<GameUISpriteIDButton>().gameObject);
            Frame.Step(15);
            // Precision 1 compares both values rounded to one decimal: y is 768 for the Kiss and 0
            // for the Balloon.
            Assert.Equal(toy == "Kiss" ? 768f : 0f, tray.localPosition.y, 1);
        }
        Assert.Empty(Frame.Exceptions);
    }
}

/// <summary>
/// What the Park level and the park manager's prefab hold for the objects the manager looks up:
/// the toys in the scene, the puppy's collider and clips, the toolbar with its toys, the status bar
/// and its stars, the gift popup.
/// </summary>
public static class ParkScene
{
    /// <summary>
    /// Set by LayOutLevel each time the Park level is laid out, so it holds the toys of the latest
    /// park.
    /// </summary>
    public static GameToysParentController Toys;

    /// <summary>
    /// BuildLevel adds each name as a 2-second clip to the puppy's Animation, so the park manager's
    /// clip lookups find them.
    /// </summary>
    static readonly string[] PuppyClips =
    {
        "Standby", "Seat", "seat_stand", "stand_seat", "pose01", "pose02", "pose03", "pose04", "pose05",
        "interaction01", "interaction02", "interaction03", "interaction04", "play01", "play02a", "play02b",
        "play02c", "play03", "play04", "play05", "play06", "play06b", "play07", "play08a", "play08b", "play08c",
        "play0208dizzy", "win", "run", "jump", "fallover",
    };

    /// <summary>Starts the game with that many invitations and enters the park.</summary>
    public static GameMainController Enter(int pInvitations)
    {
        // StartGame resets GameData, so the invitations added next are the only ones.
        GameMainController controller = Host.StartGame();
        Register();
        // Invitations are added before entering, because entry is decided while the scene
        // switches.
        GameData.SharedData.InvitationAddRemainingTimes(pInvitations);
        Host.EnterScene(controller, GameSceneId.Park);
        Frame.Step(3);
        return controller;
    }

    public static GameParkSceneManager Register()
    {
        // The Main-scene objects and the level layout are prepared before the UI prefab and the
        // manager prefab are registered.
        BuildLevel();

        GameObject ui = Frame.NewPrefab("UI Root - Park");
        RoomScene.AddMoodBar(ui);
        GameObject foods = MainScene.Child(ui, "UI - Obj - Foods");
        foods.transform.localPosition = new Vector3(0f, 0f, 1f);      // in front of the UI camera
        DragToy(foods, "Balloon", GameItemId.Park_Balloon, GameConsumeCategory.Balloon);
        DragToy(foods, "WaterGun", GameItemId.Park_WaterGun, GameConsumeCategory.WaterGun);
        DragToy(foods, "Kiss", GameItemId.Park_Kiss, GameConsumeCategory.Kiss);
        // A shield collider exists but starts disabled.
        MainScene.Child(ui, "ToolsShield").AddComponent<BoxCollider>().enabled = false;
        GameClinicTipController tips = MainScene.Child(ui, "Tips").AddComponent<GameClinicTipController>();
        // Empty arrays rather than null, for a tip controller with no targets.
        tips.targetToolTips = new GameObject[0];
        tips.targetArrows = new GameObject[0];
        MainScene.Child(ui, "FingerTip").AddComponent<UITexture>();
        MainScene.Child(ui, "Anchor (Center)");
        MainScene.Child(ui, "Panel_Gift_parent");
        // The button ids route the Map and Paint buttons to the map and the paint game.
        MainScene.Button<GameUISpriteIDButton>(ui, "UI - Sprite Button (Id) - Map").buttonId = GameButtonId.Common_Map;
        MainScene.Button<GameUISpriteIDButton>(ui, "UI - Sprite Button (Id) - Paint").buttonId = GameButtonId.Map_PaintGame;

        // Registered as "scene_manager_park" with ui as its uiRootObjectPrefab, the name the game
        // loads when switching to the park.
        GameParkSceneManager manager = Host.RegisterSceneManager<GameParkSceneManager>("scene_manager_park", ui);
        manager.SceneLevelName = "Park";
        manager.StatusItemObjName = RoomScene.StarPrefab();
        manager.mGetGiftPrefab = GiftPrefab();
        manager.mFireWorkPrefab = Frame.NewPrefab("Firework");
        manager.BubblePromptPrefab = RoomScene.PromptPrefab();
        // The lock mask gets a Map button, so a locked park still has a way back.
        RegisterLockMask();
        // Registered so the park can load the mini store, which the first test checks through
        // AskedPaths.
        Resources.Register("common_mini_store", Frame.NewPrefab("common_mini_store"));
        return manager;
    }

    /// <summary>Resources "common_scene_lock_mask": the mask and its way back to the map.</summary>
    static void RegisterLockMask()
    {
        GameObject mask = Frame.NewPrefab("common_scene_lock_mask");
        mask.AddComponent<GameSceneLockMask>();
        MainScene.Button<GameUISpriteIDButton>(mask, "Button - Map").buttonId = GameButtonId.Common_Map;
        Resources.Register("common_scene_lock_mask", mask);
    }

    /// <summary>On the Main scene's objects what the park uses of them (the UI camera, the puppy's
    /// collider, its shadow and clips); and the Park level, laid out when it loads: the toys the
    /// puppy plays with, the finish particles.</summary>
    static void BuildLevel()
    {
        // The Camera guard stops a second call from adding another Camera to the UI root.
        if (MainScene.UIRoot.GetComponent<Camera>() == null)
        {
            MainScene.UIRoot.AddComponent<Camera>();
            MainScene.UIRoot.transform.position = Vector3.up * 100f;    // the UI lies away from the 3D scene
        }
        GameObject characterRoot = MainScene.Puppy.transform.parent.gameObject;
        // The tag and the collider give the puppy's root something that taps and drops can hit.
        characterRoot.tag = "Scene_Character_Root";
        characterRoot.AddComponent<CapsuleCollider>().radius = 1f;
        MainScene.Child(MainScene.Puppy, "Shadow").AddComponent<TallenorSceneObjectShadow>();
        Animation animation = MainScene.Puppy.GetComponent<Animation>();
        foreach (string clip in PuppyClips)
        {
            // Every clip is 2 seconds long, so anything timed by clip length ends after 2 seconds.
            animation.AddClip(new AnimationClip { length = 2f }, clip);
        }
        // LayOutLevel runs when the "Park" level loads, which EnterScene starts through
        // SceneLevelName.
        SceneManager.Layouts["Park"] = LayOutLevel;
    }

    static void LayOutLevel()
    {
        GameObject level = new GameObject("Park Level");
        MainScene.Child(level, "FinishedParticle").AddComponent<ParticleSystem>();
        GameObject toys = MainScene.Child(level, "Toys");
        toys.transform.position = new Vector3(-0.25f, 0.3f, 1.4f);     // between the camera and the puppy
        Toys = toys.AddComponent<GameToysParentController>();
        Toys.balloonToyObj = AnimatedChild(toys, "Balloon Toy");
        // The balloon inside the balloon toy gets a 0.2-unit box collider and the
        // Park_BalloonCheck item type.
        GameObject pop = AnimatedChild(Toys.balloonToyObj, "Balloon");
        pop.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        pop.AddComponent<GameParkToyItemType>().selfItemType = ParkToyItemType.Park_BalloonCheck;
        Toys.waterGunObj = AnimatedChild(toys, "Water Gun");
        Toys.paperBoxObj = AnimatedChild(toys, "Paper Box");
        Toys.kissObj = AnimatedChild(toys, "Kiss");
        Toys.dropBoneObj = AnimatedChild(toys, "Drop Bone");
        Toys.bigBallObj = AnimatedChild(toys, "Big Ball");
        // A prefab for the balloon effect and a parent object to create it under.
        Toys.balloonExpPrefab = Frame.NewPrefab("Balloon Effect");
        Toys.balloonExpBornParent = MainScene.Child(toys, "Balloon Effect Parent");
    }

    static GameObject AnimatedChild(GameObject pParent, string pName)
    {
        GameObject child = MainScene.Child(pParent, pName);
        Animation animation = child.AddComponent<Animation>();
        // A 1-second default clip, also added under the child's own name, so playing the child by
        // name works.
        animation.clip = new AnimationClip { length = 1f };
        animation.AddClip(animation.clip, pName);
        return child;
    }

    static void DragToy(GameObject pParent, string pName, GameItemId pItemId, GameConsumeCategory pCategory)
    {
        GameObject toy = MainScene.Child(pParent, pName);
        toy.AddComponent<UISprite>();
        toy.AddComponent<BoxCollider>();
        toy.AddComponent<TweenRotation>().enabled = false;                  // the prompt's shake
        GameUIChangeWidgetDepth depth = toy.AddComponent<GameUIChangeWidgetDepth>();
        // Empty depth arrays, so the depth component has nothing to change.
        depth.targetUIWidgets = new UIWidget[0];
        depth.targetUIDepths = new int[0];
        depth.resumeUIDepths = new int[0];
        // The item id by which the dragged toy is identified.
        toy.AddComponent<GameUIDragDropItem>().mItemId = pItemId;
        GameFeedButtonData data = toy.AddComponent<GameFeedButtonData>();
        data.mConsumeID = pCategory;
        // Child objects for the count label and the lock and free sprites of GameFeedButtonData.
        data.mLabelNum = MainScene.Child(toy, "Label").AddComponent<UILabel>();
        data.mSpriteLock = MainScene.Child(toy, "Lock").AddComponent<UISprite>();
        data.mSpriteGetFree = MainScene.Child(toy, "Free").AddComponent<UISprite>();
        toy.AddComponent<GameUnlockItemController>();
    }

    static GameObject GiftPrefab()
    {
        GameObject gift = Frame.NewPrefab("Gift");
        GameGiftEffect effect = gift.AddComponent<GameGiftEffect>();
        effect.background1Trans = MainScene.Child(gift, "Background 1").transform;
        effect.background2Trans = MainScene.Child(gift, "Background 2").transform;
        effect.grayTexture = MainScene.Child(gift, "Gray");
        effect.giftIconTrans = MainScene.Child(gift, "Gift Icon").transform;
        effect.foodIconTrans = MainScene.Child(gift, "Food Icon").transform;
        effect.label = MainScene.Child(gift, "Label").AddComponent<UILabel>();
        // The popup's only sprite-id button, with the Common_Close id that the gift test clicks.
        MainScene.Button<GameUISpriteIDButton>(gift, "Button - Gift").buttonId = GameButtonId.Common_Close;
        return gift;
    }

    public static GameObject Toy(string pName)
    {
        // GameObject.Find with a path returns only an active object, and null otherwise.
        return GameObject.Find("UI - Obj - Foods/" + pName);
    }

    /// <summary>Drags a toolbar toy over the puppy (it is drawn at the screen centre) and lets go.</summary>
    public static void DropOnPuppy(GameObject pToy)
    {
        // NGUI order: press, drag start, one zero drag, one frame, drag end, release.
        pToy.SendMessage("OnPress", true);
        pToy.SendMessage("OnDragStart");
        pToy.SendMessage("OnDrag", Vector2.zero);
        Frame.Step(1);
        pToy.SendMessage("OnDragEnd");
        pToy.SendMessage("OnPress", false);
    }

    /// <summary>Holds the water gun on the puppy for some frames.</summary>
    public static void HoldWaterGun(GameObject pGun, int pFrames)
    {
        // The touch is placed at the screen centre where the puppy is drawn, before the press
        // starts.
        UICamera.currentTouch.pos = new Vector2(Screen.width / 2, Screen.height / 2);
        pGun.SendMessage("OnPress", true);
        pGun.SendMessage("OnDragStart");
        // One zero drag and one frame per step: 40 gives a 40-frame hold, 5 a short one.
        for (int i = 0; i < pFrames; i++)
        {
            pGun.SendMessage("OnDrag", Vector2.zero);
            Frame.Step(1);
        }
        pGun.SendMessage("OnDragEnd");
        pGun.SendMessage("OnPress", false);
    }

    /// <summary>A tap at the screen centre, where the puppy is.</summary>
    public static void TapPuppy()
    {
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        // The mouse position and the tap recognizer's event both use the centre, so anything
        // reading either lands on the puppy.
        Input.mousePosition = centre;
        GameMainController.SharedController.GetComponentInChildren<TapRecognizer>().RaiseTap(centre);
    }

    public static void TapAllStars()
    {
        // FindObjectsOfType finds only active stars; each one's sprite must have an onPress
        // listener set, or the call throws.
        foreach (GameUIStatusValueButton star in Object.FindObjectsOfType<GameUIStatusValueButton>())
        {
            UIEventListener.Get(star.mStatusValueSpr).onPress(star.mStatusValueSpr, true);
        }
    }
}
