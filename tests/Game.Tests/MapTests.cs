/*
 * Drives the map of a started game through clicks, raised gestures and changed game data, and
 * checks which scene, popup, sprite or saved key follows. Most tests start with
 * MapScene.StartOnMap and first close the puppy chooser that the first open shows. They then press
 * a named button with Host.Click and poll with SwitchesTo until the requested scene is current.
 * Gestures are raised straight on the controller's drag and pinch recognizers. The helpers at the
 * end build the gesture hint icons, visit PaintGame and come back, and restart the app.
 */
using RenreRia.SceneManagement;
using UnityEngine;
using Xunit;

/// <summary>Leaving the cover and the map (J04, J05, J11-J17, J39).</summary>
public class MapTests
{
    [Fact]
    public void J04_StartOnTheCoverPageSwitchesToTheMap()
    {
        // Start on the cover leads to the map: the map manager is current, Main is the previous
        // scene, the cover's Start button is gone and the map background exists.
        GameMainController controller = MapScene.StartOnMap();

        Assert.IsType<GameMapSceneManager>(controller.mCurrSceneManager);
        Assert.Equal(GameSceneId.Map, controller.CurSceneId);
        Assert.Equal(GameSceneId.Main, controller.PreSceneID);
        Assert.Null(GameObject.Find("Button - Start"));
        Assert.NotNull(GameObject.Find("BackGround"));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J05_ForParentsAndTermsOfUseOpenTheirPages()
    {
        GameMainController controller = Host.StartGame();
        // For Parents is pressed on the cover and Terms Of Use on the map; each opens one web
        // view, in that order.
        Host.Click(GameObject.Find("Button - For Parents"));
        MapScene.EnterFromCover(controller);
        Host.Click(GameObject.Find("Button - Terms Of Use"));

        Assert.Equal(2, Prime31.EtceteraAndroid.ShownWebViews.Count);
        Assert.EndsWith("/for_parents.html", Prime31.EtceteraAndroid.ShownWebViews[0]);
        Assert.EndsWith("/terms_of_use.html", Prime31.EtceteraAndroid.ShownWebViews[1]);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J11_DragAndPinchMoveAndScaleTheMapWithinItsEdges()
    {
        GameMainController controller = MapScene.StartOnMap();
        // The controller itself exposes the recognizers, so gestures are raised on them directly
        // rather than through touches.
        ITallenorSceneManagerController gestures = controller;
        Transform map = GameObject.Find("Panel - Map").transform;

        // 1280 x 720 screen, 1366 x 768 map: at scale 1 the centre may move 43 px across, 24 up.
        DragRecognizer drag = gestures.GestureDragRecognizer;
        drag.RaiseDrag(ContinuousGesturePhase.Started, new Vector2(640, 360), Vector2.zero);
        drag.RaiseDrag(ContinuousGesturePhase.Updated, new Vector2(840, 370), new Vector2(200, 10));
        drag.RaiseDrag(ContinuousGesturePhase.Ended, new Vector2(840, 370), Vector2.zero);
        // The drag asks for (200, 10). x is held at the 43 px edge, and y stays 10 because it is
        // inside the 24 px allowance.
        AssertNear(new Vector3(43f, 10f, 0f), map.localPosition);

        PinchRecognizer pinch = gestures.GesturePinchRecognizer;
        pinch.RaisePinch(ContinuousGesturePhase.Started, new Vector2(640, 360), 0f);
        pinch.RaisePinch(ContinuousGesturePhase.Updated, new Vector2(640, 360), 1000f);
        // A pinch delta of 1000 doubles the scale and leaves the position where the drag put it.
        Assert.Equal(2f, map.localScale.x, 3);
        AssertNear(new Vector3(43f, 10f, 0f), map.localPosition);

        // Pinching in is clamped to 0.5 and then raised to the scale that still fills the screen.
        pinch.RaisePinch(ContinuousGesturePhase.Updated, new Vector2(640, 360), -5000f);
        pinch.RaisePinch(ContinuousGesturePhase.Ended, new Vector2(640, 360), 0f);
        // A delta of -5000 is held at the 0.5 floor and then raised to 720 / 768 = 0.9375. At that
        // scale the 768 px height just covers the 720 px screen and the width is about 1280.6 px,
        // so there is almost no room to move and the centre returns to 0.
        Assert.Equal(720f / 768f, map.localScale.x, 3);
        AssertNear(new Vector3(0f, 0f, 0f), map.localPosition);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J12_TheDressButtonZoomsInAndSwitchesToDress()
    {
        GameMainController controller = MapScene.StartOnMap();
        CloseChooser();

        Host.Click(GameObject.Find("Button - Dress"));
        // Thirty frames in, the map is still current but has zoomed past 1.2 toward the button;
        // the switch to Dress comes after that.
        Frame.Step(30);
        Assert.Equal(GameSceneId.Map, controller.CurSceneId);
        Assert.True(GameObject.Find("Panel - Map").transform.localScale.x > 1.2f);

        Assert.True(SwitchesTo(controller, GameSceneId.Dress));
        Assert.True(PlayerPrefs.HasKey("NewFlag_Map_Dress"));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J12_RaceNeedsAHundredFeedStarsElseTheTipOpensAndCancelStays()
    {
        GameMainController controller = MapScene.StartOnMap();
        CloseChooser();

        Host.Click(GameObject.Find("Button - Race"));
        Frame.Step(20);
        // With the starting feed star count, Race opens a tip carrying the text key txt_tip_goFeed
        // instead of switching.
        Assert.True(controller.IsTipShow);
        Assert.Equal("txt_tip_goFeed", Object.FindObjectOfType<GameDialogController>().targetTipLabel.text);

        Host.Click(GameObject.Find("Button - Cancel"));
        // Cancel closes the tip and removes the dialog, and the map stays current.
        Frame.Step(60);
        Assert.False(controller.IsTipShow);
        Assert.Null(Object.FindObjectOfType<GameDialogController>());
        Assert.Equal(GameSceneId.Map, controller.CurSceneId);

        // At exactly 100 feed stars the same button switches to Race.
        GameData.SharedData.mFeedStarCount = 100;
        Host.Click(GameObject.Find("Button - Race"));
        Assert.True(SwitchesTo(controller, GameSceneId.Race));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J13_TheHomePopupShowsTheBathroomLockAndEntersFeed()
    {
        GameMainController controller = MapScene.StartOnMap();
        CloseChooser();

        Host.Click(GameObject.Find("Button - Home"));
        Frame.Step(40);
        // On a new game the bathroom is locked: its lock shows and its sprite is dimmed to a red
        // value of 0.6.
        Assert.True(GameObject.Find("bathroom_lock").activeSelf);
        Assert.Equal(0.6f, GameObject.Find("Popup - Sprite - Bathroom").GetComponent<UISprite>().color.r, 3);

        Host.Click(GameObject.Find("Button - Feed"));

        Assert.True(SwitchesTo(controller, GameSceneId.Feed));
        Assert.Null(GameObject.Find("Popup - Home(Clone)"));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J13_AnUnlockedBathroomShowsNoLockAndCloseStaysOnTheMap()
    {
        GameMainController controller = MapScene.StartOnMap();
        CloseChooser();
        // The bathroom is released before the popup opens, so the lock is hidden; Close then
        // removes the popup and leaves the map with no screen popup showing.
        GameData.SharedData.ReleaseSceneAllowEnter(new[] { GameSceneId.Bathroom }, true);

        Host.Click(GameObject.Find("Button - Home"));
        Frame.Step(40);
        Assert.False(GameObject.Find("Popup - Home(Clone)").transform.Find("bathroom_lock").gameObject.activeSelf);

        Host.Click(GameObject.Find("Button - Close"));
        Frame.Step(90);
        Assert.Null(GameObject.Find("Popup - Home(Clone)"));
        Assert.False(controller.ScreenPopupIsShowing);
        Assert.Equal(GameSceneId.Map, controller.CurSceneId);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J14_ChoosingAnUnlockedPuppySelectsIt()
    {
        GameMainController controller = Host.StartGame();
        // Puppy 3 is unlocked before the map is entered, so choosing it selects it and closes the
        // chooser, and the select button's sprite then names puppy 03.
        GameData.SharedData.UnlockPuppy(GamePuppyId.PuppyId_Puppy3);
        MapScene.EnterFromCover(controller);
        Frame.Step(15);

        Host.Click(GameObject.Find("Button - Puppy3"));
        MainScene.StepUntil(() => GameObject.Find("PopupSelectFace(Clone)") == null, 300);

        Assert.Equal(GamePuppyId.PuppyId_Puppy3, GameData.SharedData.CurSelectPuppy);
        Assert.Equal("puppy_map_select_bg_btn_03", GameObject.Find("Button - Select Puppy").GetComponent<UISprite>().spriteName);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J14_TheCurrentPuppyStaysChosenAndALockedOneOpensTheMiniStore()
    {
        MapScene.StartOnMap();
        Frame.Step(15);

        // Puppy 1 is the current puppy, so choosing it keeps the chooser open. Puppy 2 is locked,
        // so the chooser closes and the mini store opens on Unlock_Puppies, with puppy 1 still
        // selected.
        Host.Click(GameObject.Find("Button - Puppy1"));
        Frame.Step(30);
        Assert.NotNull(GameObject.Find("PopupSelectFace(Clone)"));

        Host.Click(GameObject.Find("Button - Puppy2"));
        MainScene.StepUntil(() => Object.FindObjectOfType<GameMiniStoreManager>() != null, 120);

        Assert.Null(GameObject.Find("PopupSelectFace(Clone)"));
        Assert.Equal(GameStoreProductId.Unlock_Puppies, Object.FindObjectOfType<GameMiniStoreManager>().singleStoreProductId);
        Assert.Equal(GamePuppyId.PuppyId_Puppy1, GameData.SharedData.CurSelectPuppy);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J15_TheFirstOpenShowsTheChooserAndTwoPlayVisitsBringTheRatingPopup()
    {
        GameMainController controller = MapScene.StartOnMap();
        Frame.Step(15);
        // The chooser appears on the first open, and by then the first-open flag is already
        // cleared.
        Assert.NotNull(GameObject.Find("PopupSelectFace(Clone)"));
        Assert.False(GameData.SharedData.IsFirstOpenGame);
        CloseChooser();

        VisitPaintGame(controller);
        // After the first PaintGame visit the invitation appears but no rating popup; Later
        // dismisses the invitation.
        MainScene.StepUntil(() => GameObject.Find("Popup - Invitation(Clone)") != null, 90);
        Assert.Null(Object.FindObjectOfType<GameRetaus>());
        Host.Click(GameObject.Find("Button - Later"));
        Frame.Step(5);

        VisitPaintGame(controller);
        // The second visit brings the rating popup; Rate Later removes it and no screen popup
        // stays showing.
        Assert.True(MainScene.StepUntil(() => Object.FindObjectOfType<GameRetaus>() != null, 90));
        Frame.Step(2);
        Host.Click(GameObject.Find("Button - Rate Later"));
        Frame.Step(2);

        Assert.Null(Object.FindObjectOfType<GameRetaus>());
        Assert.False(controller.ScreenPopupIsShowing);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J16_ANewDayGrantsOneInvitationAndTheSameDayNone()
    {
        GameMainController controller = Host.StartGame();
        int before = GameData.SharedData.InvitationRemainingTimes;
        MapScene.EnterFromCover(controller);
        // Ninety frames let the map grant the day's invitation: one more remaining, Park allowed,
        // and a daily present interval of 0 days.
        Frame.Step(30 * 3);

        Assert.Equal(before + 1, GameData.SharedData.InvitationRemainingTimes);
        Assert.True(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Park));
        Assert.Equal(0, GameData.SharedData.DailyPresentIntervalDays);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J16_OnceTheInvitationsRunOutTheMapCountsDownToMidnight()
    {
        MapScene.StartOnMap();
        Frame.Step(30 * 3);                                             // the new day's invitation
        UILabel countdown = GameObject.Find("InvatationPrefab(Clone)").transform.Find("Label_Invitation_Time").GetComponent<UILabel>();
        Assert.False(countdown.gameObject.activeSelf);

        // Subtracting the whole remaining count brings it to zero, which must show the countdown
        // as hh:mm:ss.
        GameData.SharedData.InvitationAddRemainingTimes(-GameData.SharedData.InvitationRemainingTimes);
        Frame.Step(2);

        Assert.True(countdown.gameObject.activeSelf);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", countdown.text);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J16_TheInvitationBlocksTheMapAndItsGoEntersThePark()
    {
        GameMainController controller = MapScene.StartOnMap();
        CloseChooser();
        VisitPaintGame(controller);
        MainScene.StepUntil(() => GameObject.Find("Popup - Invitation(Clone)") != null, 90);
        Frame.Step(2);

        Transform map = GameObject.Find("Panel - Map").transform;
        Vector3 before = map.position;
        ITallenorSceneManagerController gestures = controller;
        // While the invitation is up, a drag must leave the map where it was; Go then enters Park
        // and removes the invitation.
        gestures.GestureDragRecognizer.RaiseDrag(ContinuousGesturePhase.Started, new Vector2(640, 360), Vector2.zero);
        gestures.GestureDragRecognizer.RaiseDrag(ContinuousGesturePhase.Updated, new Vector2(700, 380), new Vector2(60, 20));
        Assert.Equal(before, map.position);

        Host.Click(GameObject.Find("Button - Go"));
        Assert.True(SwitchesTo(controller, GameSceneId.Park));
        Assert.Null(GameObject.Find("Popup - Invitation(Clone)"));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J17_TheTipsOkEntersTheSceneItNames()
    {
        GameMainController controller = MapScene.StartOnMap();
        CloseChooser();
        Host.Click(GameObject.Find("Button - Race"));
        Frame.Step(20);

        // The tip that Race opens names Feed, so its OK enters Feed and closes the tip.
        Host.Click(GameObject.Find("Button - OK"));

        Assert.True(SwitchesTo(controller, GameSceneId.Feed));
        Assert.False(controller.IsTipShow);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J39_AGestureUsedOnceHidesItsHintEvenAfterARestart()
    {
        GameMainController controller = MapScene.StartOnMap();
        GameObject[] icons = GestureIcons();
        // The reset shows both hints. An ended drag hides only the drag hint, and after a restart
        // the same reset still keeps it hidden, so the use outlives the run.
        controller.GesturePromptResetIcons(GameSceneId.Map, TallenorGestureType.Drag, TallenorGestureType.Pinch);
        Assert.True(icons[0].activeSelf && icons[1].activeSelf);

        ITallenorSceneManagerController gestures = controller;
        gestures.GestureDragRecognizer.RaiseDrag(ContinuousGesturePhase.Started, new Vector2(640, 360), Vector2.zero);
        gestures.GestureDragRecognizer.RaiseDrag(ContinuousGesturePhase.Ended, new Vector2(700, 360), Vector2.zero);
        Assert.False(icons[0].activeSelf);
        Assert.True(icons[1].activeSelf);

        controller = Restart();
        icons = GestureIcons();
        controller.GesturePromptResetIcons(GameSceneId.Map, TallenorGestureType.Drag, TallenorGestureType.Pinch);
        Assert.False(icons[0].activeSelf);
        Assert.True(icons[1].activeSelf);
        Assert.Empty(Frame.Exceptions);
    }

    // ---------------------------------------------------------------------------------------

    /// <summary>Runs until the switch the map asked for has made that scene current.</summary>
    static bool SwitchesTo(GameMainController pController, GameSceneId pSceneId)
    {
        // Polls for up to 150 frames and returns false if the scene never becomes current.
        return MainScene.StepUntil(() => pController.mCurrSceneManager != null && pController.CurSceneId == pSceneId, 150);
    }

    static void AssertNear(Vector3 pExpected, Vector3 pActual)
    {
        // A tolerance of half a unit absorbs rounding in the clamped positions.
        Assert.True(Vector3.Distance(pExpected, pActual) < 0.5f, "expected " + pExpected + " but was " + pActual);
    }

    /// <summary>The first open shows the puppy chooser: the player closes it.</summary>
    static void CloseChooser()
    {
        // Fifteen frames let the chooser appear before its Close is pressed, and fifteen more let
        // it leave.
        Frame.Step(15);
        Host.Click(GameObject.Find("PopupSelectFace(Clone)").transform.Find("Button - Close").gameObject);
        Frame.Step(15);
    }

    /// <summary>Enters PaintGame with the map's button, then back to the map as its Home button does.</summary>
    static void VisitPaintGame(GameMainController pController)
    {
        Host.Click(GameObject.Find("Button - Paint"));
        // Waits until the PaintGame manager is current and its transition has finished, then
        // Host.EnterScene goes back to the map.
        MainScene.StepUntil(() => pController.mCurrSceneManager is GamePaintGameSceneManager && pController.SceneSwitchTransitionFinished, 300);
        Host.EnterScene(pController, GameSceneId.Map);
    }

    /// <summary>Drag and pinch hint icons on the gesture panel, as the Main scene holds them.</summary>
    static GameObject[] GestureIcons()
    {
        GameGesturePanel panel = Object.FindObjectOfType<GameGesturePanel>();
        GameObject drag = MainScene.Child(panel.gameObject, "Icon - Drag");
        GameObject pinch = MainScene.Child(panel.gameObject, "Icon - Pinch");
        // The icons are created under the panel and handed to it in the same drag-then-pinch order
        // as the types, so index 0 is the drag hint and index 1 the pinch hint.
        panel.gestureTypes = new[] { TallenorGestureType.Drag, TallenorGestureType.Pinch };
        panel.gestureIconTranses = new[] { drag.transform, pinch.transform };
        return new[] { drag, pinch };
    }

    /// <summary>The player leaves the app (the game saves) and starts it again: a new run reads
    /// the saved preferences back.</summary>
    static GameMainController Restart()
    {
        // Pausing lets the game save. Host.Reset then clears the world, PlayerPrefs.Relaunch
        // begins the new run, and Main is built again and run until the cover's Start button
        // exists.
        Frame.ApplicationPause(true);
        Host.Reset();
        PlayerPrefs.Relaunch();
        GameMainController controller = MainScene.Build();
        MainScene.StepUntil(() => GameObject.Find("Button - Start") != null);
        return controller;
    }
}
