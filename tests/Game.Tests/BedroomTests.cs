/*
 * Tests the bedroom scene by driving it through the BedroomScene, RoomScene, MainScene, Host and
 * Frame helpers. Each test enters the bedroom, drags items, presses or taps, then steps frames. It
 * checks the spawned objects, animation clips, music, the mood label, consumable counts, store and
 * ad calls, and Frame.Exceptions. BedroomScene.Enter returns the controller and the manager prefab
 * before Host.EnterScene runs, so a test that grants an item or changes the prefab does it between
 * those two calls.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J23 putting the puppy to bed, J22 the bedroom's full mood bar, J28 taps on the puppy in bed.</summary>
public class BedroomTests
{
    /// <summary>
    /// Enters with nothing granted or changed; tests that must act between the two steps make both
    /// calls themselves.
    /// </summary>
    static GameMainController EnterBedroom(out GameBedroomSceneManager pPrefabManager)
    {
        GameMainController controller = BedroomScene.Enter(out pPrefabManager);
        Host.EnterScene(controller, GameSceneId.Bedroom);
        return controller;
    }

    [Fact]
    public void J23_TheRadioDroppedOnItsPlacePlaysAndSwitchesTheMusicToTheRadioTrack()
    {
        GameBedroomSceneManager prefab;
        GameMainController controller = BedroomScene.Enter(out prefab);
        // Grants one radio use before entry; the check at the end finds the count still at 1, so
        // placing the radio does not spend it.
        GameData.SharedData.AddConsumeRemainingCount(GameConsumeCategory.Bedroom_Radio, 1);
        Host.EnterScene(controller, GameSceneId.Bedroom);

        RoomScene.Drag(BedroomScene.Item("Radio"), BedroomScene.RadioPlace);
        Frame.Step(20);

        // The placed radio is found by the name of its instantiated clone.
        GameObject radio = GameObject.Find("bedroom_radio(Clone)");
        Assert.NotNull(radio);
        Assert.True(radio.GetComponent<Animation>().IsPlaying("bedroom_radio_001"));
        AudioSource music = controller.GetComponent<AudioSource>();
        Assert.Equal(GameData.SharedData.BgMusicResourceName(GameBgMusicType.Bedroom_Radio).BgMusicName, music.clip.name);
        Assert.True(music.isPlaying);
        Assert.True(MainScene.Puppy.GetComponent<Animation>().IsPlaying("lie_sleep"));
        Assert.Equal(1, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Bedroom_Radio));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J23_TheBlanketOverThePuppyPutsItToSleepAndAddsStars()
    {
        GameBedroomSceneManager prefab;
        GameMainController controller = BedroomScene.Enter(out prefab);
        GameData.SharedData.AddConsumeRemainingCount(GameConsumeCategory.Bedroom_Blanket, 1);
        Host.EnterScene(controller, GameSceneId.Bedroom);
        Animation puppy = MainScene.Puppy.GetComponent<Animation>();

        RoomScene.Drag(BedroomScene.Item("Blanket"), BedroomScene.PuppyTarget);
        // Either sleep clip passes, and the wait is bounded at 60 frames.
        Assert.True(MainScene.StepUntil(() => puppy.IsPlaying("lie_sleep") || puppy.IsPlaying("sleep"), 60));
        // Stars show up as GameUIStatusValueButton objects, so the test waits for at least one
        // before collecting.
        Assert.True(MainScene.StepUntil(() => Object.FindObjectsOfType<GameUIStatusValueButton>().Length > 0, 300));
        RoomScene.CollectStars();

        // After the blanket's stars the bar reads 18/100; the bottle test below reads 25/100.
        Assert.Equal("18/100", RoomScene.MoodLabel);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J23_AnItemDroppedAgainReturnsWithoutStars()
    {
        GameBedroomSceneManager prefab;
        EnterBedroom(out prefab);
        // The same bottle is dropped twice so its transform can be checked after the refused
        // second drop.
        GameUIDragDropItem bottle = BedroomScene.Item("Bottle");
        RoomScene.Drag(bottle, BedroomScene.PuppyTarget);
        // This wait is not asserted; a missing reward fails the 25/100 check instead.
        MainScene.StepUntil(() => Object.FindObjectsOfType<GameUIStatusValueButton>().Length > 0, 120);
        RoomScene.CollectStars();
        Assert.Equal("25/100", RoomScene.MoodLabel);

        // The second drop still spawns the nipple clone within 10 frames; the test then waits for
        // it to go and steps 30 more frames so any late stars could appear.
        RoomScene.Drag(bottle, BedroomScene.PuppyTarget);
        Assert.True(MainScene.StepUntil(() => GameObject.Find("bedroom_nipple(Clone)") != null, 10));
        MainScene.StepUntil(() => GameObject.Find("bedroom_nipple(Clone)") == null, 120);
        Frame.Step(30);

        // No stars and an unchanged bar; the bottle is back at rest with a local position of zero
        // and a scale of one.
        Assert.Empty(Object.FindObjectsOfType<GameUIStatusValueButton>());
        Assert.Equal("25/100", RoomScene.MoodLabel);
        Assert.Equal(Vector3.one, bottle.transform.localScale);
        Assert.Equal(Vector3.zero, bottle.transform.localPosition);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J23_ALockedItemIsRefusedAndOpensTheMiniStoreOnce()
    {
        GameBedroomSceneManager prefab;
        EnterBedroom(out prefab);
        // Nothing was granted here, so the radio is locked.
        GameUIDragDropItem radio = BedroomScene.Item("Radio");

        RoomScene.Drag(radio, BedroomScene.RadioPlace);
        Frame.Step(20);

        Assert.Null(GameObject.Find("bedroom_radio(Clone)"));
        Assert.Equal(Vector3.zero, radio.transform.localPosition);
        // AskedPaths records every requested resource path; the mini store's path shows the store
        // was opened.
        Assert.Contains("common_mini_store", Resources.AskedPaths);
        // Exactly one "Got_to_Store" event for the single refused drop.
        Assert.Single(TabTale.Plugins.PSDK.PsdkAnalytics.Logged, e => e.Name == "Got_to_Store");
    }

    [Fact]
    public void J23_ALockedItemWithAVideoReadyIsReleasedByTheVideo()
    {
        GameBedroomSceneManager prefab;
        EnterBedroom(out prefab);
        // A rewarded video is made ready before the locked radio is touched.
        TabTale.Plugins.PSDK.PsdkRewardedAds.MakeAdReady();
        GameUIDragDropItem radio = BedroomScene.Item("Radio");

        // The press and release come first; five frames later the drag places the radio, with one
        // ad shown, a use granted and no store requested.
        radio.SendMessage("OnPress", true);
        radio.SendMessage("OnPress", false);
        Frame.Step(5);
        RoomScene.Drag(radio, BedroomScene.RadioPlace);
        Frame.Step(20);

        Assert.Equal(1, TabTale.Plugins.PSDK.PsdkRewardedAds.ShownCount);
        Assert.True(GameData.SharedData.ConsumeHasRemainingCount(GameConsumeCategory.Bedroom_Radio));
        Assert.NotNull(GameObject.Find("bedroom_radio(Clone)"));
        Assert.DoesNotContain("common_mini_store", Resources.AskedPaths);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J23_TappingTheLampTogglesTheLight()
    {
        GameBedroomSceneManager prefab;
        GameMainController controller = EnterBedroom(out prefab);
        BedroomIampLight lamp = Object.FindObjectOfType<BedroomIampLight>();
        // The darkening mask is a child of the bedroom UI root's clone.
        GameObject mask = GameObject.Find("UI Root - Bedroom(Clone)").transform.Find("UI - Texture - Mask").gameObject;
        Assert.True(lamp.IsLight);

        // Each press at the lamp flips IsLight and the mask's active state together.
        RoomScene.Press(controller, BedroomScene.LampPosition);
        Assert.False(lamp.IsLight);
        Assert.True(mask.activeSelf);

        RoomScene.Press(controller, BedroomScene.LampPosition);
        Assert.True(lamp.IsLight);
        Assert.False(mask.activeSelf);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J22_AFullMoodBarEndsTheBedroomWithAGiftAndAReturnToTheMap()
    {
        GameBedroomSceneManager prefab;
        GameMainController controller = BedroomScene.Enter(out prefab);
        // With the prefab's TableVaule set to 100 before entry, one bottle's stars take the bar to
        // 100/100.
        prefab.TableVaule = 100;
        Host.EnterScene(controller, GameSceneId.Bedroom);
        Assert.Equal(0, GameData.SharedData.GiftCount);

        RoomScene.Drag(BedroomScene.Item("Bottle"), BedroomScene.PuppyTarget);
        MainScene.StepUntil(() => Object.FindObjectsOfType<GameUIStatusValueButton>().Length > 0, 120);
        RoomScene.CollectStars(600);
        Assert.Equal("100/100", RoomScene.MoodLabel);
        Assert.True(MainScene.StepUntil(() => Object.FindObjectOfType<GameGiftEffect>() != null, 300));
        // The gift is counted once its effect appears, before the click, and the click does not
        // add a second one.
        Assert.Equal(1, GameData.SharedData.GiftCount);

        Frame.Step(35);
        Host.Click(Object.FindObjectOfType<GameGiftEffect>().giftIconTrans.gameObject);
        Assert.True(MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 150));
        Assert.Equal(1, GameData.SharedData.GiftCount);
        // The bedroom left no finger down or up handler behind.
        FingerDownDetector down = controller.GetComponentInChildren<FingerDownDetector>();
        FingerUpDetector up = controller.GetComponentInChildren<FingerUpDetector>();
        // Reflection reads the private OnFingerDown and OnFingerUp fields; null means the bedroom
        // left nothing subscribed on leaving.
        Assert.Null(typeof(FingerDownDetector).GetField("OnFingerDown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(down));
        Assert.Null(typeof(FingerUpDetector).GetField("OnFingerUp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(up));
    }

    [Fact]
    public void J28_TappingThePuppyInBedPlaysItsReactionAndASecondTapDuringItIsIgnored()
    {
        GameBedroomSceneManager prefab;
        GameMainController controller = EnterBedroom(out prefab);
        Animation puppy = MainScene.Puppy.GetComponent<Animation>();
        // The taps aim at the object tagged Scene_Character_Root.
        Vector3 body = GameObject.FindWithTag("Scene_Character_Root").transform.position;

        RoomScene.Tap(controller, body);
        Assert.True(puppy.IsPlaying("lie_click"));
        Frame.Step(15);
        // This second tap comes 15 frames into the reaction; the test expects lie_click not to be
        // playing afterwards, so the tap did not start it again.
        RoomScene.Tap(controller, body);

        Assert.False(puppy.IsPlaying("lie_click"));
        Assert.Empty(Frame.Exceptions);
    }
}
