/*
 * Runs the race scene end to end in the test host: the first-race tutorial stops, lane changes,
 * jumps and a bridge bump, the bone count and gift payout of the finish popup, a rerun after a
 * video, and the back key pressed during the count. RaceScene registers the race manager's UI
 * prefab and the RaceLevel layout before Host.EnterScene is called, and EnterAndStart then steps
 * frames until two racers stand on the road. Tests drive the race through Trigger, which hands an
 * obstacle the puppy's collider, and Swipe, which raises a drag on the controller's
 * DragRecognizer. They advance time with Frame.Step or StepUntil and check Frame.Exceptions.
 */
using RenreRia.GlobalCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J27 run a race.</summary>
public class RaceTests
{
    /// <summary>
    /// EnterAndStart with its default leaves IsFristEnterRace as the started game has it, so the
    /// four tutorial obstacles below each hold the race until the gesture they ask for arrives.
    /// </summary>
    [Fact]
    public void J27_TheFirstRaceRunsItsTutorialStopsAndSavesThatItRan()
    {
        RaceScene.EnterAndStart();
        // Loading "RaceLevel" runs LayOutLevel, which Register stored under that name in
        // SceneManager.Layouts.
        Assert.Contains("RaceLevel", SceneManager.LoadedScenes);
        // Lane changes move this parent, so its x names the lane; jumps and bumps move the puppy's
        // own local position instead.
        Transform root = MainScene.Puppy.transform.parent;
        // The left tip is the prompt of the first stop, which waits for a leftward swipe.
        GameObject leftTip = RaceScene.UiChild("LeftTip - Obj");

        RaceScene.Trigger(GameRaceObstacleId.Obstacle_Tutorial_01);
        Assert.True(leftTip.activeSelf);
        RaceScene.Swipe(new Vector2(0f, 200f));                  // not the gesture this stop asks for
        // Five frames are enough for the wrong swipe to have been handled; the tip staying shown
        // proves it was ignored.
        Frame.Step(5);
        Assert.True(leftTip.activeSelf);
        RaceScene.Swipe(new Vector2(-200f, 0f));
        // Thirty frames let the lane change finish; the left lane sits at x between -0.8 and -0.7.
        Frame.Step(30);
        Assert.False(leftTip.activeSelf);
        Assert.InRange(root.localPosition.x, -0.8f, -0.7f);

        // The second stop wants a rightward swipe, which brings the root from the left lane back
        // to the centre lane at x near 0.
        RaceScene.Trigger(GameRaceObstacleId.Obstacle_Tutorial_02);
        RaceScene.Swipe(new Vector2(200f, 0f));
        Frame.Step(30);
        Assert.InRange(root.localPosition.x, -0.05f, 0.05f);

        // The third stop wants an upward swipe: six frames in the puppy is above 0.2, and twenty
        // more let it land before the next stop.
        RaceScene.Trigger(GameRaceObstacleId.Obstacle_Tutorial_03);
        RaceScene.Swipe(new Vector2(0f, 200f));
        Frame.Step(6);
        Assert.True(MainScene.Puppy.transform.localPosition.y > 0.2f);
        Frame.Step(20);

        // Before the fourth stop is answered the key has not been written, so the save happens on
        // the tap that follows.
        RaceScene.Trigger(GameRaceObstacleId.Obstacle_Tutorial_04);
        Assert.False(PlayerPrefs.HasKey("_IsFristEnterRace"));
        // A finger down at the screen centre is the answer to the last stop.
        GameMainController.SharedController.GetComponentInChildren<FingerDownDetector>().RaiseFingerDown(RaceScene.Centre);

        Assert.False(RaceScene.UiChild("BottomTip - Obj").activeSelf);
        // After the tap the bottom tip is hidden and IsFristEnterRace is saved as 0 in both
        // PlayerPrefs and GameData; the default of 1 in GetInt shows the stored value, not the
        // fallback, is read.
        Assert.True(PlayerPrefs.HasKey("_IsFristEnterRace"));
        Assert.Equal(0, PlayerPrefs.GetInt("_IsFristEnterRace", 1));
        Assert.Equal(0, GameData.SharedData.IsFristEnterRace);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J27_ASwipeChangesLaneOrJumps_OntoAHigherBridgeFromTheGroundItBouncesBack_OneMoveADrag()
    {
        // Passing false sets IsFristEnterRace to 0 before the race loads, so no tutorial stop
        // holds the racer.
        RaceScene.EnterAndStart(false);
        Transform root = MainScene.Puppy.transform.parent;

        // A drag of 200 left and 10 up is read as horizontal and moves one lane left.
        RaceScene.Swipe(new Vector2(-200f, 10f));
        Frame.Step(30);
        Assert.InRange(root.localPosition.x, -0.8f, -0.7f);

        RaceScene.Swipe(new Vector2(0f, 200f));
        Frame.Step(6);
        Assert.True(MainScene.Puppy.transform.localPosition.y > 0.2f);
        Frame.Step(20);
        // About 26 frames after the swipe the jump is over and the puppy is back on the ground, y
        // between -0.01 and 0.05.
        Assert.InRange(MainScene.Puppy.transform.localPosition.y, -0.01f, 0.05f);

        // A high bridge in the centre lane, running along the road.
        GameObject bridge = new GameObject("race_bridge_001");
        bridge.layer = LayerMask.NameToLayer("Obstacle");
        // With its centre at y 0.3 the box spans x -0.25 to 0.25 and y 0 to 0.6, so it fills the
        // centre lane above the ground for 1000 units along the road.
        bridge.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.6f, 1000f);
        bridge.transform.position = new Vector3(0f, 0.3f, 0f);
        // From the left lane a rightward swipe heads into the bridge's lane.
        RaceScene.Swipe(new Vector2(200f, 0f));
        Frame.Step(2);
        Assert.True(MainScene.Puppy.transform.localPosition.x > 0.05f);      // bumped towards it
        // After thirty frames the root has stayed in the left lane and the puppy's bump has
        // settled back to x near 0.
        Frame.Step(30);
        Assert.InRange(root.localPosition.x, -0.8f, -0.7f);                  // still in its lane
        Assert.InRange(MainScene.Puppy.transform.localPosition.x, -0.02f, 0.02f);

        Object.Destroy(bridge);
        // Destroy takes effect at the end of the frame, so one step clears the bridge before the
        // next swipe.
        Frame.Step(1);
        RaceScene.Swipe(new Vector2(200f, 0f), new Vector2(400f, 0f));     // one long drag: one lane
        Frame.Step(30);
        // Two updates in one drag, deltas 200 and 200, still move only one lane: from the left
        // lane to the centre.
        Assert.InRange(root.localPosition.x, -0.05f, 0.05f);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J27_BonesCount_AWinPaysAGiftPer30Bones_OKAddsThemAndReturnsToTheMap()
    {
        RaceScene.EnterAndStart();                                          // the rivals wait in a first race
        // The gift count before the race is the baseline the payout is checked against.
        int gifts = GameData.SharedData.GiftCount;
        // The feed star count starts at 40 so its reset to 0 after OK can be seen.
        GameData.SharedData.mFeedStarCount = 40;

        // Sixty bone obstacles, one Trigger each, make the counter read 60.
        RaceScene.Trigger(GameRaceObstacleId.Obstacle_Bone, 60);
        Assert.Equal("60", GameObject.FindWithTag("Race_Play_BoneNum").GetComponent<UILabel>().text);

        Frame.Step(10);
        GameUIRaceFinishePopup popup = RaceScene.CrossFinish();
        RaceScene.WaitForTheButtons(popup);
        // Sixty bones at thirty bones per gift on a win give 2 gifts; this waits up to 30 frames
        // for the popup to reach that number.
        MainScene.StepUntil(() => popup.mGifeNum == 2, 30);

        Assert.Equal("puppy_race_js_uis_bg_win", popup.TitleBGObj.spriteName);
        // The bone unit is the bones-per-gift rate shown by the popup: 30 for a win.
        Assert.Equal("30", popup.BoneUnitObj.text);
        Assert.Equal(2, popup.mGifeNum);
        Host.Click(popup.mFinalOKUiObj);
        // Waits up to 120 frames for the switch to ask Resources for the map's manager.
        MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 120);
        Frame.Step(5);

        // OK pays the 2 gifts counted by the popup and resets the feed star count to 0.
        Assert.Equal(gifts + 2, GameData.SharedData.GiftCount);
        Assert.Equal(0, GameData.SharedData.mFeedStarCount);
        Assert.Contains("Empty", SceneManager.LoadedScenes);
        // Only the map itself is missing (no map manager is registered here).
        Assert.All(Frame.Exceptions, e => Assert.Contains("ActivateWillEnteredScene", e.StackTrace));
    }

    [Fact]
    public void J27_ARaceRunAgainAfterAVideoStartsWithOnlyItsOwnRivals()
    {
        RaceScene.EnterAndStart(false);
        GameUIRaceFinishePopup popup = RaceScene.CrossFinish();
        RaceScene.WaitForTheButtons(popup);
        // Readies a video before Reset is clicked.
        CytarenSdk.MakeVideoReady();
        Host.Click(popup.mFinalResetObj);

        // The race level has been loaded a second time when LoadedScenes holds "RaceLevel" twice;
        // this waits up to 1200 frames.
        Assert.True(MainScene.StepUntil(() => SceneManager.LoadedScenes.FindAll(s => s == "RaceLevel").Count == 2, 1200));
        // Road always points at the road of the last loaded level, since LayOutLevel overwrites
        // it, so this counts the racers of the new run.
        Assert.True(MainScene.StepUntil(() => RaceScene.Road.childCount == 2, 600));
        Frame.Step(30);
        // Thirty frames later the new road still holds two racers, so none from the earlier run
        // were added to it.
        Assert.Equal(2, RaceScene.Road.childCount);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J27_ARaceLostAfterTrippingOverAHurdlePaysAGiftPer50Bones_TheBackKeyWaitsForTheCountThenPaysIt()
    {
        RaceScene.EnterAndStart(false);
        int gifts = GameData.SharedData.GiftCount;
        // Sixty bones, then a hurdle the puppy trips over, so the rivals finish first and the race
        // is lost.
        RaceScene.Trigger(GameRaceObstacleId.Obstacle_Bone, 60);
        RaceScene.Trigger(GameRaceObstacleId.Obstacle_Hurdles);         // the puppy trips, the rivals run on
        Frame.Step(45);

        GameUIRaceFinishePopup popup = RaceScene.CrossFinish();
        // Escape is pressed while the popup is still counting, once its bone label has reached
        // "10"; the checks below show this early back key neither closes the popup nor stops the
        // payout.
        Assert.True(MainScene.StepUntil(() => popup.BoneNumObj.text == "10", 200));
        Input.SetKeyDown(KeyCode.Escape);
        Frame.Step(1);
        RaceScene.WaitForTheButtons(popup);
        Frame.Step(30);

        // The popup is still open after the early back key.
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("puppy_race_js_uis_bg_fail", popup.TitleBGObj.spriteName);
        Assert.Equal("50", popup.BoneUnitObj.text);
        // Sixty bones at fifty per gift on a loss, rounded down, give 1 gift.
        Assert.Equal(1, popup.mGifeNum);
        Assert.Empty(Frame.Exceptions);

        Input.SetKeyDown(KeyCode.Escape);                               // after the count, back closes it as OK does
        Assert.True(MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 120));
        // The second back key pays the one gift as OK would.
        Assert.Equal(gifts + 1, GameData.SharedData.GiftCount);
    }
}

/// <summary>
/// What the race level and the race manager's prefab hold for the objects the manager looks up:
/// the curved road, the sky, the camera anchors, the racers' prefab, the tips, the thumbnails, the
/// bone counter and the finish popup; on the Main scene's puppy, its tag, collider, shadow and clips;
/// and the blank art of the dress-up items the rivals are dressed in.
/// </summary>
public static class RaceScene
{
    /// <summary>
    /// Every swipe starts at this point and the tutorial's tap lands on it.
    /// </summary>
    public static readonly Vector2 Centre = new Vector2(640f, 360f);

    /// <summary>The curved road of the race level loaded last.</summary>
    public static Transform Road;

    /// <summary>Enters the race from the cover page and runs until the rivals stand on the road
    /// and the race, started by the scene once they do, is in play.</summary>
    public static void EnterAndStart(bool pFirstRace = true)
    {
        GameMainController controller = Host.StartGame();
        // Clearing IsFristEnterRace before the scene loads makes the race skip its tutorial stops.
        if (!pFirstRace)
        {
            GameData.SharedData.IsFristEnterRace = 0;
        }
        // Registration must come before EnterScene so the manager's prefab and the level layout
        // exist when the switch loads them.
        Register();
        Host.EnterScene(controller, GameSceneId.Race, 1200);
        // LayOutLevel sets Road when the level loads; two children on it means the racers have
        // been placed.
        Assert.True(MainScene.StepUntil(() => Road.childCount == 2, 60));
        // The order sprite turning active is what this waits for as the race being in play.
        Assert.True(MainScene.StepUntil(() => UiChild("UI - Sprite - Puppy - Order").activeSelf, 60));
    }

    static void Register()
    {
        PlaceDressArt();
        MainScene.Puppy.tag = "Player";
        MainScene.Puppy.transform.parent.gameObject.AddComponent<CapsuleCollider>();
        MainScene.Child(MainScene.Puppy, "Shadow").AddComponent<TallenorSceneObjectShadow>();
        Clips(MainScene.Puppy.GetComponent<Animation>());
        // The layout runs each time "RaceLevel" loads, so a rerun gets a fresh road and sky.
        SceneManager.Layouts["RaceLevel"] = LayOutLevel;

        GameObject ui = Frame.NewPrefab("UI Root - Race");
        // The manager finds these by name under the UI root, so each must exist even with no
        // component.
        foreach (string name in new[] { "TopTip - Obj", "BottomTip - Obj", "LeftTip - Obj", "RightTip - Obj", "UI - Texture - Mask",
            "UI - Sprite - Puppy - Thumbnail", "UI - Sprite - AI1 - Thumbnail", "UI - Sprite - AI2 - Thumbnail", "Anchor (Top)", "Anchor (Center)" })
        {
            MainScene.Child(ui, name);
        }
        MainScene.Child(ui, "UI - Sprite - Puppy - Order").AddComponent<UISprite>();
        GameObject bones = MainScene.Child(ui, "Bone Number");
        // UiChild finds the UI root through this tag, so it must be unique in the scene.
        bones.tag = "Race_Play_BoneNum";
        bones.AddComponent<UILabel>();
        FinishPopup(ui);

        // The manager lives on the prefab registered under "scene_manager_race"; its fields below
        // are what the inspector would hold.
        GameRaceSceneManager manager = Host.RegisterSceneManager<GameRaceSceneManager>("scene_manager_race", ui);
        manager.RaceLevelName = "RaceLevel";
        manager.mPuppyPrefab = RacerPrefab();
        manager.mPopupRaceReadyGOPrefab = ReadyGOPrefab();
        manager.mFireWorkPrefab = Frame.NewPrefab("Firework");
        manager.mCongratulationPrefab = Frame.NewPrefab("Congratulation");
    }

    /// <summary>The race level: the curved road, the sky and the camera anchors.</summary>
    static void LayOutLevel()
    {
        GameObject road = new GameObject("Road");
        road.tag = "Race_SpeedWay";
        road.AddComponent<RaceCurvedTool>();
        // Overwritten on every load of the level, so after a rerun it refers to the new road only.
        Road = road.transform;
        new GameObject("Sky").tag = "Race_Sky";
        CameraAnchor("Race_CameraStart");
        CameraAnchor("Race_CameraEnd");
    }

    /// <summary>Blank art for every dress-up item of the catalogue (the rivals' random dresses).</summary>
    static void PlaceDressArt()
    {
        foreach (string category in new[] { "suit", "glass", "dress", "choker", "ornaments", "headgear", "shoes", "outfits" })
        {
            // Two items per category over eight categories make 16 packs, such as "model_suit_001"
            // holding model "suit_001" and the "dress_toon" material.
            for (int i = 1; i <= 2; i++)
            {
                string pack = "model_" + category + "_00" + i;
                MainScene.PlaceModelArt(pack, category + "_00" + i);
                MainScene.PlaceArt(pack, "dress_toon.matab", new Material(Shader.Find("dress_toon")));
            }
        }
    }

    static void Clips(Animation pAnimation)
    {
        foreach (string clip in new[] { "Standby", "run", "jump", "fallover", "win" })
        {
            // Each clip lasts one second, so animations that wait for a clip end finish after one
            // second of frames.
            pAnimation.AddClip(new AnimationClip { length = 1f }, clip);
        }
    }

    static void CameraAnchor(string pTag)
    {
        GameObject anchor = new GameObject(pTag);
        anchor.tag = pTag;
        Animation animation = anchor.AddComponent<Animation>();
        // The anchor's default clip is also added under the tag's name and lasts half a second.
        animation.clip = new AnimationClip { length = 0.5f };
        animation.AddClip(animation.clip, pTag);
        MainScene.Child(anchor, "Pos").tag = pTag + "_Pos";
        MainScene.Child(anchor, "Focus").tag = pTag + "_Focus";
        // Placing Focus one unit ahead of Pos gives the camera a forward direction to look along.
        anchor.transform.Find("Focus").localPosition = Vector3.forward;
    }

    static GameObject RacerPrefab()
    {
        GameObject racer = Frame.NewPrefab("puppy");
        Clips(racer.AddComponent<Animation>());
        // The racer needs a child named after the character's root bone.
        MainScene.Child(racer, GameData.SharedData.CharacterRootBoneName);
        GameObject shadow = MainScene.Child(racer, "Shadow");
        shadow.AddComponent<MeshRenderer>();
        shadow.AddComponent<TallenorSceneObjectShadow>();
        return racer;
    }

    static GameObject ReadyGOPrefab()
    {
        GameObject readyGo = Frame.NewPrefab("Ready GO");
        readyGo.AddComponent<UIPlayTween>();
        // The ready popup's number sprite is the UISprite on its "Number" child.
        readyGo.AddComponent<GameUIRaceReadyGO>().mNumberSprObj = MainScene.Child(readyGo, "Number").AddComponent<UISprite>();
        return readyGo;
    }

    static void FinishPopup(GameObject pUi)
    {
        GameObject popupObj = MainScene.Child(pUi, "Popup - Obj - RaceFinish");
        GameUIRaceFinishePopup popup = popupObj.AddComponent<GameUIRaceFinishePopup>();
        popup.TitleBGObj = MainScene.Child(popupObj, "Title BG").AddComponent<UISprite>();
        popup.TitleObj = MainScene.Child(popupObj, "Title").AddComponent<UISprite>();
        popup.TitleObj.gameObject.AddComponent<UILocalize>();
        popup.BoneNumObj = MainScene.Child(popupObj, "Bones").AddComponent<UILabel>();
        popup.BoneUnitObj = MainScene.Child(popupObj, "Bone Unit").AddComponent<UILabel>();
        popup.GiftNumObj = MainScene.Child(popupObj, "Gifts").AddComponent<UILabel>();
        popup.mGiftIcon = MainScene.Child(popupObj, "Gift Icon");
        popup.mFinalResetObj = PopupButton(popupObj, "Button - Reset", GameButtonId.Race_Finish_Reset);
        popup.mFinalOKUiObj = PopupButton(popupObj, "Button - OK", GameButtonId.Race_Finish_OK);
        popup.mFinalCloseUiObj = PopupButton(popupObj, "Button - Close", GameButtonId.Race_Finish_Close);
        popup.mGiftObj = MainScene.Child(popupObj, "Gift");
        popup.mGiftObj.AddComponent<Animation>().AddClip(new AnimationClip { length = 1f }, "UI_Race_GetGift");
        // Every object the popup is given here is a child of the popup, so hiding the popup hides
        // them too.
        popup.mGiftParticle = MainScene.Child(popupObj, "Gift Particle").AddComponent<ParticleSystem>();
    }

    static GameObject PopupButton(GameObject pPopup, string pName, GameButtonId pId)
    {
        GameUISpriteIDButton button = MainScene.Button<GameUISpriteIDButton>(pPopup, pName);
        // The id is what the click handling tells the three buttons apart by.
        button.buttonId = pId;
        return button.gameObject;
    }

    /// <summary>An object of the race's UI, shown or hidden.</summary>
    public static GameObject UiChild(string pName)
    {
        // A plain name makes Transform.Find search only the UI root's direct children, so names
        // nested deeper are not found.
        return GameObject.FindWithTag("Race_Play_BoneNum").transform.parent.Find(pName).gameObject;
    }

    /// <summary>The puppy runs into an obstacle: the physics engine sends the obstacle
    /// OnTriggerEnter with the puppy's collider.</summary>
    public static void Trigger(GameRaceObstacleId pId, int pTimes = 1)
    {
        // Each repeat makes its own obstacle, so sixty calls count as sixty separate hits.
        for (int i = 0; i < pTimes; i++)
        {
            GameObject obstacle = new GameObject("Obstacle " + pId);
            obstacle.AddComponent<GameRaceObstacle>().mObstacleId = pId;
            obstacle.AddComponent<Animation>();
            // SendMessage calls OnTriggerEnter on every component of the obstacle that has it,
            // with the puppy's collider as argument.
            obstacle.SendMessage("OnTriggerEnter", MainScene.Puppy.GetComponent<CapsuleCollider>());
            Object.Destroy(obstacle);
        }
    }

    /// <summary>The puppy crosses the finish line: the result popup will show.</summary>
    public static GameUIRaceFinishePopup CrossFinish()
    {
        // Reaching the finish is just another obstacle, Obstacle_Finished.
        Trigger(GameRaceObstacleId.Obstacle_Finished);
        return UiChild("Popup - Obj - RaceFinish").GetComponent<GameUIRaceFinishePopup>();
    }

    /// <summary>Runs until the result popup has counted the bones and shows its buttons.</summary>
    public static void WaitForTheButtons(GameUIRaceFinishePopup pPopup)
    {
        // Waits up to 330 frames for the count to end and the OK button to appear.
        Assert.True(MainScene.StepUntil(() => pPopup.gameObject.activeSelf && pPopup.mFinalOKUiObj.activeSelf, 330));
    }

    /// <summary>A swipe: a drag from the screen centre through the given moves.</summary>
    public static void Swipe(params Vector2[] pMoves)
    {
        DragRecognizer drag = GameMainController.SharedController.GetComponentInChildren<DragRecognizer>();
        // A drag always opens with Started at the centre and a zero delta.
        drag.RaiseDrag(ContinuousGesturePhase.Started, Centre, Vector2.zero);
        Vector2 last = Vector2.zero;
        foreach (Vector2 move in pMoves)
        {
            // Each update passes the absolute point and the step since the last one: moves (200,0)
            // then (400,0) give points (840,360) and (1040,360) with deltas (200,0) each.
            drag.RaiseDrag(ContinuousGesturePhase.Updated, Centre + move, move - last);
            last = move;
        }
        // The drag ends at the last point reached with a zero delta; with no moves it ends where
        // it started.
        drag.RaiseDrag(ContinuousGesturePhase.Ended, Centre + last, Vector2.zero);
    }
}
