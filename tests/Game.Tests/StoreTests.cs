/*
 * Builds the store prefabs the game loads from Resources and tests buying, restoring and the lock
 * mask of a locked scene. StoreScene registers each prefab under its resource name. Product finds
 * the active button showing a product by its bundle identifier, and Buy makes a rewarded video
 * ready, clicks that button and runs five frames. A purchase takes effect only after
 * PsdkBilling.MarkPaid has marked the bundle identifier paid, so each test buys once unpaid and
 * once paid, or marks paid and then restores. LockMaskTests enters the Park scene while it is
 * locked and follows each way out of its mask.
 */
using System.Linq;
using RenreRia.GlobalCommon;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

/// <summary>
/// The store's prefabs as the game loads them: the popup store (Resources "common_store"), the
/// mini store ("common_mini_store") and the store scene ("scene_manager_store"), each holding only
/// what its manager looks up.
/// </summary>
public static class StoreScene
{
    /// <summary>A product button prefab: sprite, collider, price/title/content labels.</summary>
    public static GameObject ProductButton(string pName)
    {
        GameObject button = Frame.NewPrefab(pName);
        FillProductButton(button);
        return button;
    }

    /// <summary>
    /// The UISprite is added first so the button's target can point at it, and the BoxCollider
    /// gives clicks something to hit.
    /// </summary>
    static GameUIStoreProductSpriteButton FillProductButton(GameObject pButton)
    {
        UISprite sprite = pButton.AddComponent<UISprite>();
        pButton.AddComponent<BoxCollider>();
        GameUIStoreProductSpriteButton product = pButton.AddComponent<GameUIStoreProductSpriteButton>();
        product.target = sprite;
        product.priceLabel = MainScene.Child(pButton, "Label - Price").AddComponent<UILabel>();
        product.titleLabel = MainScene.Child(pButton, "Label - Title").AddComponent<UILabel>();
        product.contentLabel = MainScene.Child(pButton, "Label - Content").AddComponent<UILabel>();
        return product;
    }

    /// <summary>The object that runs one purchase or restore.</summary>
    public static GameObject Purchase()
    {
        // Each store manager receives its own purchase prefab.
        GameObject purchase = Frame.NewPrefab("Store Product Purchase");
        purchase.AddComponent<GameStoreProductPurchase>();
        return purchase;
    }

    /// <summary>The store page: transition player, buttons, the three grids and the remove-ads button.</summary>
    public static GameObject StoreUi(string pName, GameButtonId pCloseId)
    {
        // pCloseId is what separates the two uses: the popup closes with Common_Close, while the
        // store scene leaves with Common_Back.
        GameObject ui = Frame.NewPrefab(pName);
        ui.AddComponent<TallenorUITransitionPlayer>();
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Close").buttonId = pCloseId;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Restore").buttonId = GameButtonId.Store_Restore;
        MainScene.Child(ui, "Grid - SmallMiddle").AddComponent<UIGrid>();
        MainScene.Child(ui, "Grid - SmallUp").AddComponent<UIGrid>();
        MainScene.Child(ui, "Grid - SmallDown").AddComponent<UIGrid>();
        // The remove-ads button is a child filled in place, not a separate product prefab.
        FillProductButton(MainScene.Child(ui, "Button - RemoveAds"));
        return ui;
    }

    public static void RegisterPopupStore()
    {
        GameObject store = Frame.NewPrefab("common_store");
        GameStoreManager manager = store.AddComponent<GameStoreManager>();
        // The popup uses a store page with a close button, plus big and small product prefabs for
        // filling the grids.
        manager.uiRootObjectPrefab = StoreUi("UI Root - Store Popup", GameButtonId.Common_Close);
        manager.uiDressStoreProductBigItemObjectPrefab = ProductButton("Store Product - Big");
        manager.uiDressStoreProductSmallItemObjectPrefab = ProductButton("Store Product - Small");
        manager.storeProductPurchaseObjectPrefab = Purchase();
        Resources.Register("common_store", store);
    }

    public static void RegisterMiniStore()
    {
        GameObject ui = Frame.NewPrefab("UI Root - Mini Store");
        // Unlike StoreUi, the mini store puts its transition player on the "Panel" child rather
        // than on the root.
        MainScene.Child(ui, "Panel").AddComponent<TallenorUITransitionPlayer>();
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Close").buttonId = GameButtonId.Store_Close;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Shop").buttonId = GameButtonId.Store_Shop;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Map").buttonId = GameButtonId.Common_Map;
        // The two unlock buttons are fixed children, filled like product buttons.
        FillProductButton(MainScene.Child(ui, "Button - UnlockFull"));
        FillProductButton(MainScene.Child(ui, "Button - UnlockSingle"));

        GameObject miniStore = Frame.NewPrefab("common_mini_store");
        GameMiniStoreManager manager = miniStore.AddComponent<GameMiniStoreManager>();
        manager.uiMiniStoreObjectPrefab = ui;
        manager.storeProductPurchaseObjectPrefab = Purchase();
        Resources.Register("common_mini_store", miniStore);
    }

    public static GameStoreSceneManager RegisterStoreScene()
    {
        // The store scene's manager is registered with a store page whose close button is
        // Common_Back.
        GameStoreSceneManager manager = Host.RegisterSceneManager<GameStoreSceneManager>("scene_manager_store",
            StoreUi("UI Root - Store", GameButtonId.Common_Back));
        manager.uiDressStoreProductBigItemObjectPrefab = ProductButton("Store Product - Big");
        manager.uiDressStoreProductSmallItemObjectPrefab = ProductButton("Store Product - Small");
        manager.storeProductPurchaseObjectPrefab = Purchase();
        return manager;
    }

    /// <summary>The product button the store made for that product.</summary>
    public static GameUIStoreProductSpriteButton Product(GameStoreProductId pProductId)
    {
        // Buttons are matched by the bundle identifier GamePluginManager gives for the product id.
        string bundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(pProductId);
        // Buttons that have no product data yet or sit in an inactive hierarchy are skipped. If
        // none matches, the result is null, and callers such as Buy that read .gameObject would
        // throw a NullReferenceException.
        return Object.FindObjectsOfType<GameUIStoreProductSpriteButton>()
            .FirstOrDefault(b => b.mProductData != null && b.mProductData.BundleId == bundleId && b.gameObject.activeInHierarchy);
    }

    /// <summary>The player taps a product (after a rewarded video, which the test makes ready).</summary>
    public static void Buy(GameStoreProductId pProductId)
    {
        // The video is made ready on every call; J32 counts how many videos were played.
        CytarenSdk.MakeVideoReady();
        Host.Click(Product(pProductId).gameObject);
        Frame.Step(5);
    }

    /// <summary>Opens the popup store as the scenes' store buttons do, and runs until it is shown.</summary>
    public static void OpenPopupStore(GameMainController pController)
    {
        // Registers "common_store" first, then starts the current manager's
        // UpdateProductInfosAndEnterStore coroutine and gives it three frames.
        RegisterPopupStore();
        GameSceneManagerBase scene = pController.mCurrSceneManager;
        scene.StartCoroutine(scene.UpdateProductInfosAndEnterStore());
        Frame.Step(3);
    }

    public static string Id(GameStoreProductId pProductId)
    {
        return GamePluginManager.ShareManager.StoreProductBundleIdentifier(pProductId);
    }
}

/// <summary>J32 buying a store product, J33 restoring purchases.</summary>
public class StoreTests
{
    [Fact]
    public void J32_APopupStoreProductIsBoughtOnlyWhenTheBillingAnswersPaid()
    {
        GameMainController controller = Host.StartGame();
        StoreScene.OpenPopupStore(controller);
        GameData data = GameData.SharedData;
        // Photo starts locked, so the unlock below can only come from the purchase.
        Assert.False(data.IsSceneAllowEnter(GameSceneId.Photo));

        // An unpaid buy plays one video but leaves the scene locked, and the price label stays
        // visible.
        StoreScene.Buy(GameStoreProductId.SceneLimitation_Photo);
        Assert.Equal(1, CytarenSdk.VideosPlayed);
        Assert.False(data.IsSceneAllowEnter(GameSceneId.Photo));
        Assert.True(StoreScene.Product(GameStoreProductId.SceneLimitation_Photo).priceLabel.enabled);

        // Once paid, the same buy unlocks Photo and hides its price label, while Clinic stays
        // locked, so only that product was granted.
        PsdkBilling.MarkPaid(StoreScene.Id(GameStoreProductId.SceneLimitation_Photo));
        StoreScene.Buy(GameStoreProductId.SceneLimitation_Photo);
        Assert.True(data.IsSceneAllowEnter(GameSceneId.Photo));
        Assert.False(StoreScene.Product(GameStoreProductId.SceneLimitation_Photo).priceLabel.enabled);
        Assert.False(data.IsSceneAllowEnter(GameSceneId.Clinic));
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J32_TheStoreSceneFullVersionObtainsEveryContentAndAnOwnedProductOnlySaysSo()
    {
        GameMainController controller = Host.StartGame();
        StoreScene.RegisterStoreScene();
        controller.EnterStore();
        MainScene.StepUntil(() => controller.mCurrSceneManager is GameStoreSceneManager && controller.SceneSwitchTransitionFinished, 900);
        Frame.Step(2);
        GameData data = GameData.SharedData;
        // Unlock_All is marked paid before the buy, so one purchase has to grant every content
        // checked below.
        PsdkBilling.MarkPaid(StoreScene.Id(GameStoreProductId.Unlock_All));

        StoreScene.Buy(GameStoreProductId.Unlock_All);
        Assert.True(data.IsSceneAllowEnter(GameSceneId.Bathroom));
        Assert.True(data.AdsIsRemoved);
        Assert.True(data.isPuppyObtained());
        Assert.False(RenreRia.DressOrganization.TallenorDressAssetManager.SharedManager.DressModelPackIsLocked("model_dress_002"));
        // The Park product's price label is hidden after Unlock_All even though Park was never
        // bought by itself.
        Assert.False(StoreScene.Product(GameStoreProductId.SceneLimitation_Park).priceLabel.enabled);

        // Buying a product that is already owned only shows the "unlocked" alert, and no video is
        // counted in this test.
        StoreScene.Buy(GameStoreProductId.Unlock_Puppies);
        Assert.Equal(new[] { "txt_prompt_info_store_unlocked" }, Prime31.EtceteraAndroid.ShownAlerts);
        Assert.Equal(0, CytarenSdk.VideosPlayed);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J33_RestoreObtainsWhatTheBillingReportsOwned()
    {
        GameMainController controller = Host.StartGame();
        StoreScene.OpenPopupStore(controller);
        // RemoveAds is paid in the billing stub but not yet applied to GameData until the restore
        // runs.
        PsdkBilling.MarkPaid(StoreScene.Id(GameStoreProductId.RemoveAds));
        Assert.False(GameData.SharedData.AdsIsRemoved);

        // Restore grants what the billing reports paid: ads are removed and the remove-ads price
        // label is hidden.
        Host.Click(GameObject.Find("Button - Restore"));
        Frame.Step(5);
        Assert.True(GameData.SharedData.AdsIsRemoved);
        Assert.False(StoreScene.Product(GameStoreProductId.RemoveAds).priceLabel.enabled);
        Assert.Empty(Frame.Exceptions);
    }
}

/// <summary>
/// Resources "common_scene_lock_mask" with all its ways out: back to the map, to the store, and
/// the unlock that opens the scene's mini store.
/// </summary>
public static class LockMaskScene
{
    public static void Register()
    {
        // The mask carries three buttons: map, store, and the unlock that opens the mini store.
        GameObject mask = Frame.NewPrefab("common_scene_lock_mask");
        mask.AddComponent<GameSceneLockMask>();
        MainScene.Button<GameUISpriteIDButton>(mask, "Button - Map").buttonId = GameButtonId.Common_Map;
        MainScene.Button<GameUISpriteIDButton>(mask, "Button - Store").buttonId = GameButtonId.Common_Store;
        MainScene.Button<GameUISpriteIDButton>(mask, "Button - Unlock").buttonId = GameButtonId.SceneLock_UnLock;
        Resources.Register("common_scene_lock_mask", mask);
    }
}

/// <summary>J34 entering a locked scene; J32's mini store opened by its lock mask.</summary>
public class LockMaskTests
{
    /// <summary>
    /// Registers Park, its mask and the mini store, then enters Park while it is still locked. The
    /// three frames let the mask and the mini store appear.
    /// </summary>
    static GameMainController EnterLockedPark()
    {
        GameMainController controller = Host.StartGame();
        ParkScene.Register();
        LockMaskScene.Register();
        StoreScene.RegisterMiniStore();
        Host.EnterScene(controller, GameSceneId.Park);
        Frame.Step(3);
        return controller;
    }

    [Fact]
    public void J34_ALockedSceneShowsTheMaskAndItsMiniStoreBuysTheSceneInPlace()
    {
        GameMainController controller = EnterLockedPark();
        Assert.NotNull(Object.FindObjectOfType<GameSceneLockMask>());
        Assert.NotNull(Object.FindObjectOfType<GameMiniStoreManager>());

        // The unpaid buy keeps Park locked and leaves the mini store open.
        StoreScene.Buy(GameStoreProductId.SceneLimitation_Park);
        Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Park));
        Assert.NotNull(Object.FindObjectOfType<GameMiniStoreManager>());

        PsdkBilling.MarkPaid(StoreScene.Id(GameStoreProductId.SceneLimitation_Park));
        StoreScene.Buy(GameStoreProductId.SceneLimitation_Park);
        // Extra frames let the mini store and mask close after the paid buy.
        Frame.Step(5);
        Assert.True(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Park));
        Assert.Null(Object.FindObjectOfType<GameMiniStoreManager>());
        Assert.Null(Object.FindObjectOfType<GameSceneLockMask>());
        // The player stays in Park: the paid buy unlocks it in place, with no further switch.
        Assert.Equal(GameSceneId.Park, controller.CurSceneId);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J34_AnOwnedSceneInTheMiniStoreSaysSoAndEntersOnlyOnceThePlayerAnswers()
    {
        GameMainController controller = EnterLockedPark();
        // Records Park as owned directly in GameData, bypassing billing, so the click takes the
        // already-owned path.
        GameData.SharedData.PurchaseStoreProduct(StoreScene.Id(GameStoreProductId.SceneLimitation_Park));
        Host.Click(StoreScene.Product(GameStoreProductId.SceneLimitation_Park).gameObject);
        // Sixty frames pass, yet the mini store stays open until the alert is answered.
        Frame.Step(60);
        Assert.Equal(new[] { "txt_prompt_info_store_unlocked" }, Prime31.EtceteraAndroid.ShownAlerts);
        Assert.NotNull(Object.FindObjectOfType<GameMiniStoreManager>());

        // Answering the alert with OK closes the mini store and mask and keeps Park current.
        Prime31.EtceteraAndroidManager.PressAlertButton("txt_prompt_button_ok");
        Frame.Step(5);
        Assert.Null(Object.FindObjectOfType<GameMiniStoreManager>());
        Assert.Null(Object.FindObjectOfType<GameSceneLockMask>());
        Assert.Equal(GameSceneId.Park, controller.CurSceneId);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J34_TheMasksStoreButtonOpensThePopupStoreAndItsMapButtonLeavesForTheMap()
    {
        GameMainController controller = EnterLockedPark();
        // The popup store prefab must exist before the mask's store button asks for it.
        StoreScene.RegisterPopupStore();
        // While the mini store is open, this finds its close button, which closes only the mini
        // store.
        Host.Click(GameObject.Find("Button - Close"));
        Frame.Step(3);
        Assert.Null(Object.FindObjectOfType<GameMiniStoreManager>());

        Host.Click(GameObject.Find("Button - Store"));
        Frame.Step(3);
        Assert.NotNull(Object.FindObjectOfType<GameStoreManager>());
        // Closing the popup store returns to the mask, which is still shown.
        Host.Click(GameObject.Find("Button - Close"));
        Frame.Step(3);
        Assert.Null(Object.FindObjectOfType<GameStoreManager>());
        Assert.NotNull(Object.FindObjectOfType<GameSceneLockMask>());
        Assert.Empty(Frame.Exceptions);

        // The map's manager is not registered here: the switch is seen asking for it.
        Host.Click(GameObject.Find("Button - Map"));
        // StepUntil returns whether the condition was met within 300 frames. The mask is gone
        // while Park stays locked.
        Assert.True(MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"), 300));
        Assert.Null(Object.FindObjectOfType<GameSceneLockMask>());
        Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Park));
    }
}
