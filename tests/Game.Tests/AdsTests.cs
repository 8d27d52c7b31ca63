/*
 * Drives the game through host helpers and steps frames with Frame.Step. It checks ads, consent,
 * banners, analytics and the app shelf by what the ad and analytics classes record (show counts,
 * shown locations, logged entries, toasts and opened web views), and by stored game data and
 * object states. Each test builds its own state through Host.StartGame, Host.Reset,
 * FeedScene.Enter or a local helper that calls one of them. Ads or locations are made ready before
 * the action that should show them, and several tests end by asserting that Frame.Exceptions
 * stayed empty.
 */
using System.IO;
using System.Linq;
using RenreRia.EmbeddedAdvertising;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J35 rewarded videos, J36 interstitials, J37 banners and consent, J38 analytics, and the
/// embedded app-shelf ad.</summary>
public class AdsTests
{
    /// <summary>The player presses and releases a food in the kitchen's tray.</summary>
    static void Press(GameUIDragDropItem pFood)
    {
        // A press is an OnPress message with true and then with false, a touch down and up; five
        // frames are stepped before the caller asserts.
        pFood.SendMessage("OnPress", true);
        pFood.SendMessage("OnPress", false);
        Frame.Step(5);
    }

    [Fact]
    public void J35_ALockedFoodsVideoClosedWithoutARewardUnlocksNothing_WithOneAddsOne()
    {
        GameFeedSceneManager manager;
        GameMainController controller = FeedScene.Enter(out manager);
        GameUIDragDropItem beef = FeedScene.Item("Beef");
        // First round: the video is ready but its reward result is false. One press shows exactly
        // one video, yet Beef stays locked with 0 remaining and the music is on.
        PsdkRewardedAds.MakeAdReady();
        PsdkRewardedAds.RewardResult = false;

        Press(beef);
        Assert.Equal(1, PsdkRewardedAds.ShownCount);
        Assert.Equal(0, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Beef));
        Assert.True(beef.GetComponent<GameFeedButtonData>().isLock);
        Assert.True(controller.MusicIsOn);

        // The ad is made ready again before the second press. With a reward, the same press raises
        // Beef's remaining count from 0 to 1.
        PsdkRewardedAds.MakeAdReady();
        PsdkRewardedAds.RewardResult = true;
        Press(beef);
        Assert.Equal(1, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Beef));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J35_OnceAdsAreRemovedAReadyVideoIsNotOfferedAndTheMiniStoreOpensInstead()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);
        // The mini store is registered before the press so that FindObjectOfType can find it
        // afterwards. With ads removed, a ready video gives 0 shows and 0 Beef.
        StoreScene.RegisterMiniStore();
        GameData.SharedData.RemoveAds();
        PsdkRewardedAds.MakeAdReady();

        Press(FeedScene.Item("Beef"));
        Assert.Equal(0, PsdkRewardedAds.ShownCount);
        Assert.Equal(0, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Beef));
        Assert.NotNull(Object.FindObjectOfType<GameMiniStoreManager>());
    }

    static GameMainController StartPastFirstOpenGrace()
    {
        GameMainController controller = Host.StartGame();
        // A first open shows no interstitial for its first 120 s.
        Frame.Step(121 * 30);
        // The 121 * 30 = 3630 steps above are 121 s at thirty steps a second, one second past that
        // grace. The park is registered, one invitation is added and sceneTransitions is made
        // ready, so the two scene tests that use this differ only in RemoveAds.
        ParkScene.Register();
        GameData.SharedData.InvitationAddRemainingTimes(1);
        PsdkLocationManager.MakeLocationReady("sceneTransitions");
        return controller;
    }

    [Fact]
    public void J36_SwitchingIntoAPlaySceneShowsTheReadyInterstitial()
    {
        GameMainController controller = StartPastFirstOpenGrace();
        Host.EnterScene(controller, GameSceneId.Park);

        Assert.Equal(GameSceneId.Park, controller.CurSceneId);
        // Exactly one interstitial is shown, at sceneTransitions, and the switch itself still
        // reaches the park.
        Assert.Equal(new[] { "sceneTransitions" }, PsdkLocationManager.Shown);
    }

    [Fact]
    public void J36_NoInterstitialOnceAdsAreRemoved()
    {
        GameMainController controller = StartPastFirstOpenGrace();
        GameData.SharedData.RemoveAds();
        Host.EnterScene(controller, GameSceneId.Park);

        Assert.Equal(GameSceneId.Park, controller.CurSceneId);
        // The location is ready yet nothing is shown, and the switch to the park is unaffected.
        Assert.Empty(PsdkLocationManager.Shown);
    }

    [Fact]
    public void J36_TheCoversMoreAppsShelfSlidesInOnceItsAdIsReadyAndOpensIt()
    {
        Host.StartGame();
        Transform shelf = GameObject.FindWithTag("MoreApps_AppShelf").transform;
        // With moreApps not ready, the shelf is still at y -100 after 30 steps. Once it is ready,
        // the shelf reaches 50 within 30 more steps (precision 1 compares to one decimal place),
        // and a click on Texture_MoreApp shows that location once.
        Frame.Step(30);
        Assert.Equal(-100f, shelf.localPosition.y);

        PsdkLocationManager.MakeLocationReady("moreApps");
        Frame.Step(30);
        Assert.Equal(50f, shelf.localPosition.y, 1);
        Host.Click(GameObject.Find("Texture_MoreApp"));
        Assert.Equal(new[] { "moreApps" }, PsdkLocationManager.Shown);
        Assert.Empty(Frame.Exceptions);
    }

    static ProtocolController ConsentDialog()
    {
        // Builds the consent hierarchy by hand. Fields are assigned while the root is inactive and
        // Dialog and Content are hidden; only then is the root activated and ShowDialog called, so
        // each test starts from that call's state.
        Host.Reset();
        GameObject root = new GameObject("Protocol");
        root.SetActive(false);
        ProtocolController protocol = root.AddComponent<ProtocolController>();
        protocol.Dialog = MainScene.Child(root, "Dialog");
        protocol.Content = MainScene.Child(root, "Content");
        protocol.TextButton = MainScene.Child(protocol.Dialog, "Button - Text").AddComponent<Button>();
        protocol.RefuseButton = MainScene.Child(protocol.Dialog, "Button - Refuse").AddComponent<Button>();
        protocol.AcceptButton = MainScene.Child(protocol.Dialog, "Button - Accept").AddComponent<Button>();
        protocol.ReturnButton = MainScene.Child(protocol.Content, "Button - Return").AddComponent<Button>();
        protocol.Dialog.SetActive(false);
        protocol.Content.SetActive(false);
        root.SetActive(true);
        protocol.ShowDialog();
        return protocol;
    }

    [Fact]
    public void J37_AcceptingTheConsentDialogStoresTheChoice()
    {
        ProtocolController protocol = ConsentDialog();
        Assert.True(protocol.Dialog.activeSelf);
        // The Text button shows the content page and Return leaves it before Accept is pressed.
        protocol.TextButton.onClick.Invoke();
        Assert.True(protocol.Content.activeSelf);
        protocol.ReturnButton.onClick.Invoke();

        protocol.AcceptButton.onClick.Invoke();
        // 40 steps after Accept, the choice is stored as YinSi = 1, the dialog is hidden and no
        // quit was asked.
        Frame.Step(40);
        Assert.Equal(1, PlayerPrefs.GetInt("YinSi"));
        Assert.False(protocol.Dialog.activeSelf);
        Assert.False(Application.QuitRequested);
    }

    [Fact]
    public void J37_RefusingTheConsentDialogQuitsAfterASecond()
    {
        ProtocolController protocol = ConsentDialog();
        protocol.RefuseButton.onClick.Invoke();
        // Refusing shows one toast at once. The quit comes between 20 and 40 steps later, and no
        // YinSi key is written.
        Assert.Single(CytarenSdk.Toasts);
        Frame.Step(20);
        Assert.False(Application.QuitRequested);
        Frame.Step(20);
        Assert.True(Application.QuitRequested);
        Assert.False(PlayerPrefs.HasKey("YinSi"));
    }

    [Fact]
    public void J37_TheBigBannerReplacesTheSmallOneAndIsReloadedWhenClosed()
    {
        Host.StartGame();
        SdkManager manager = SdkManager.Instance;
        manager.ShowBanner(SmallBannerType.Top);
        Assert.Equal("Top", CytarenSdk.Instance.Banner);

        // The big banner clears the small Top banner. Its close button shows only after 95 steps,
        // and closing hides the big banner and leaves a new one loaded.
        manager.OnInMainSceneShowBigBanner();
        Assert.Null(CytarenSdk.Instance.Banner);
        Assert.True(CytarenSdk.Instance.BigNativeShown);
        Assert.False(manager.closeButton.activeSelf);
        Frame.Step(95);
        Assert.True(manager.closeButton.activeSelf);

        manager.closeButton.GetComponent<Button>().onClick.Invoke();
        Assert.False(manager.bigBanner.activeSelf);
        Assert.False(CytarenSdk.Instance.BigNativeShown);
        Assert.True(CytarenSdk.Instance.BigNativeLoaded);
    }

    [Fact]
    public void J38_AScenesPlayLogsItsTimedEventWithTheAnalytics()
    {
        GameMainController controller = Host.StartGame();
        StoreScene.RegisterStoreScene();
        controller.EnterStore();
        // Waits up to 900 steps for the store scene and its transition, then two more steps,
        // before reading the log. Single fails if the timed entry was logged zero times or several
        // times.
        MainScene.StepUntil(() => controller.mCurrSceneManager is GameStoreSceneManager && controller.SceneSwitchTransitionFinished, 900);
        Frame.Step(2);

        PsdkAnalytics.Entry played = PsdkAnalytics.Logged.Single(e => e.Name == "Store Scene_duration_unlocked");
        Assert.Equal("log", played.Kind);
        Assert.True(played.Timed);

        // Leaving with the back key ends the timed event.
        Input.SetKeyDown(KeyCode.Escape);
        // Within 60 steps of Escape, the same name must be logged with the kind end.
        Assert.True(MainScene.StepUntil(() => PsdkAnalytics.Logged.Any(e => e.Kind == "end" && e.Name == "Store Scene_duration_unlocked"), 60));
    }

    [Fact]
    public void TheAppShelfAdShowsItsFirstAppsIconAndATouchOpensItsPromotion()
    {
        Host.Reset();
        string folder = Path.Combine(Application.temporaryCachePath, "ad");
        Directory.CreateDirectory(folder);
        string icon = Path.Combine(folder, "icon.png");
        File.WriteAllBytes(icon, new byte[8]);
        string index = Path.Combine(folder, "index.json");
        File.WriteAllText(index, "{\"version\":\"0.1\",\"mainAppId\":0,\"updateTime\":\"2020-01-01\",\"loopDelay\":5,\"apps\":["
            + "{\"id\":11,\"bundleId\":\"com.example.first\",\"icon\":\"" + icon.Replace("\\", "/") + "\",\"promotionUrl\":\"https://example.com/first\"},"
            + "{\"id\":12,\"bundleId\":\"com.example.second\",\"icon\":\"" + icon.Replace("\\", "/") + "\",\"promotionUrl\":\"https://example.com/second\"}]}");
        GameObject shelf = new GameObject("Ad - Icon");
        shelf.AddComponent<MeshRenderer>();
        shelf.AddComponent<TallenorAdFadeDisplay>();

        // A touch before InitAd opens no web view. After InitAd and 40 steps, a texture is on the
        // renderer and a touch opens only the first app's promotion URL.
        TallenorAppShelfIconController.TouchAd();
        Assert.Empty(Prime31.EtceteraAndroid.ShownWebViews);
        TallenorAppShelfIconController.InitAd("file://" + index);
        Frame.Step(40);

        Assert.True(TallenorAppShelfIconController.AdIsDisplaying);
        Assert.NotNull(shelf.GetComponent<Renderer>().material.mainTexture);
        TallenorAppShelfIconController.TouchAd();
        Assert.Equal(new[] { "https://example.com/first" }, Prime31.EtceteraAndroid.ShownWebViews);
        Assert.Empty(Frame.Exceptions);
    }
}
