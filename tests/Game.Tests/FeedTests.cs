/*
 * Drives the kitchen (Feed) scene through the game's real controllers and the test helpers
 * FeedScene, RoomScene, MainScene, Host and Frame. Each test enters the scene, drags food onto or
 * beside the bowl, clicks or taps, then advances frames before asserting. The results checked are
 * GameData food and gift counts, the puppy's Animation clips, the "n/100" mood label, resource
 * paths requested and logged analytics events. Many tests also assert that no exception was
 * recorded while frames ran.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J20 feeding, J21 gifts, J22 mood bar, J28 puppy taps, J40 idle prompts in the kitchen.</summary>
public class FeedTests
{
    [Fact]
    public void J20_FoodDroppedOnTheBowlIsSpentEatenAndReturned()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);
        GameUIDragDropItem milk = FeedScene.Item("Milk");

        // Milk starts at 1 (the beside-the-bowl test still reads 1 after a missed drop), so one
        // drop on the bowl takes it to 0.
        RoomScene.Drag(milk, FeedScene.BowlPosition);
        Frame.Step(10);

        Assert.Equal(0, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Milk));
        Assert.True(MainScene.Puppy.GetComponent<Animation>().IsPlaying("eatlook"));
        // Stars show up as GameUIStatusValueButton objects; StepUntil's result is ignored here, so
        // the next line is what fails when none appear within 90 frames.
        MainScene.StepUntil(() => Object.FindObjectsOfType<GameUIStatusValueButton>().Length > 0, 90);
        Assert.NotEmpty(Object.FindObjectsOfType<GameUIStatusValueButton>());
        // After the drop the item snaps back to its slot at local zero, so an eaten food is not
        // left lying on the bowl.
        Assert.Equal(Vector3.zero, milk.transform.localPosition);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J20_DropBesideTheBowlSpendsNothingAndALockedFoodIsNotDraggedButOpensTheMiniStoreOnce()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);
        GameUIDragDropItem beef = FeedScene.Item("Beef");

        // Milk dropped beside the bowl stays at 1. Beef has a count of 0, so it is locked and
        // dropping it on the bowl neither feeds nor moves it.
        RoomScene.Drag(FeedScene.Item("Milk"), FeedScene.BesideBowl);
        RoomScene.Drag(beef, FeedScene.BowlPosition);
        Frame.Step(10);

        Assert.Equal(1, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Milk));
        Assert.Equal(0, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Beef));
        Assert.Equal(Vector3.zero, beef.transform.localPosition);
        Assert.False(MainScene.Puppy.GetComponent<Animation>().IsPlaying("eatlook"));
        Assert.Contains("common_mini_store", Resources.AskedPaths);
        // Exactly one Got_to_Store event must be logged, so the mini store opened once for the
        // locked beef.
        Assert.Single(TabTale.Plugins.PSDK.PsdkAnalytics.Logged, e => e.Name == "Got_to_Store");
    }

    [Fact]
    public void J20_ALockedFoodPressedWithAVideoReadyIsUnlockedByTheVideo()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);
        TabTale.Plugins.PSDK.PsdkRewardedAds.MakeAdReady();
        GameUIDragDropItem beef = FeedScene.Item("Beef");

        // A press and release with no drag acts as a tap. With an ad ready it plays a video
        // instead of opening the store, taking Beef from 0 to 1 and clearing isLock.
        beef.SendMessage("OnPress", true);
        beef.SendMessage("OnPress", false);
        Frame.Step(5);

        Assert.Equal(1, TabTale.Plugins.PSDK.PsdkRewardedAds.ShownCount);
        Assert.Equal(1, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Beef));
        Assert.False(beef.GetComponent<GameFeedButtonData>().isLock);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J20_ASecondFoodDroppedWhileThePuppyEatsIsNotSpent()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);

        RoomScene.Drag(FeedScene.Item("Milk"), FeedScene.BowlPosition);
        Frame.Step(3);
        // Sausage is dropped only 3 frames after Milk, while the puppy is still eating, so its
        // count must stay at 1.
        RoomScene.Drag(FeedScene.Item("Sausage"), FeedScene.BowlPosition);
        Frame.Step(3);

        Assert.Equal(0, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Milk));
        Assert.Equal(1, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Sausage));
    }

    [Fact]
    public void J20_FoodFedAgainGivesItsFullStarsThoughAnotherWasDroppedDuringItsStars()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);

        RoomScene.Drag(FeedScene.Item("DogFood"), FeedScene.BowlPosition);
        MainScene.StepUntil(() => Object.FindObjectsOfType<GameUIStatusValueButton>().Length > 0, 90);
        // Milk lands while DogFood's stars are still on screen. The 120 frames let both feedings
        // finish before the label is read.
        RoomScene.Drag(FeedScene.Item("Milk"), FeedScene.BowlPosition);
        Frame.Step(120);
        RoomScene.CollectStars();
        int before = int.Parse(RoomScene.MoodLabel.Split('/')[0]);
        RoomScene.Drag(FeedScene.Item("DogFood"), FeedScene.BowlPosition);
        Frame.Step(120);
        RoomScene.CollectStars();

        // The second DogFood must add its full 20 stars to the label; for example a "35/100"
        // before must end as "55/100".
        Assert.Equal(before + 20 + "/100", RoomScene.MoodLabel);
    }

    [Fact]
    public void J21_TheGiftButtonSpendsAGiftAndAddsTheFoodItShows()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);
        GameData.SharedData.GiftAdd(1);
        int[] before = AllFoodCounts();

        Host.Click(GameObject.Find("UI - Sprite Button - Gift"));
        Frame.Step(2);
        GameGiftEffect gift = Object.FindObjectOfType<GameGiftEffect>();
        // The effect's food icon sprite tells which category was given, and its label reads like
        // "X2", which gives an amount of 2.
        GameConsumeCategory food = FeedScene.CategoryOfGiftSprite(gift.foodIconTrans.GetComponent<UISprite>().spriteName);
        int amount = int.Parse(gift.label.text.TrimStart('X'));
        int had = GameData.SharedData.GetConsumeRemainingCount(food);
        // Unity's overloaded null check becomes true once the gift effect object is destroyed.
        MainScene.StepUntil(() => gift == null, 300);

        Assert.Equal(0, GameData.SharedData.GiftCount);
        Assert.InRange(amount, 1, 3);
        // An unlimited food stays at int.MaxValue, so the amount is only added to a finite count.
        // The totals are summed as long because int.MaxValue plus other counts would overflow int.
        Assert.Equal(had == int.MaxValue ? had : had + amount, GameData.SharedData.GetConsumeRemainingCount(food));
        Assert.Equal(before.Sum(c => (long)c) + (had == int.MaxValue ? 0 : amount), AllFoodCounts().Sum(c => (long)c));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J21_WithoutAGiftTheGiftButtonDoesNothing()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);
        int[] before = AllFoodCounts();

        Host.Click(GameObject.Find("UI - Sprite Button - Gift"));
        // Without a gift (GiftCount is 0 at start), 60 frames pass with no gift effect spawned and
        // no count changed.
        Frame.Step(60);

        Assert.Null(Object.FindObjectOfType<GameGiftEffect>());
        Assert.Equal(0, GameData.SharedData.GiftCount);
        Assert.Equal(before, AllFoodCounts());
    }

    [Fact]
    public void J22_TappedStarsFillTheMoodBarTo100AndAFullBarLeadsToTheRaceTip()
    {
        GameMainController controller = Host.StartGame();
        FeedScene.Register();
        RegisterTip();
        // Starting at 90 stars, one milk's stars bring the bar to exactly 100, which triggers the
        // tip pointing to the Race scene.
        GameData.SharedData.mFeedStarCount = 90;
        Host.EnterScene(controller, GameSceneId.Feed);
        Assert.Equal("90/100", RoomScene.MoodLabel);

        RoomScene.Drag(FeedScene.Item("Milk"), FeedScene.BowlPosition);
        MainScene.StepUntil(() => Object.FindObjectsOfType<GameUIStatusValueButton>().Length > 0, 90);
        RoomScene.CollectStars();

        Assert.Equal("100/100", RoomScene.MoodLabel);
        Assert.True(MainScene.StepUntil(() => controller.IsTipShow, 120));
        Assert.Equal(GameSceneId.Race, controller.TipTargetId);

        Frame.Step(20);
        // Releasing the OK button accepts the tip. The race scene manager is then requested, and
        // the star count stays at 100.
        controller.Controller.buttonOkObj.SendMessage("OnPress", false);
        MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_race"), 120);
        Assert.Contains("scene_manager_race", Resources.AskedPaths);
        Assert.Equal(100, GameData.SharedData.mFeedStarCount);
    }

    [Fact]
    public void J28_TappingThePuppyPlaysItsReactionAndASecondTapDuringItIsIgnored()
    {
        GameFeedSceneManager manager;
        GameMainController controller = FeedScene.Enter(out manager);
        Animation puppy = MainScene.Puppy.GetComponent<Animation>();
        Vector3 body = GameObject.FindWithTag("Scene_Character_Root").transform.position;

        // The first tap on the body starts eat_click, which has finished 15 frames later.
        RoomScene.Tap(controller, body);
        Assert.True(puppy.IsPlaying("eat_click"));
        Frame.Step(15);
        Assert.False(puppy.IsPlaying("eat_click"));
        RoomScene.Tap(controller, body);

        // After the second tap eat_click is not playing, and 20 frames on the puppy is in its
        // eatby loop.
        Assert.False(puppy.IsPlaying("eat_click"));
        Frame.Step(20);
        Assert.True(puppy.IsPlaying("eatby"));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J28_TheIdleLoopDoesNotCutThePuppysTapReactionShort()
    {
        GameFeedSceneManager manager;
        GameMainController controller = FeedScene.Enter(out manager);

        RoomScene.Tap(controller, GameObject.FindWithTag("Scene_Character_Root").transform.position);
        Frame.Step(3);

        // Three frames after the tap the reaction is still playing, so the idle loop has not
        // replaced it.
        Assert.True(MainScene.Puppy.GetComponent<Animation>().IsPlaying("eat_click"));
    }

    [Fact]
    public void J40_AfterIdlingAPromptShowsAnItemAndTappingItMovesThatItem()
    {
        GameFeedSceneManager manager;
        FeedScene.Enter(out manager);
        Transform tray = GameObject.Find("UI - Obj - Foods").transform;
        // The tray is moved to y 300, a spot matching neither page, so the later check proves that
        // tapping the prompt moved the tray itself.
        tray.localPosition = new Vector3(0f, 300f, 0f);

        Assert.True(MainScene.StepUntil(() => Object.FindObjectOfType<GamePrompt>() != null, 300));
        GamePrompt prompt = Object.FindObjectOfType<GamePrompt>();
        GameUIDragDropItem item = prompt.mCurItem;
        // The prompt shows the same sprite as the item it points at.
        Assert.Equal(item.GetComponent<UISprite>().spriteName, prompt.categorySprite.spriteName);

        Host.Click(prompt.GetComponentInChildren<GameUISpriteIDButton>().gameObject);
        Frame.Step(15);

        Assert.Null(Object.FindObjectOfType<GamePrompt>());
        bool upperPage = item.mItemId == GameItemId.Feed_DogFood || item.mItemId == GameItemId.Feed_Cake
            || item.mItemId == GameItemId.Feed_IceCream || item.mItemId == GameItemId.Feed_Popsicle;
        // The four upper-page foods move the tray to y 768; every other food moves it to 0,
        // compared to one decimal place.
        Assert.Equal(upperPage ? 768f : 0f, tray.localPosition.y, 1);
        // The prompted item is left rotated, unlike its resting identity rotation.
        Assert.NotEqual(Quaternion.identity, item.transform.localRotation);
        Assert.Empty(Frame.Exceptions);
    }

    static int[] AllFoodCounts()
    {
        // The eight food categories, in a fixed order so that two snapshots can be compared
        // element by element.
        GameConsumeCategory[] foods = { GameConsumeCategory.DogFood, GameConsumeCategory.Milk, GameConsumeCategory.Beef, GameConsumeCategory.Egg,
            GameConsumeCategory.Sausage, GameConsumeCategory.Cake, GameConsumeCategory.Icecream, GameConsumeCategory.Popsicle };
        return foods.Select(f => GameData.SharedData.GetConsumeRemainingCount(f)).ToArray();
    }

    /// <summary>Resources "Popup - Obj - GameTip": the tip dialog (GameDialogController).</summary>
    static void RegisterTip()
    {
        // Builds the tip prefab with the OK and Cancel buttons, puppy sprite and label that
        // GameDialogController is given, then registers it under the path the game loads.
        GameObject tip = Frame.NewPrefab("Popup - Obj - GameTip");
        GameDialogController dialog = MainScene.Child(tip, "Dialog").AddComponent<GameDialogController>();
        dialog.buttonOkObj = MainScene.Button<GameUISpriteIDButton>(dialog.gameObject, "Button - OK").gameObject;
        dialog.buttonCancleObj = MainScene.Button<GameUISpriteIDButton>(dialog.gameObject, "Button - Cancel").gameObject;
        dialog.targetPuppySprite = MainScene.Child(dialog.gameObject, "Puppy").AddComponent<UISprite>();
        dialog.targetTipLabel = MainScene.Child(dialog.gameObject, "Label").AddComponent<UILabel>();
        Resources.Register("Popup - Obj - GameTip", tip);
    }
}
