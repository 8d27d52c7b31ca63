/*
 * Builds the store popup under the screen root, fills it with product buttons from GameData's
 * store product list, and runs purchase preview and restore flows while the popup is shown. Start
 * calls InitUI, which instances the UI, hooks the transition player, sets up the fixed buttons and
 * lays out the product items; PlayStart then shows the popup. mPlayStatus is the shared gate:
 * touches work only in StorePlay, which OnPopupAppeared sets and the purchase finish handler sets
 * again. Purchases and restores each run as a coroutine on a separately instanced
 * GameStoreProductPurchase, and the click handlers start no new one while a reference is held.
 * Closing runs the disappear transition, after which handlers are removed, the UI root is
 * destroyed and onStoreFinished is raised.
 */
using System;
using System.Collections.Generic;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using UnityEngine;

/// <summary>
/// The owner must set onStoreFinished before the popup closes, because OnPopupDisappeared invokes
/// it without a null check.
/// </summary>
public class GameStoreManager : MonoBehaviour
{
    /// <summary>
    /// Raised once the popup has disappeared and its UI root has been destroyed.
    /// </summary>
    public delegate void OnStoreFinished();

    /// <summary>
    /// Last product button clicked. It is kept in a field because WatchTVCallBack may run later as
    /// the video callback and must know which product to preview.
    /// </summary>
    private GameUIStoreProductSpriteButton gameUIStoreProductSpriteButton;
    /// <summary>
    /// Set on each product click. It is true only for the "Full_Version" product after ADManager
    /// reports isNextDay, and in that case the preview starts without playing a video.
    /// </summary>
    private bool skipVideo = false;

    /// <summary>
    /// Taken from the instanced UI root; its appear and disappear events set mPlayStatus and
    /// trigger teardown.
    /// </summary>
    private TallenorUITransitionPlayer mTransitionPlayer;

    public OnStoreFinished onStoreFinished;

    /// <summary>
    /// StorePlay is the only status that accepts touches. StorePreview and StoreRestore block them
    /// while a purchase object runs, and None is set when closing.
    /// </summary>
    protected enum PlayStatus
    {
        None = 0,
        StorePlay = 1,
        StorePreview = 2,
        StoreRestore = 3
    }

    /// <summary>
    /// Defaults to None, so buttons ignore touches until the appear transition finishes.
    /// </summary>
    private PlayStatus mPlayStatus;

    /// <summary>
    /// Loaded through LoadResourceMatchDevice in InitUI. The loaded atlas is given to every sprite
    /// that has none, both under the root and in each product item.
    /// </summary>
    public string uiDressStoreUIAtlasResourceName;

    private UIAtlas mDressStoreUIAtlas;

    /// <summary>
    /// The big item is added to the middle grid for the full-version product; the small item is
    /// added to the up and down grids for the scene and puppy products.
    /// </summary>
    public GameObject uiDressStoreProductBigItemObjectPrefab;
    public GameObject uiDressStoreProductMediumItemObjectPrefab;
    public GameObject uiDressStoreProductSmallItemObjectPrefab;

    /// <summary>
    /// Filled by InitStoreProductItems and walked by UpdateStoreProductItemPriceLabels; null until
    /// InitUI runs.
    /// </summary>
    private List<GameUIStoreProductSpriteButton> mProductButtons;

    public GameObject storeProductPurchaseObjectPrefab;

    /// <summary>
    /// Non-null while a purchase preview or restore runs. The click handlers treat it as busy and
    /// refuse to start a new one, and OnStoreProductProductProcessFinished clears it.
    /// </summary>
    private GameStoreProductPurchase mGameStoreProductPurchase;

    /// <summary>
    /// When true, the GodMode button is shown and the remove-ads item keeps its prefab position.
    /// GodMode records Unlock_All as purchased without a store transaction.
    /// </summary>
    private bool mStoreDebugMode = false;

    protected Transform mContentRootTrans;

    /// <summary>
    /// Instanced under the screen root in InitUI and destroyed in OnPopupDisappeared.
    /// </summary>
    public GameObject uiRootObjectPrefab;

    private Transform mUiRootTrans;

    private bool mCloseFadeEnable = true;

    /// <summary>
    /// True from the end of the appear transition until Close is clicked or the popup has
    /// disappeared.
    /// </summary>
    public bool StoreIsProcessing
    {
        get
        {
            return this.mStoreIsProcessing;
        }
    }

    /// <summary>
    /// InitUI must run first, since PlayStart uses the transition player that InitUI assigns.
    /// </summary>
    private void Start()
    {
        InitUI();
        PlayStart();
    }

    protected void InitUI()
    {
        // AddChild places the store UI prefab instance under the main controller's screen root.
        GameObject uiRootObj = TallenorGlobalDefs.AddChild(GameMainController.SharedController.ScreenRootTrans.gameObject, this.uiRootObjectPrefab);
        if (uiRootObj != null)
        {
            this.mUiRootTrans = uiRootObj.transform;
        }
        else
        {
            Debug.LogWarning(base.GetType() + "->InitUI: instance ui root failed!");
        }
        // If instancing failed, uiRootObj is null here and this line throws; everything below
        // needs the root.
        this.mTransitionPlayer = uiRootObj.GetComponent<TallenorUITransitionPlayer>();
        // Both handlers are removed again in CleanUI.
        this.mTransitionPlayer.onUIAppeared += OnPopupAppeared;
        this.mTransitionPlayer.onUIDisappeared += OnPopupDisappeared;
        // The scene is read once and then reset to Non, so it affects this opening only unless it
        // is set again before the next one.
        GameSceneId enterStoreFromScene = GameMainController.SharedController.EnterStoreFromScene;
        // When entered from Main, the Map button shows and Back hides; from any other scene it is
        // the reverse.
        bool mainBackIsShowing = enterStoreFromScene == GameSceneId.Main;
        GameMainController.SharedController.EnterStoreFromScene = GameSceneId.Non;
        this.mDressStoreUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(this.uiDressStoreUIAtlasResourceName);
        // Sprites left without an atlas in the prefab are bound to the device-matched store atlas.
        UISprite[] componentsInChildren = this.mUiRootTrans.GetComponentsInChildren<UISprite>();
        foreach (UISprite uISprite in componentsInChildren)
        {
            if (uISprite.atlas == null)
            {
                uISprite.atlas = this.mDressStoreUIAtlas;
            }
        }
        GameUISpriteIDButton[] componentsInChildren2 = this.mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        int num = 0;
        // Each ID button is shown or hidden by its role and then subscribed to the click and press
        // handlers. A Restore button hidden here skips that subscription through the continue.
        while (num < componentsInChildren2.Length)
        {
            GameUISpriteIDButton gameUISpriteIDButton = componentsInChildren2[num];
            if (gameUISpriteIDButton.buttonId == GameButtonId.Store_Restore)
            {
                // Restore stays visible only when the platform store can restore purchases.
                if (!GamePluginManager.ShareManager.StoreKitCanRestore)
                {
                    gameUISpriteIDButton.gameObject.SetActive(false);
                    num++;
                    continue;
                }
            }
            else if (gameUISpriteIDButton.buttonId == GameButtonId.Common_Map)
            {
                gameUISpriteIDButton.gameObject.SetActive(mainBackIsShowing);
            }
            else if (gameUISpriteIDButton.buttonId == GameButtonId.Common_Back)
            {
                gameUISpriteIDButton.gameObject.SetActive(!mainBackIsShowing);
            }
            else if (gameUISpriteIDButton.buttonId == GameButtonId.Store_GodMode)
            {
                gameUISpriteIDButton.gameObject.SetActive(this.mStoreDebugMode);
            }
            // Handlers are added even to buttons just deactivated; they act only while
            // AllowUITouch holds.
            gameUISpriteIDButton.onWidgetClicked += OnSpriteButtonClicked;
            gameUISpriteIDButton.onWidgetPressed += OnSpriteButtonPressed;
            num++;
        }
        // Product items are built last because they need mUiRootTrans and the atlas loaded above.
        InitStoreProductItems();
    }

    /// <summary>
    /// Removes the click and press handlers from the ID buttons found under the root, then the
    /// transition events. mTransitionPlayer must already be set.
    /// </summary>
    protected void CleanUI()
    {
        if (this.mUiRootTrans != null)
        {
            GameUISpriteIDButton[] componentsInChildren = this.mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                GameUISpriteIDButton gameUISpriteIDButton = componentsInChildren[i];
                gameUISpriteIDButton.onWidgetClicked -= OnSpriteButtonClicked;
                gameUISpriteIDButton.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }
        this.mTransitionPlayer.onUIAppeared -= OnPopupAppeared;
        this.mTransitionPlayer.onUIDisappeared -= OnPopupDisappeared;
    }

    // Appear
    protected void PlayStart()
    {
        this.mTransitionPlayer.Appear();
    }

    // Disappear
    protected void PlayEnd()
    {
        // Setting None first blocks every touch during the disappear transition.
        this.mPlayStatus = PlayStatus.None;
        this.mTransitionPlayer.Disappear();
    }

    /// <summary>
    /// In StorePlay the store closes, and in StorePreview the back press goes to the running
    /// purchase object; None and StoreRestore ignore it. Returns true in every case, reporting the
    /// event as handled.
    /// </summary>
    public bool ProcessBackEvent()
    {
        switch (this.mPlayStatus)
        {
            case PlayStatus.StorePlay:
                PlayEnd();
                break;
            case PlayStatus.StorePreview:
                if (this.mGameStoreProductPurchase != null)
                {
                    this.mGameStoreProductPurchase.ProcessBackEvent();
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Shared gate checked by all four button handlers.
    /// </summary>
    protected bool AllowUITouch
    {
        get
        {
            return this.mPlayStatus == PlayStatus.StorePlay;
        }
    }

    protected void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if (!this.AllowUITouch)
        {
            return;
        }
        pButton.Pressed = pIsDown;
    }

    protected void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (!this.AllowUITouch)
        {
            return;
        }
        // The cast throws InvalidCastException if the widget does not implement
        // IGameUIButtonIdentifier.
        IGameUIButtonIdentifier gameUIButtonIdentifier = (IGameUIButtonIdentifier)pButton;
        GameButtonId buttonId = gameUIButtonIdentifier.ButtonId;
        // Close is matched by the outer switch and Restore and GodMode by the inner one; any other
        // ID does nothing.
        switch (buttonId)
        {
            case GameButtonId.Common_Close:
                // Clears StoreIsProcessing at once rather than waiting for the disappear event,
                // then starts closing. The Close click is counted under the current scene name
                // plus "_Main_Store".
                this.mStoreIsProcessing = false;
                this.PlayEnd();
                GameMainController.ActivitiesNumberCount(GameMainController.SharedController.CurSceneName + "_Main_Store", "Clicks", "Close");
                break;
            default:
                switch (buttonId)
                {
                    case GameButtonId.Store_Restore:
                        // A restore starts only when no purchase object is held. Otherwise the
                        // click is ignored, including the analytics count.
                        if (this.mGameStoreProductPurchase == null)
                        {
                            GameObject gameStoreProductPurchase = UnityEngine.Object.Instantiate<GameObject>(this.storeProductPurchaseObjectPrefab);
                            if (gameStoreProductPurchase != null)
                            {
                                this.mGameStoreProductPurchase = gameStoreProductPurchase.GetComponent<GameStoreProductPurchase>();
                                this.mGameStoreProductPurchase.onProcessFinished += this.OnStoreProductProductProcessFinished;
                                // StoreRestore blocks touches and back presses until the finish
                                // handler sets StorePlay again.
                                this.mPlayStatus = PlayStatus.StoreRestore;
                                base.StartCoroutine(this.mGameStoreProductPurchase.ProcessRestore());
                            }
                            GameMainController.ActivitiesNumberCount(GameMainController.SharedController.CurSceneName + "_Main_Store", "Clicks", "Restore");
                        }
                        return;
                    case GameButtonId.Store_GodMode:
                        // Records Unlock_All as purchased directly, then runs the same finish
                        // handler a real purchase triggers. That handler sets StorePlay again
                        // within this call.
                        this.mPlayStatus = PlayStatus.StorePreview;
                        string productId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
                        GameData.SharedData.PurchaseStoreProduct(productId);
                        this.OnStoreProductProductProcessFinished();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Finds the remove-ads button and the three small grids by lowercase name substrings. It then
    /// walks GameData.SharedData.StoreProductDatas and places one button for each recognised bundle
    /// ID.
    /// </summary>
    private void InitStoreProductItems()
    {
        GameObject removeAdsProduct = null;
        GameUIStoreProductSpriteButton[] componentsInChildren = this.mUiRootTrans.GetComponentsInChildren<GameUIStoreProductSpriteButton>();
        // Stops at the first button whose lowercase name contains "removeads". If none matches,
        // the remove-ads product is skipped below.
        foreach (GameUIStoreProductSpriteButton gameUIStoreProductSpriteButton in componentsInChildren)
        {
            string name = gameUIStoreProductSpriteButton.name.ToLower();
            if (name.Contains("removeads"))
            {
                removeAdsProduct = gameUIStoreProductSpriteButton.gameObject;
                break;
            }
        }
        UIGrid middleUIGrid = null;
        UIGrid upUIGrid = null;
        UIGrid downUIGrid = null;
        UIGrid[] componentsInChildren2 = this.mUiRootTrans.GetComponentsInChildren<UIGrid>();
        // Each name is tested against "smallmiddle", "smallup" and "smalldown" in that order. A
        // later grid matching the same pattern replaces an earlier one.
        foreach (UIGrid uIGrid in componentsInChildren2)
        {
            string name = uIGrid.name.ToLower();
            if (name.Contains("smallmiddle"))
            {
                middleUIGrid = uIGrid;
            }
            else if (name.Contains("smallup"))
            {
                upUIGrid = uIGrid;
            }
            else if (name.Contains("smalldown"))
            {
                downUIGrid = uIGrid;
            }
        }
        this.mProductButtons = new List<GameUIStoreProductSpriteButton>();
        List<TallenorStoreProductItemData> storeProductDatas = GameData.SharedData.StoreProductDatas;
        // Placement is decided by comparing each data entry's BundleId with these identifiers from
        // the plugin manager.
        string fullVersionBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
        string removeAdsBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.RemoveAds);
        string clinicRoomBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Clinic);
        string parkBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Park);
        string bathroomBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Bath);
        string photoBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo);
        string foodDressInBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Food_Dresses);
        string dogSayHiBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_Puppies);
        for (int j = 0; j < storeProductDatas.Count; j++)
        {
            GameObject productItemObj = null;
            String productId = storeProductDatas[j].BundleId;
            if (productId == removeAdsBundleId)
            {
                // Remove-ads reuses the button already in the prefab rather than instancing a new
                // item.
                productItemObj = removeAdsProduct;
            }
            else if (productId == fullVersionBundleId)
            {
                if (middleUIGrid != null)
                {
                    productItemObj = TallenorGlobalDefs.AddChild(middleUIGrid.gameObject, this.uiDressStoreProductBigItemObjectPrefab);
                }
            }
            else if (productId == clinicRoomBundleId || productId == parkBundleId || productId == bathroomBundleId)
            {
                if (upUIGrid != null)
                {
                    productItemObj = TallenorGlobalDefs.AddChild(upUIGrid.gameObject, this.uiDressStoreProductSmallItemObjectPrefab);
                }
            }
            else if (productId == photoBundleId || productId == foodDressInBundleId || productId == dogSayHiBundleId)
            {
                if (downUIGrid != null)
                {
                    productItemObj = TallenorGlobalDefs.AddChild(downUIGrid.gameObject, this.uiDressStoreProductSmallItemObjectPrefab);
                }
            }
            // An entry gets no button and is left out of mProductButtons if it matches no known
            // bundle ID or if its grid or the remove-ads button was not found.
            if (!(productItemObj == null))
            {
                // Outside debug mode, and when the restore button is hidden, the remove-ads item's
                // x is set to 8 while y and z are kept.
                if (productId == removeAdsBundleId && !mStoreDebugMode && !GamePluginManager.ShareManager.StoreKitCanRestore)
                {
                    Vector3 localPosition = productItemObj.transform.localPosition;
                    productItemObj.transform.localPosition = new Vector3((float)(8), localPosition.y, localPosition.z);
                }
                GameUIStoreProductSpriteButton component = productItemObj.GetComponent<GameUIStoreProductSpriteButton>();
                component.onWidgetClicked += this.OnStoreProductButtonClicked;
                component.onWidgetPressed += this.OnStoreProductButtonPressed;
                // Each item gets the store atlas, and its own sprites without an atlas are bound
                // to it, as the root sprites are in InitUI.
                component.UiAtlas = this.mDressStoreUIAtlas;
                UISprite[] componentsInChildren3 = component.GetComponentsInChildren<UISprite>();
                foreach (UISprite uISprite in componentsInChildren3)
                {
                    if (uISprite.atlas == null)
                    {
                        uISprite.atlas = this.mDressStoreUIAtlas;
                    }
                }
                component.StoreProductData = storeProductDatas[j];
                // Depth and name both follow data order: for j = 7 the depth is 107 and "{0:D3}"
                // gives the name prefix "007".
                component.Depth = 100 + j;
                component.name = string.Format("{0:D3}", j) + " StoreProduct - " + storeProductDatas[j].BundleId;
                this.mProductButtons.Add(component);
            }
        }
        // Asks each grid to lay out its new children. All three grids must have been found, since
        // they are used here without a null check.
        middleUIGrid.repositionNow = true;
        upUIGrid.repositionNow = true;
        downUIGrid.repositionNow = true;
    }

    /// <summary>
    /// Acts only in StorePlay. It records the clicked button and stops, after an optional prompt,
    /// if the product's contents are already obtained. "Full_Version" must pass ADManager's
    /// isNextDay check and then skips the video; every other product plays a video whose callback
    /// starts the preview. No preview starts while a purchase object is held.
    /// </summary>
    private void OnStoreProductButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (!this.AllowUITouch)
        {
            return;
        }
        gameUIStoreProductSpriteButton = (GameUIStoreProductSpriteButton)pButton;
        if (this.gameUIStoreProductSpriteButton.StoreProductData.IsContentsObtained)
        {
            if (GamePluginManager.ShareManager.StoreKitShouldShowPrompt)
                base.StartCoroutine(GamePluginManager.ShareManager.AlertViewShow(Localization.Get("txt_prompt_title_info"),
                                                                                 Localization.Get("txt_prompt_info_store_unlocked"),
                                                                                 Localization.Get("txt_prompt_button_ok")));
            return;
        }
        // Matched by the product data's Name, not by bundle ID as elsewhere in this class.
        if (gameUIStoreProductSpriteButton.mProductData.Name == "Full_Version")
        {
            // clameReward runs on every full-version click that reaches here, before both the
            // isNextDay check and the busy check below.
            ADManager.Instance.clameReward();
            if (!ADManager.Instance.isNextDay)
            {
                return;
            }
            skipVideo = true;
        }
        else
        {
            skipVideo = false;
        }
        // Busy guard: a running preview or restore blocks a new one. skipVideo has already been
        // updated by this point.
        if (this.mGameStoreProductPurchase != null)
        {
            return;
        }
        if (skipVideo)
        {
            WatchTVCallBack();
        }
        else
        {
            // For other products the preview starts from this callback instead of at once.
            CytarenSdk.PlayVideo(WatchTVCallBack);
        }
    }

    /// <summary>
    /// Instances the purchase object, subscribes the finish handler and sets StorePreview so
    /// touches stop. It then runs the preview coroutine on this component for the product stored in
    /// gameUIStoreProductSpriteButton. It does not check mGameStoreProductPurchase itself; the
    /// click handler does that before calling it.
    /// </summary>
    private void WatchTVCallBack()
    {
        GameObject gameStoreProductPurchase = UnityEngine.Object.Instantiate<GameObject>(this.storeProductPurchaseObjectPrefab);
        if (gameStoreProductPurchase != null)
        {
            this.mGameStoreProductPurchase = gameStoreProductPurchase.GetComponent<GameStoreProductPurchase>();
            this.mGameStoreProductPurchase.onProcessFinished += this.OnStoreProductProductProcessFinished;
            this.mPlayStatus = PlayStatus.StorePreview;
            base.StartCoroutine(this.mGameStoreProductPurchase.ProcessPreviewPurchase(this.gameUIStoreProductSpriteButton.StoreProductData));
        }
    }

    /// <summary>
    /// Besides setting the pressed state, this disables the full-version item's TweenScale while it
    /// is held and enables it again on release.
    /// </summary>
    private void OnStoreProductButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if (!this.AllowUITouch)
        {
            return;
        }
        pButton.Pressed = pIsDown;
        string fullVersionBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
        GameUIStoreProductSpriteButton gameUIStoreProductSpriteButton = (GameUIStoreProductSpriteButton)pButton;
        if (gameUIStoreProductSpriteButton.StoreProductData.BundleId == fullVersionBundleId)
        {
            TweenScale component = pButton.GetComponent<TweenScale>();
            if (component != null)
            {
                component.enabled = !pIsDown;
            }
        }
    }

    /// <summary>
    /// Shared finish path for preview, restore and GodMode. It clears the busy reference, asks for
    /// asset cleanup, refreshes every price label and tells the current scene manager a store
    /// action succeeded, then allows touches again.
    /// </summary>
    private void OnStoreProductProductProcessFinished()
    {
        this.mGameStoreProductPurchase = null;
        GameMainController.SharedController.RequestCleanAssets();
        this.UpdateStoreProductItemPriceLabels();
        GameMainController.SharedController.mCurrSceneManager.OnStoreSuccessful();
        this.mPlayStatus = PlayStatus.StorePlay;
    }

    /// <summary>
    /// Returns without work when called before InitStoreProductItems has built the list.
    /// </summary>
    public void UpdateStoreProductItemPriceLabels()
    {
        if (this.mProductButtons == null)
        {
            return;
        }
        foreach (GameUIStoreProductSpriteButton current in this.mProductButtons)
        {
            current.UpdatePriceLabel();
        }
    }

    /// <summary>
    /// Backing field for StoreIsProcessing.
    /// </summary>
    private bool mStoreIsProcessing;

    public bool CloseFadeEnable
    {
        get
        {
            return this.mCloseFadeEnable;
        }
        set
        {
            this.mCloseFadeEnable = value;
        }
    }

    /// <summary>
    /// Touches become allowed only once the appear transition has finished.
    /// </summary>
    private void OnPopupAppeared(TallenorUITransitionPlayer pPanel)
    {
        this.mPlayStatus = PlayStatus.StorePlay;
        this.mStoreIsProcessing = true;

    }

    /// <summary>
    /// Handlers are removed before the root is destroyed, and onStoreFinished runs last, after the
    /// store UI is gone.
    /// </summary>
    private void OnPopupDisappeared(TallenorUITransitionPlayer pPanel)
    {
        this.mStoreIsProcessing = false;
        this.CleanUI();
        GameObject.Destroy(this.mUiRootTrans.gameObject);
        this.onStoreFinished();
    }
}
