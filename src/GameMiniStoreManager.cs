/*
 * Shows a one-shot mini store popup and reports how it closed through onMiniStoreFinished. Start
 * launches ShowMiniStore. That coroutine builds the UI under the screen root, wires the buttons
 * and fills the product buttons, then plays the appear transition. It then polls each frame until
 * the disappear transition clears mMiniStoreIsProcessing. Input handlers act only while
 * mPlayStatus is StorePlay. They record a FinishedState and call Disappear, or they start a
 * purchase that sets StorePreview until it finishes. SetSingleStoreProductId must run before
 * InitStoreProductItems does for the single product to be chosen. After reporting, the coroutine
 * destroys the UI and this controller's GameObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using RenreRia.GlobalCommon;

public class GameMiniStoreManager : MonoBehaviour 
{
	/// <summary>
	/// Last product button clicked; WatchTVCallBack reads it later, so the choice carries across
	/// the video step.
	/// </summary>
	private GameUIStoreProductSpriteButton		gameUIStoreProductSpriteButton;
	/// <summary>
	/// True only on the Full_Version path once isNextDay allows it; then the purchase starts
	/// without playing a video.
	/// </summary>
	private bool								skipVideo;

	#region Core Data
	/// <summary>
	/// Gate for every input handler: None until the popup has appeared, StorePlay while
	/// interactive, StorePreview during a purchase, reset to None at teardown.
	/// </summary>
	private PlayStatus							mPlayStatus;

	// public members
	public OnMiniStoreFinished					onMiniStoreFinished;

	public string								uiMiniStoreUIAtlasResourceName;

	public GameObject							uiMiniStoreObjectPrefab;
	public GameObject							uiStoreProductBigItemObjectPrefab;
	public GameObject							uiStoreProductSmallItemObjectPrefab;

	/// <summary>
	/// Store product used for the "unlocksingle" button; its bundle id is matched against
	/// GameData's product list.
	/// </summary>
	public GameStoreProductId					singleStoreProductId;

	// protected data
	private UIAtlas								mMiniStoreUIAtlas;

	/// <summary>
	/// True from the start of ShowMiniStore until the disappear event; blocks re-entry, drives the
	/// wait loop and gates ProcessBackEvent.
	/// </summary>
	private bool								mMiniStoreIsProcessing;

	private GameMainController					mMainController;
	private GameObject							mMiniStoreObject;
	private TallenorUITransitionPlayer				mMiniStoreTransition;
	private List<GameUIStoreProductSpriteButton>mProductButtons;

	/// <summary>
	/// Outcome passed to onMiniStoreFinished; each click or purchase result overwrites it, so only
	/// the last one is reported.
	/// </summary>
	private FinishedState						mFinishedState;

	private static string						miniStoreObjectPrefabName = "common_mini_store";
	private static bool							MiniSoreShowProcessing;
	#endregion


	#region Store Product Data
	public GameObject							storeProductPurchaseObjectPrefab;

	/// <summary>
	/// Non-null while a purchase object is running; a second product click returns early while it
	/// is set.
	/// </summary>
	private GameStoreProductPurchase			mGameStoreProductPurchase;

	/// <summary>
	/// Product being purchased; after the purchase its IsContentsObtained decides success or
	/// failure.
	/// </summary>
	private TallenorStoreProductItemData			mCurProductItemData;
	#endregion

	private void Start()
	{
		// Common core data init
		mMainController				= GameMainController.SharedController;
		mMiniStoreIsProcessing		= false;

		mFinishedState				= FinishedState.None;

		StartCoroutine(ShowMiniStore());
	}

	private void Update()
	{
	}

	private IEnumerator ShowMiniStore()
	{
		// Waiting other UI finish.
		yield return new WaitForEndOfFrame();

		// A second run while one is active ends at once rather than building a second popup.
		if (mMiniStoreIsProcessing)
		{
			yield break;
		}

		mMiniStoreIsProcessing = true;

		#region STEP 1 Clean UI and Load Resource
		// Clean origin data.
		if (mMiniStoreObject != null)
		{
			Destroy(mMiniStoreObject);
		}

		// Load Mini Store Resources
		mMiniStoreUIAtlas						= TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(uiMiniStoreUIAtlasResourceName);
		#endregion

		#region STEP 2 Add Mini Store UI Node
		// Add root node
		mMiniStoreObject						= mMainController.ScreenRootTrans.gameObject.AddChild(uiMiniStoreObjectPrefab);
		// Assumes the prefab holds a TallenorUITransitionPlayer; a missing one throws on the next
		// line.
		mMiniStoreTransition					= mMiniStoreObject.GetComponentInChildren<TallenorUITransitionPlayer>();

		// Appeared switches input on (StorePlay); disappeared clears mMiniStoreIsProcessing, which
		// ends the wait loop below.
		mMiniStoreTransition.onUIAppeared		+= OnPreviewPopupAppeared;
		mMiniStoreTransition.onUIDisappeared	+= OnPreviewPopupDisappeared;

		GameUISpriteIDButton[]		buttons = mMiniStoreObject.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton button in buttons)
		{
			// Button event bind.
			button.onWidgetClicked		+= OnPreviewPopupButtonClicked;
			button.onWidgetPressed		+= OnPreviewPopupButtonPressed;

			// Button Click sound init
			UIPlaySound						sound = button.GetComponent<UIPlaySound>();
			if (sound != null)
			{
				// Click sound follows the music setting as it was when the store opened.
				sound.enabled				= mMainController.MusicIsOn;
			}

			// Button state adjust
			if (button.buttonId == GameButtonId.Common_Map && 
				GameMainController.SharedController.CurSceneId == GameSceneId.Map)
			{
				// The map button is hidden when the current scene is already the map.
				button.gameObject.SetActive(false);
			}
			else if (button.buttonId == GameButtonId.Map_Home)
			{
				// The home button is visible only in Bathroom, Feed and Bedroom; every other scene
				// hides it.
				switch (GameMainController.SharedController.CurSceneId)
				{
				case GameSceneId.Bathroom:
				case GameSceneId.Feed:
				case GameSceneId.Bedroom:

					button.gameObject.SetActive(true);
					break;

				default:

					button.gameObject.SetActive(false);
					break;
				}
			}
		}
		#endregion

		#region STEP 3 Add Product Items

		// Add products
		InitStoreProductItems();
		#endregion

		// Show Preview popup
		mMiniStoreTransition.Appear();

		// Every path that calls Disappear ends here once the transition reports it has
		// disappeared.
		while (mMiniStoreIsProcessing)
		{
			yield return new WaitForEndOfFrame();
		}

		// Remove Events
		mMiniStoreTransition.onUIAppeared		-= OnPreviewPopupAppeared;
		// Handlers are removed before the callback and the destroys, so no click reaches this
		// controller while it is torn down.
		mMiniStoreTransition.onUIDisappeared	-= OnPreviewPopupDisappeared;

		foreach (GameUISpriteIDButton button in buttons)
		{
			// Button event remove.
			button.onWidgetClicked	-= OnPreviewPopupButtonClicked;
			button.onWidgetPressed	-= OnPreviewPopupButtonPressed;
		}

		if (onMiniStoreFinished != null)
		{
			// Receives the last recorded state; for example, a Store_Close click gives Closed.
			onMiniStoreFinished(mFinishedState);
		}

		#region Clean Memory
		// Destroying gameObject removes this controller too, so each instance shows the store
		// once.
		mPlayStatus				= PlayStatus.None;

		// Destroy store object.
		Destroy(mMiniStoreObject);

		// Destroy Controller
		Destroy(gameObject);
		#endregion
	}


	#region Product Items
	/// <summary>
	/// Finds the unlock-all and single products in StoreProductDatas by bundle id, then binds each
	/// product button found under the store object.
	/// </summary>
	private void InitStoreProductItems()
	{
		if (mMiniStoreObject == null)
		{
			return;
		}

		#region STEP 1		Load UI Resources
		// Load Store Page Resources
		mMiniStoreUIAtlas				= TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(uiMiniStoreUIAtlasResourceName);
		#endregion

		// Init Store Data
		TallenorStoreProductItemData		unlockAllItem = null;
		TallenorStoreProductItemData		singleItem = null;

		string							unlockAllBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
		string							targetSingleID = GamePluginManager.ShareManager.StoreProductBundleIdentifier(singleStoreProductId);

		List<TallenorStoreProductItemData>	dataList = GameData.SharedData.StoreProductDatas;
		for (int i = 0; i < dataList.Count; i++)
		{
			TallenorStoreProductItemData	tmpData = dataList[i];
			// With else-if, an entry whose id matches both targets fills only unlockAllItem; an id
			// not found leaves its item null for its button.
			if (tmpData.BundleId == unlockAllBundleId)
			{
				unlockAllItem = tmpData;
			}
			else if (tmpData.BundleId == targetSingleID)
			{
				singleItem = tmpData;
			}
			// Stops scanning once both items are found.
			if (unlockAllItem != null && singleItem != null)
			{
				break;
			}
		}

		#region STEP 2		Set UI Resources
		GameUIStoreProductSpriteButton[]		products = mMiniStoreObject.GetComponentsInChildren<GameUIStoreProductSpriteButton>();
		foreach (GameUIStoreProductSpriteButton product in products)
		{
			product.onWidgetClicked	+= OnStoreProductButtonClicked;
			product.onWidgetPressed	+= OnStoreProductButtonPressed;

			#region Button Click sound init
			UIPlaySound						sound = product.GetComponent<UIPlaySound>();
			if (sound != null)
			{
				sound.enabled				= mMainController.MusicIsOn;
			}
			#endregion

			// Set Button Atlas.
			product.UiAtlas				= mMiniStoreUIAtlas;

			UISprite[]						imageSprites = product.GetComponentsInChildren<UISprite>();
			foreach (UISprite sprite in imageSprites)
			{
				// Sprites that already have an atlas keep it.
				if (sprite.atlas == null)
				{
					// Fill atlas if it dosen't have one.
					sprite.atlas			= mMiniStoreUIAtlas;
				}
			}
			#region Set Store Product Data
			// The name is lower-cased, so matching ignores case: "Btn_UnlockFull" becomes
			// "btn_unlockfull" and gets the unlock-all data at 0.95 scale; names matching neither
			// keep their data.
			string							buttonName = product.name.ToLower();
			if (buttonName.Contains("unlockfull"))
			{
				product.StoreProductData	= unlockAllItem;
				product.transform.localScale = Vector3.one * 0.95f;
			}
			else if (buttonName.Contains("unlocksingle"))
			{
				product.StoreProductData	= singleItem;
			}
			#endregion
		}
		#endregion
	}
	#endregion


	#region Preview Popup Event
	private void OnPreviewPopupAppeared(TallenorUITransitionPlayer pPanel)
	{
		mPlayStatus						= PlayStatus.StorePlay;
	}

	private void OnPreviewPopupDisappeared(TallenorUITransitionPlayer pPanel)
	{
		mMiniStoreIsProcessing			= false;
	}

	private void OnPreviewPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		// Clicks before the appear transition finishes, or during a purchase, are ignored.
		if (mPlayStatus != PlayStatus.StorePlay)
		{
			return;
		}

		GameUISpriteIDButton		buttonItem = (GameUISpriteIDButton)pItem;

		switch (buttonItem.buttonId)
		{
		case GameButtonId.Store_Close:

			mFinishedState			= FinishedState.Closed;
			mMiniStoreTransition.Disappear();
			// The activity key is the scene name plus "_Mini_Store"; a scene named Park gives
			// "Park_Mini_Store".
			GameMainController.ActivitiesNumberCount(GameMainController.SharedController.CurSceneName + "_Mini_Store", "Clicks", "Close");
			break;

		case GameButtonId.Store_Shop:

			mFinishedState			= FinishedState.EnterStore;
			mMiniStoreTransition.Disappear();
			GameMainController.ActivitiesNumberCount(GameMainController.SharedController.CurSceneName + "_Mini_Store", "Clicks", "Got_to_Store");
			break;

		case GameButtonId.Common_Map:

			mFinishedState			= FinishedState.EnterMap;
			mMiniStoreTransition.Disappear();
			GameMainController.ActivitiesNumberCount(GameMainController.SharedController.CurSceneName + "_Mini_Store", "Clicks", "Got_to_Map");
			break;

		case GameButtonId.Map_Home:

			mFinishedState			= FinishedState.ShowHomePop;
			mMiniStoreTransition.Disappear();
			GameMainController.ActivitiesNumberCount(GameMainController.SharedController.CurSceneName + "_Mini_Store", "Clicks", "Got_to_Home");
			break;

		default:

			// Unknown ids only reset the state; the popup stays open.
			mFinishedState			= FinishedState.None;
			break;
		}
	}

	private void OnPreviewPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
	{
		if (mPlayStatus != PlayStatus.StorePlay)
		{
			return;
		}

		pItem.Pressed					= pIsDown;
	}
	#endregion


	#region Store Product Panel Event
	/// <summary>
	/// Owned products count as a success and close the store; otherwise a purchase starts, with or
	/// without a video first.
	/// </summary>
	private void OnStoreProductButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if(mPlayStatus != PlayStatus.StorePlay)
		{
			return;
		}

		gameUIStoreProductSpriteButton	= (GameUIStoreProductSpriteButton)pButton;

		if (gameUIStoreProductSpriteButton.StoreProductData.IsContentsObtained)
		{
			// With the prompt on, the success path runs from the alert's result callback rather
			// than right away.
			if (GamePluginManager.ShareManager.StoreKitShouldShowPrompt)
			{
				StartCoroutine(GamePluginManager.ShareManager.AlertViewShow(Localization.Get("txt_prompt_title_info"),
																			Localization.Get("txt_prompt_info_store_unlocked"),
																			Localization.Get("txt_prompt_button_ok"),
																			null,
																			pResult => { OnStoreProductHasUnlocked(); }));
			}
			else
			{
				OnStoreProductHasUnlocked();
			}
		}
		else
		{
			if (gameUIStoreProductSpriteButton.mProductData.Name == "Full_Version")
			{
				
			    ADManager.Instance.clameReward();
			    // When isNextDay is false, the click ends here after the reward claim and no
			    // purchase starts.
			    if (ADManager.Instance.isNextDay == false)
			    {
			        return;
			    }
				skipVideo = true;
			}
			else
			{
				skipVideo = false;
			}
			if (mGameStoreProductPurchase != null)
			{
				return;
			}

			if (mCurProductItemData != null)
			{
				return;	
			}
			// Without the skip, WatchTVCallBack is handed to the video call as its callback.
			if (skipVideo == true)
			{
				WatchTVCallBack();
			}else{
				CytarenSdk.PlayVideo(WatchTVCallBack);
			}
		}
	}

	/// <summary>
	/// Creates the purchase object, listens for its finish, records the product and switches to
	/// StorePreview so store input is ignored, then runs the purchase coroutine on this component.
	/// </summary>
	private void WatchTVCallBack()
	{
		GameObject		purchaseObj	= Instantiate(storeProductPurchaseObjectPrefab);

		if (purchaseObj != null)
		{
			mGameStoreProductPurchase	= purchaseObj.GetComponent<GameStoreProductPurchase>();
			mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;
			mCurProductItemData			= gameUIStoreProductSpriteButton.StoreProductData;
			mPlayStatus					= PlayStatus.StorePreview;

			StartCoroutine(mGameStoreProductPurchase.ProcessPreviewPurchase(gameUIStoreProductSpriteButton.StoreProductData));
		}
	}

	private void OnStoreProductButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		if(mPlayStatus != PlayStatus.StorePlay)
		{
			return;
		}

		// Only the unlock-all product has its scale tween paused while held; releasing it
		// re-enables the tween.
		pButton.Pressed				= pIsDown;

		string							unlockAllBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);

		GameUIStoreProductSpriteButton	tmpButton = (GameUIStoreProductSpriteButton)pButton;

		if (tmpButton.StoreProductData.BundleId == unlockAllBundleId)
		{
			TweenScale					scaleTweener = pButton.gameObject.GetComponent<TweenScale>();
			if (scaleTweener != null)
			{
				scaleTweener.enabled	= !pIsDown;
			}
		}
	}

	/// <summary>
	/// Ends a purchase: the guard is cleared, the controller is asked to clean assets and input is
	/// switched back on. Only a success closes the store. A failure stores BuyFailed and leaves the
	/// store open, and a later close overwrites that state.
	/// </summary>
	private void OnStoreProductProductProcessFinished()
	{
		mGameStoreProductPurchase			= null;
		GameMainController.SharedController.RequestCleanAssets();
		mPlayStatus							= PlayStatus.StorePlay;

		if (mCurProductItemData == null)
		{
			Debug.LogError("ProductItemData is null");
			return;
		}

		mFinishedState						= (mCurProductItemData.IsContentsObtained) ? FinishedState.BuySuccessful : FinishedState.BuyFailed;
		mCurProductItemData					= null;

		if (mFinishedState == FinishedState.BuySuccessful)
		{
			mMiniStoreTransition.Disappear();
		}

	}

	/// <summary>
	/// Handles a product that is already owned as a successful purchase and closes the popup.
	/// </summary>
	private void OnStoreProductHasUnlocked()
	{
		mFinishedState						= FinishedState.BuySuccessful;

		mMiniStoreTransition.Disappear();
	}
	#endregion


	#region Common Methods
	public bool MiniStoreIsProcessing
	{
		get
		{
			return mMiniStoreIsProcessing;
		}
	}

	/// <summary>
	/// Handles a back event as a close, but only while the store is still showing.
	/// </summary>
	public void ProcessBackEvent()
	{
		if (mMiniStoreIsProcessing)
		{
			mFinishedState					= FinishedState.Closed;

			mMiniStoreTransition.Disappear();
		}
	}
	#endregion


	#region Mini Store Methods
	/// <summary>
	/// Maps the owning scene to its single product; Dress uses the food-and-dresses product, and
	/// other scenes log a warning and keep the current value.
	/// </summary>
	public void SetSingleStoreProductId(GameSceneId pOwenerSceneId)
	{
		switch (pOwenerSceneId)
		{
		case GameSceneId.Dress:

			singleStoreProductId		= GameStoreProductId.SceneLimitation_Food_Dresses;
			break;

		case GameSceneId.Photo:

			singleStoreProductId		= GameStoreProductId.SceneLimitation_Photo;
			break;

		case GameSceneId.Bathroom:

			singleStoreProductId		= GameStoreProductId.SceneLimitation_Bath;
			break;

		case GameSceneId.Clinic:

			singleStoreProductId		= GameStoreProductId.SceneLimitation_Clinic;
			break;

		case GameSceneId.Park:

			singleStoreProductId		= GameStoreProductId.SceneLimitation_Park;
			break;

		default:

			Debug.LogWarning("[SceneLock - MiniStore] Invalid Scene Id.");
			break;
		}
	}
	#endregion


	/// <summary>
	/// Outcomes reported to onMiniStoreFinished.
	/// </summary>
	public enum FinishedState
	{
		None,
		Closed,
		EnterStore,
		EnterMap,
		ShowHomePop,
		BuySuccessful,
		BuyFailed
	}

	/// <summary>
	/// Input phase of the popup; see mPlayStatus.
	/// </summary>
	protected enum PlayStatus
	{
		None,
		StorePlay,
		StorePreview
	}

	public delegate			void			OnMiniStoreFinished(FinishedState pState);
}
