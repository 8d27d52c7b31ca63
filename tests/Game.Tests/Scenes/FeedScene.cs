/*
 * Sets up the kitchen the game loads: it registers "scene_manager_feed" with a UI prefab carrying
 * the mood bar, tips, scene tab, gift button and eight draggable foods, fills the manager's prefab
 * fields, and stores a layout that places the bowl and the finish particle when "Feed" loads.
 * Register also gives the Main scene's puppy its touch collider and eating clips, so the puppy
 * must already exist; Enter therefore calls Host.StartGame first, then Register, then enters the
 * Feed scene. Item finds a food's drag item by name, and CategoryOfGiftSprite maps a gift sprite
 * name back to a food category.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The kitchen as the game loads it: Resources "scene_manager_feed" (GameFeedSceneManager with its
/// UI prefab and the prefabs it instantiates) and the objects of the Unity scene it loads (bowl,
/// finish particle), plus the puppy's touch collider and clips.
/// </summary>
public static class FeedScene
{
    /// <summary>
    /// The bowl's collider sits here; BesideBowl is a point away from it.
    /// </summary>
    public static readonly Vector3 BowlPosition = new Vector3(0.5f, 0.1f, 0.2f);
    public static readonly Vector3 BesideBowl = new Vector3(-0.8f, 1.2f, 0.2f);

    /// <summary>
    /// These three arrays are read by one index and must stay the same length and order: index 2 is
    /// "Beef", Feed_Beef and GameConsumeCategory.Beef.
    /// </summary>
    static readonly string[] Foods = { "DogFood", "Milk", "Beef", "Egg", "Sausage", "Cake", "IceCream", "Popsicle" };
    static readonly GameItemId[] FoodItems = { GameItemId.Feed_DogFood, GameItemId.Feed_Milk, GameItemId.Feed_Beef, GameItemId.Feed_Egg,
        GameItemId.Feed_Sausage, GameItemId.Feed_Cake, GameItemId.Feed_IceCream, GameItemId.Feed_Popsicle };
    static readonly GameConsumeCategory[] FoodCategories = { GameConsumeCategory.DogFood, GameConsumeCategory.Milk, GameConsumeCategory.Beef,
        GameConsumeCategory.Egg, GameConsumeCategory.Sausage, GameConsumeCategory.Cake, GameConsumeCategory.Icecream, GameConsumeCategory.Popsicle };

    /// <summary>Registers the kitchen; returns the manager on the prefab (its inspector fields).</summary>
    public static GameFeedSceneManager Register()
    {
        GameObject ui = Frame.NewPrefab("UI Root - Feed");
        RoomScene.AddMoodBar(ui);
        RoomScene.AddTipController(ui);
        // The manager looks these children up by name, so they exist even with no component.
        MainScene.Child(ui, "Anchor (Center)");
        MainScene.Child(ui, "Feed_Sprite_ToolShield");
        MainScene.Child(ui, "GiftTips");

        GameUISpriteIDButton tab = MainScene.Button<GameUISpriteIDButton>(ui, "UI - Sprite Button (Id) - Feed");
        tab.buttonId = GameButtonId.Common_Scene_Feed;
        tab.gameObject.AddComponent<GameUISlectSceneButton>().mButtonId = GameButtonId.Common_Scene_Feed;
        GameUISpriteIDButton gift = MainScene.Button<GameUISpriteIDButton>(ui, "UI - Sprite Button - Gift");
        gift.buttonId = GameButtonId.Feed_Gift;
        // The gift button's scale tween starts disabled.
        gift.gameObject.AddComponent<TweenScale>().enabled = false;
        MainScene.Child(gift.gameObject, "Label - Count").AddComponent<UILabel>();

        GameObject tray = MainScene.Child(ui, "UI - Obj - Foods");
        for (int i = 0; i < Foods.Length; i++)
        {
            // Builds names such as "UI - Sprite Button (Id) - Feed - Milk", the same pattern Item
            // searches for.
            RoomScene.DragItem(tray, "UI - Sprite Button (Id) - Feed - " + Foods[i], FoodItems[i], FoodCategories[i]);
        }

        GameFeedSceneManager manager = Host.RegisterSceneManager<GameFeedSceneManager>("scene_manager_feed", ui);
        manager.SceneLevelName = "Feed";
        manager.StatusItemObjName = RoomScene.StarPrefab();
        manager.BubblePromptPrefab = RoomScene.PromptPrefab();
        manager.mGetGiftPrefab = GiftPrefab();
        // Each animated prefab is given clips by name and length, the milk and dog food items with
        // two clips each.
        manager.mFeedMilkContainerObj = RoomScene.AnimatedPrefab("feed_milk_container", "feed_milk_001", 0.3f);
        manager.mFeedMilkItemObj = RoomScene.AnimatedPrefab("feed_milk_item", "feed_milk_003", 0.3f, "feed_milk_0030", 0.3f);
        manager.mFeedDogFoodContainerObj = RoomScene.AnimatedPrefab("feed_dogfood_container", "feed_dogfood_001", 0.3f);
        manager.mFeedDogFoodItemObj = RoomScene.AnimatedPrefab("feed_dogfood_item", "feed_dogfood_002", 0.3f, "feed_dogfood_0020", 0.3f);

        // The Unity scene "Feed": the bowl and the finish particle.
        SceneManager.Layouts["Feed"] = () =>
        {
            // The bowl is the collider "feed_bowl_001" at BowlPosition, 0.3 by 0.2 by 0.3.
            RoomScene.SceneCollider("feed_bowl_001", BowlPosition, new Vector3(0.3f, 0.2f, 0.3f));
            new GameObject("FinishedParticle").AddComponent<ParticleSystem>();
        };
        // The puppy needs its touch collider and the five eating clips before the scene uses them.
        RoomScene.PuppyCollider();
        RoomScene.AddClips(MainScene.Puppy.GetComponent<Animation>(),
            "eatby", 1f, "eatlook", 0.5f, "drink", 0.5f, "eat01", 0.5f, "eat_click", 0.3f);
        return manager;
    }

    /// <summary>The gift box the Feed_Gift button opens (GameGiftEffect and its parts).</summary>
    static GameObject GiftPrefab()
    {
        GameObject gift = Frame.NewPrefab("Gift Effect");
        GameGiftEffect effect = gift.AddComponent<GameGiftEffect>();
        effect.label = MainScene.Child(gift, "Label").AddComponent<UILabel>();
        effect.foodIconTrans = MainScene.Child(gift, "Food").transform;
        // The food icon carries a UISprite while the gift icon does not.
        effect.foodIconTrans.gameObject.AddComponent<UISprite>();
        effect.giftIconTrans = MainScene.Child(gift, "Gift").transform;
        effect.background1Trans = MainScene.Child(gift, "Background 1").transform;
        effect.background2Trans = MainScene.Child(gift, "Background 2").transform;
        effect.grayTexture = MainScene.Child(gift, "Gray");
        effect.mStrengthStarEffectPerfab = RoomScene.StarEffectPrefab();
        return gift;
    }

    /// <summary>Starts the game and enters the kitchen from the cover page.</summary>
    public static GameMainController Enter(out GameFeedSceneManager pManager)
    {
        GameMainController controller = Host.StartGame();
        Register();
        // EnterScene returns the manager as its base type; the cast fails if the scene entered
        // runs another manager.
        pManager = (GameFeedSceneManager)Host.EnterScene(controller, GameSceneId.Feed);
        return controller;
    }

    public static GameUIDragDropItem Item(string pFood)
    {
        // GameObject.Find returns null when the name is missing, so an unknown food name fails on
        // GetComponent.
        return GameObject.Find("UI - Sprite Button (Id) - Feed - " + pFood).GetComponent<GameUIDragDropItem>();
    }

    public static GameConsumeCategory CategoryOfGiftSprite(string pSpriteName)
    {
        switch (pSpriteName)
        {
            case "puppy_feed_btn_cookies": return GameConsumeCategory.DogFood;
            case "puppy_feed_btn_milk": return GameConsumeCategory.Milk;
            case "puppy_feed_btn_eggs": return GameConsumeCategory.Egg;
            case "puppy_feed_btn_steak": return GameConsumeCategory.Beef;
            case "puppy_feed_btn_sausage": return GameConsumeCategory.Sausage;
            case "cake": return GameConsumeCategory.Cake;
            case "icecream": return GameConsumeCategory.Icecream;
            // Any sprite name not listed, including unknown ones, maps to Popsicle.
            default: return GameConsumeCategory.Popsicle;
        }
    }
}
