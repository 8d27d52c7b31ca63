/*
 * Runs the dress-up scene. It builds the background, character and two NGUI panels, then drives a
 * small state machine in PlayUpdate. That state machine waits for the shared dress controller and
 * asset manager to finish loading before it applies outfit or skin changes. The user moves through
 * the ordered DressCategoryStepOrders; InitUICategoryStepData builds each step's categories and
 * icons on first visit and caches them in mDressUICategoryStepDatas, skipping steps with no icons.
 * The icon and category panels are rebuilt only once their transitions report hidden, which the
 * reload and refresh flags and the transition callbacks coordinate. Tap, drag and pinch gestures
 * poke, rotate, pan or zoom the character, and FitToBackgroundEdges pulls the content back
 * whenever the background edges cross the screen rows recorded at init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;
using RenreRia.SceneManagement;

public class GameDressSceneManager : GameSceneManagerBase
{
	
	/// <summary>
	/// States read by PlayUpdate. DressPrepare, DressIconPrepare and DressSkinSwitch each wait on
	/// loading and then return to DressPlay, the only state in which AllowSceneTouch and
	/// AllowUITouch can be true.
	/// </summary>
	private enum PlayStatus
	{
		None = 0,
		
		DressPrepare = 1,
		DressIconPrepare = 2,
		DressPlay = 3,
		DressSkinSwitch = 4,
	}
	/// <summary>
	/// Reset to None in InitContent and PlayEnd. Handlers set it to a prepare state; PlayUpdate
	/// moves it back to DressPlay through ResumeDressPlayStatus.
	/// </summary>
	private PlayStatus mPlayStatus;
	
	private GameData mData;
	
	private TallenorDressController mDressController;
	private TallenorDressAssetManager mDressAssetManager;
	private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
	private GameDressColorButton mDressColorButtonController;
	
	/// <summary>
	/// Loaded per device in InitUI. The result goes to every UI sprite that has no atlas yet and to
	/// each category button created later.
	/// </summary>
	public string needMatchedUIAtlasResourceName = "uiatlas_puppy_dressup";
	
	
	// Background
	public string backgroundResourceName;
	/// <summary>
	/// Destroyed in CleanBackground. FitToBackgroundEdges reads its height together with
	/// mBackgroundTrans.
	/// </summary>
	private UITexture mBackground;
	private Transform mBackgroundTrans;
	
	
	// UI
	private UIAtlas mNeedMatchedUIAtlas;
	
	public GameObject uiCategoryButtonObjectPrefab;
	private TallenorUITransitionPlayer mUiDressCategoryTransition;
	private UIPanel mUiDressCategoryPanel;
	private GameUIDressCategoryFrameSpriteButton mCurrSelectedCategoryButton;
	/// <summary>
	/// Set by UpdateDressPanel. When true, the category panel is hidden and rebuilt as well as the
	/// icon panel, and PlayUpdate waits for both to hide.
	/// </summary>
	private bool mUICategoryPanelShouldReload;
	/// <summary>
	/// A lighter request than a reload: it only reselects the current category's button through
	/// RefreshCategoryItems. It is cleared once consumed, and also cleared whenever a reload runs.
	/// </summary>
	private bool mUICategoryPanelShouldRefresh;
	/// <summary>
	/// Original panel Y. It is restored each time the category buttons are rebuilt, because
	/// scrolling moves the panel.
	/// </summary>
	private float mUiDressCategoryPanelOriginPosY;
	
	public GameObject uiIconItemObjectPrefab;
	public GameObject uiIconClearItemObjectPrefab;
	private TallenorUITransitionPlayer mUiDressIconTransition;
	private UIPanel mUiDressIconPanel;
	/// <summary>
	/// Original icon panel Y. It is restored on each rebuild before the optional IsNew offset is
	/// added.
	/// </summary>
	private float mUiDressIconPanelOriginPosY;
	
	private Animator mUiDressColorBarAnimator;
	
	
	// Content
	private bool mIsDragRotating;
	/// <summary>
	/// World point under the finger when a drag or pinch starts, with its x pinned to a root's x.
	/// The content root is later placed at this point minus mHitPointOffset, so the grabbed spot
	/// stays under the finger.
	/// </summary>
	private Vector3 mHitPointPos;
	private Vector3 mHitPointOffset;
	
	/// <summary>
	/// Fraction of the background height treated as its usable edge. With 0.9, each edge sits 5%
	/// inside the real border.
	/// </summary>
	private float mBackgroundEdgeRatio;
	/// <summary>
	/// Screen Y of the background's edges at the initial layout. FitToBackgroundEdges treats these
	/// rows as limits the edges must not move inside.
	/// </summary>
	private float mBackgroundUpperEdgeScreenPosY;
	private float mBackgroundLowerEdgeScreenPosY;
	
	/// <summary>
	/// True while FocusSceneContent runs. Gestures and a newer focus set mContentFocusForceStop,
	/// and the running coroutine clears both flags when it sees that request.
	/// </summary>
	private bool mContentIsFocusing;
	private bool mContentFocusForceStop;
	
	/// <summary>
	/// Index into mData.DressCategoryStepOrders, or -1 before the first step and after PlayEnd.
	/// Moving past the last entry or below 0 leaves the scene for the map.
	/// </summary>
	private int mCurrDressUICategoryStepIndex;
	/// <summary>
	/// One entry per step order, filled as steps are first visited. Each step copies the dressed
	/// slot info of the previous step, so back navigation reuses these entries unchanged.
	/// </summary>
	private GameDressUICategoryStepData[] mDressUICategoryStepDatas;
	private TallenorUIDressCategoryData mCurrUICategoryData;
	
	public GameObject UnlockEffectObjectPrefab;
	
	private WindowAutoYaw mCharacterAutoYaw;
	
	private Transform mCharacterTrans;
	private Transform mCharacterRootTrans;
	
	/// <summary>
	/// When true, AllowSceneTouch returns false and scene gestures are blocked.
	/// </summary>
	private bool mStoreProductInfoIsProcessing;
	
	private GameObject mShadowObj;
	
	private GameUISelectFaceButton mSelectFaceButton;
	
	/// <summary>
	/// PlayerPrefs key. Once it exists, any category whose categories include "outfits" no longer
	/// shows its new flag.
	/// </summary>
	private const string newFlagCategory = "NewFlag_Outfits";

	
	//--------------------场景通用方法--------------------
	
	public GameDressSceneManager()
		:base()
	{
		
	}
	
	
	/// <summary>
	/// The base setter runs first so that mGameMainController is available. The character
	/// transforms and the idle animation player are then cached for use by the content and gesture
	/// code.
	/// </summary>
	public override ITallenorSceneManagerController MainController
	{
		set
		{
			base.MainController = value;
			
			if(mGameMainController != null)
			{
				mCharacterTrans = mGameMainController.SceneCharacterTrans;
				mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
				mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
			}
		}
	}
	
	
	/// <summary>
	/// Gets the shared dress controller, asset manager, game data and color button controller used
	/// throughout. CopyDressStartPrepared stays false until PlayStart sets it.
	/// </summary>
	protected override void Init()
	{
		Debug.Log("进入换衣场景");
		SdkManager.Instance.ShowBanner(SmallBannerType.Top);
		
		base.Init();
		
		mDressController = TallenorDressController.SharedController;
		mDressAssetManager = TallenorDressAssetManager.SharedManager;
		
		mGameMainController.CopyDressStartPrepared = false;
		
		mData = GameData.SharedData;
		
		mDressColorButtonController = GameDressColorButton.SharedController;
	}
	
	
	protected override bool IsSceneReadyForInitialization
	{
		get
		{
			// Initialization also waits for the dress controller to report that the basic dress
			// assets are prepared.
			return mDressController.AllBasicDressPrepareIsReady && base.IsSceneReadyForInitialization;
		}
	}

	
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		
		// Declaring UI, content and background as owned makes the base class call the matching
		// Init and Clean overrides below.
		mOwnedSceneElementTypes |= (SceneElementType.UI|SceneElementType.Content|SceneElementType.Background);
	}
	
	
	protected override void InitBackgroundDistance()
	{
		base.InitBackgroundDistance();
		
		// Pulls the background closer than the base distance; for example, a base distance of 30
		// becomes 20.
		mBackgroundDistance /= 1.5f;
	}
	
	
	protected override void InitBackground()
	{
		base.InitBackground();
			
		// The texture is generated at unit scale from backgroundResourceName, and its UV rect is
		// then normalized.
		mBackground = GenerateBackgroundUiTexture(new Vector3(1.0f, 1.0f, 1.0f), 0, null, backgroundResourceName);
		TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground, false);
		mBackgroundTrans = mBackground.transform;
		
		mBackgroundEdgeRatio = 0.9f;
		// Half of the usable height in local units. For example, scale 1, height 1536 and ratio
		// 0.9 give 1536 × 0.9 / 2 = 691.2.
		float backgroundHalfHeight = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2.0f;
		
        // Each edge point is offset from the background centre, transformed to world space through
        // the background root, and projected to a screen row. These rows are what
        // FitToBackgroundEdges compares against later.
        Vector3 edgePoint = mBackgroundTrans.localPosition;
        edgePoint.y += backgroundHalfHeight;
        edgePoint = mBackgroundRootTrans.TransformPoint(edgePoint);
        mBackgroundUpperEdgeScreenPosY = mMainCamera.WorldToScreenPoint(edgePoint).y;
        edgePoint = mBackgroundTrans.localPosition;
        edgePoint.y -= backgroundHalfHeight;
        edgePoint = mBackgroundRootTrans.TransformPoint(edgePoint);
        mBackgroundLowerEdgeScreenPosY = mMainCamera.WorldToScreenPoint(edgePoint).y;
	}
	
	
	protected override void CleanBackground()
	{
		// The object is destroyed before the base clean-up runs, and the reference is cleared.
		if(mBackground != null)
		{
			UnityEngine.Object.Destroy(mBackground.gameObject);
			mBackground = null;
		}
		
		base.CleanBackground();
	}
	
	
	protected override void InitContent()
	{
		base.InitContent();
		
		// Play starts idle. PlayStart sets the first category step, which moves the state to
		// DressIconPrepare.
		mPlayStatus = PlayStatus.None;
		
		mCharacterRootTrans.gameObject.SetActive(true);
		mCharacterTrans.gameObject.SetActive(true);
		
		mDressController.UpdateStyleItems(true, true, true);
		
		mDressController.StopCharacterIdleAnimation(false);
		
		// The auto-yaw component is disabled so that only drags and FocusSceneContent rotate the
		// character. CleanContent turns it back on.
		if(mCharacterRootTrans != null)
		{
			mCharacterAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
			if(mCharacterAutoYaw != null)
			{
				mCharacterAutoYaw.enabled = false;
			}
			
			// Fixed dress-scene pose for the root: slightly offset, turned -5 degrees and shrunk
			// to 80%. CleanContent resets all three values.
			mCharacterRootTrans.transform.localPosition = new Vector3(0.1f, 0.05f, 0.0f);
			mCharacterRootTrans.transform.localEulerAngles = new Vector3(0.0f, -5.0f, 0.0f);
			mCharacterRootTrans.transform.localScale = Vector3.one * 0.8f;
		}
		
		if(mCharacterTrans != null)
		{
			mCharacterTrans.transform.localEulerAngles = Vector3.zero;
			
			// The character's own shadow is hidden for this scene and kept so that CleanContent
			// can show it again. The root's shadow is enlarged to 2× instead.
			mShadowObj = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>().gameObject;
			mShadowObj.SetActive(false);
		}
		TallenorSceneObjectShadow characterRootShadow = mCharacterRootTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
		if(characterRootShadow != null)
		{
			characterRootShadow.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		}
	}
	
	
	/// <summary>
	/// Reverses InitContent. It removes any AudioSource on the character, calls
	/// StopCharacterIdleAnimation(true), hides the character and root with identity transforms, and
	/// re-enables auto-yaw.
	/// </summary>
	protected override void CleanContent()
	{
		if(mCharacterTrans != null && mCharacterTrans.GetComponent<AudioSource>() != null)
		{
			Destroy(mCharacterTrans.GetComponent<AudioSource>());
		}
		
		if(mDressController != null)
		{
			mDressController.StopCharacterIdleAnimation(true);
		}
		if(mCharacterTrans != null)
		{
			mCharacterTrans.transform.localEulerAngles = Vector3.zero;
			
			mCharacterTrans.gameObject.SetActive(false);
			mShadowObj.SetActive(true);
		}
		if(mCharacterRootTrans != null)
		{
			mCharacterRootTrans.gameObject.SetActive(false);
			mCharacterRootTrans.transform.localPosition = Vector3.zero;
			mCharacterRootTrans.transform.localEulerAngles = Vector3.zero;
			mCharacterRootTrans.transform.localScale = Vector3.one;
		}
		
		if(mCharacterAutoYaw != null)
		{
			mCharacterAutoYaw.enabled = true;
		}
		
		base.CleanContent();
	}
	
	
	protected override void InitUI()
	{
		base.InitUI();
		
		mUiRootTrans.gameObject.name = "UI Root (2D) - Dress";
		
		// Sprites placed without an atlas receive the device-matched atlas. The true argument also
		// includes inactive sprites.
		mNeedMatchedUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(needMatchedUIAtlasResourceName);
		UISprite[] uiSprites = mUiRootTrans.GetComponentsInChildren<UISprite>(true);
		if(uiSprites != null && uiSprites.Length > 0)
		{
			foreach(UISprite uiSprite in uiSprites)
			{
				if(uiSprite.atlas == null)
				{
					uiSprite.atlas = mNeedMatchedUIAtlas;
				}
			}
		}
		
		// Both panels are found by tag. Their transition players report appear and disappear
		// through the callbacks below; those callbacks chain the category and icon panels so that
		// one waits for the other.
		GameObject dressCategoryPanelObj = GameObject.FindWithTag("UIPanel_DressCategory");
		mUiDressCategoryPanel = dressCategoryPanelObj.GetComponent<UIPanel>();
		mUiDressCategoryPanelOriginPosY = mUiDressCategoryPanel.transform.localPosition.y;
		mUiDressCategoryTransition = TallenorGlobalDefs.FindInParents<TallenorUITransitionPlayer>(dressCategoryPanelObj);
		mUiDressCategoryTransition.onUIAppeared += OnDressCategoryPanelAppeared;
		mUiDressCategoryTransition.onUIDisappeared += OnDressCategoryPanelDisappeared;
		
		// The content is made to evade the category panel horizontally only, with
		// mContentRootTrans as the root it moves.
		GameSceneContentAutoEvade contentAutoEvade = mUiDressCategoryTransition.GetComponent<GameSceneContentAutoEvade>();
		if(contentAutoEvade != null)
		{
			contentAutoEvade.evadedHorizontally = true;
			contentAutoEvade.evadedVertically = false;
			contentAutoEvade.EvadedRootTrans = mContentRootTrans;
		}
		
		GameObject dressIconPanelObj = GameObject.FindWithTag("UIPanel_DressIcon");
		mUiDressIconPanel = dressIconPanelObj.GetComponentInChildren<UIPanel>();
		mUiDressIconPanelOriginPosY = mUiDressIconPanel.transform.localPosition.y;
		mUiDressIconTransition = dressIconPanelObj.GetComponent<TallenorUITransitionPlayer>();
		mUiDressIconTransition.onUIAppeared += OnDressIconPanelAppeared;
		mUiDressIconTransition.onUIDisappeared += OnDressIconPanelDisappeared;
		
		// The icon panel replaces the default transition with the spring-based slide coroutines
		// defined further down.
		mUiDressIconTransition.appearCoroutneFunc = DressIconPanelAppear;
		mUiDressIconTransition.disappearCoroutneFunc = DressIconPanelDisappear;
		
		GameObject dressColorBarObj = GameObject.FindWithTag("UIPanel_Color");
		mUiDressColorBarAnimator = dressColorBarObj.GetComponentInChildren<Animator>();
		
		bool musicIsOn = mMainController.MusicIsOn;
		// Every ID button and switch button routes clicks to the base handlers, which end in
		// ProcessButtonClick. Their click sounds follow the music setting.
		GameUISpriteIDButton[] uisprites = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach(GameUISpriteIDButton uisprite in uisprites)
		{
			uisprite.onWidgetClicked += OnSpriteButtonClicked;
			uisprite.onWidgetPressed += OnSpriteButtonPressed;
			
			UIPlaySound uiPlaySound = uisprite.GetComponent<UIPlaySound>();
			if(uiPlaySound != null)
			{
				uiPlaySound.enabled = musicIsOn;
			}
			if(uisprite.buttonId == GameButtonId.Common_SelectPuppy)
			{
				mSelectFaceButton = uisprite.GetComponent<GameUISelectFaceButton>();
			}
		}
		GameUISwitchSpriteIDButton[] switchSprites = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
		foreach(GameUISwitchSpriteIDButton switchSprite in switchSprites)
		{
			switchSprite.onWidgetClicked += OnSwitchSpriteButtonClicked;
			switchSprite.onWidgetPressed += OnSwitchSpriteButtonPressed;
			
			UIPlaySound uiPlaySound = switchSprite.GetComponent<UIPlaySound>();
			if(uiPlaySound != null)
			{
				uiPlaySound.enabled = musicIsOn;
			}
		}
		
		// Resets the gesture hints for drag and pinch. Each hint is marked used when its gesture
		// ends.
		mGameMainController.GesturePromptResetIcons(SceneId, new TallenorGestureType[]{ TallenorGestureType.Drag, TallenorGestureType.Pinch });
		
		// Color button controller set-up runs last, after the panels and buttons are wired.
		mDressColorButtonController.Init();
	}
	
	
	protected override void CleanUI()
	{
		if(mUiDressIconPanel != null)
		{
			// Passing a null category destroys the icon buttons and releases their bundles without
			// creating new ones.
			SwitchUiDressIconButtons(mUiDressIconPanel, null);
			mUiDressIconPanel = null;
		}

		if(mUiDressCategoryPanel != null)
		{
			// With the step index at -1, as PlayEnd leaves it, this only destroys the category
			// buttons.
			SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
			mUiDressCategoryPanel = null;
		}
		
		base.CleanUI();
	}
	
	
	protected override bool IsSceneReadyForExit
	{
		get
		{
			// Exit waits until both panels have finished hiding; PlayEnd starts that by calling
			// UpdateDressPanel(true).
			return base.IsSceneReadyForExit && mUiDressIconTransition.IsHided && mUiDressCategoryTransition.IsHided;
		}
	}
	
	
	protected override void ProcessWhenSceneInited()
	{
		base.ProcessWhenSceneInited();
	}
	
	
	public override void SwitchSceneSound(bool pEnabled)
	{
		base.SwitchSceneSound(pEnabled);
	}
	
	
	protected override void PlayStart()
	{
		base.PlayStart();
		
		// The reward-refresh event recomputes icon locks through OnStoreSuccessful. PlayEnd
		// unsubscribes it.
		TallenorAdRewardController.SharedController.RefreshRvEvent += OnStoreSuccessful;
		
		mGameMainController.CopyDressStartPrepared = true;
		
		// Starting at -1 means the forward step moves to step 0 and builds its data.
		mCurrDressUICategoryStepIndex = -1;
		SwitchDressUICategoryStep(true);
		
		UpdateIdleAnimation();
	}
	
	
	protected override void PlayUpdate()
	{
		base.PlayUpdate();
		
		switch(mPlayStatus)
		{
		// Waits until every item queued by the click handlers has loaded. It then applies them,
		// requests asset clean-up, starts the camera focus, returns to DressPlay and shows the
		// color bar.
		case PlayStatus.DressPrepare:
			if(mDressController.AllWillAddedStyleItemsIsReady)
			{
				mDressController.UpdateStyleItems(true, false, true);
				
				mGameMainController.RequestCleanAssets();
				
				AutoFocusSceneContent();
				ResumeDressPlayStatus();
				
				EnableDressColorBar();
			}
			break;
		case PlayStatus.DressIconPrepare:
			// Called every frame while waiting, so the color bar stays hidden if the current
			// category has no color support or nothing dressed.
			DisableDressColorSlider();
			if(mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData))
			{
				// A reload also needs the category panel hidden. The icon panel must be hidden in
				// every case before any rebuild.
				if(!mUICategoryPanelShouldReload || mUiDressCategoryTransition.IsHided)
				{
					if(mUiDressIconTransition.IsHided)
					{
						SwitchUiDressIconButtons(mUiDressIconPanel, mCurrUICategoryData);
						
						// Rebuilding categories then calling Appear makes
						// OnDressCategoryPanelAppeared show the icon panel. Without a reload, the
						// icon panel is shown directly.
						if(mUICategoryPanelShouldReload)
						{
							SwitchDressUiCategoryButtons(mUiDressCategoryPanel);

							mUiDressCategoryTransition.Appear();
							
							mUICategoryPanelShouldReload = false;
							mUICategoryPanelShouldRefresh = false;
						}
						else
						{
							if(mUICategoryPanelShouldRefresh)
							{
								RefreshCategoryItems();
								mUICategoryPanelShouldRefresh = false;
							}
							
							mUiDressIconTransition.Appear();
						}
						
						EnableDressColorBar();
						
						AutoFocusSceneContent();
						ResumeDressPlayStatus();
					}
				}
			}
			break;
		case PlayStatus.DressPlay:
			// Editor-only keys on macOS for testing: B hides the color bar animation and V shows
			// it.
			if(Application.platform == RuntimePlatform.OSXEditor) 
			{
				if(Input.GetKeyDown(KeyCode.B)) 
					mUiDressColorBarAnimator.SetBool("isAppear", false);
				if(Input.GetKeyDown(KeyCode.V)) 
					mUiDressColorBarAnimator.SetBool("isAppear", true);
			}
			break;
		case PlayStatus.DressSkinSwitch:
			// Applies the new skin only once every skin asset is loaded; the camera focus is not
			// changed.
			if(mDressController.AllWillSwitchSkinItemsIsReady)
			{
				mDressController.UpdateDressSkin();
				
				mGameMainController.RequestCleanAssets();
				
				EnableDressColorBar();
				
				ResumeDressPlayStatus();
			}
			break;
		}
	}
	
	
	protected override void PlayEnd()
	{

		// Removing the handler stops store or reward refreshes from touching icons after play
		// ends.
		TallenorAdRewardController.SharedController.RefreshRvEvent -= OnStoreSuccessful;

		
		mCurrDressUICategoryStepIndex = -1;
		mCurrUICategoryData = null;
		mPlayStatus = PlayStatus.None;
		
		// Hides both panels, which IsSceneReadyForExit waits for. Because the index is -1, the
		// later CleanUI rebuild produces no category buttons.
		UpdateDressPanel(true);
		
		base.PlayEnd();
	}
	
	
	protected override void InitSceneGestureTypes()
	{
		base.InitSceneGestureTypes();
		
        mValidGestureTypes |= (TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch);
    }
	
	
	protected override bool AllowSceneTouch
	{
		get
		{
			// Scene gestures are blocked outside DressPlay and while store product info is being
			// processed.
			return mPlayStatus == PlayStatus.DressPlay && !mStoreProductInfoIsProcessing && base.AllowSceneTouch;
		}
	}



	private void TapPuppyProgress()
	{
		// Plays the stand or the seat touch animations, depending on the character's current pose.
		if (mCharacterAnimationPlayer.IsStand)
		{
			StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharaterTouchStand));
		}
		else
		{
			StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharaterTouchSeat));
		}
	}

	
	protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
	{
		if(base.ProcessSceneTapAfterBase(pTapGesture))
		{
			return true;
		}
		
		// The ray uses Input.mousePosition instead of the gesture position. Only a hit tagged
		// Scene_Character_Root counts.
		Ray ray = mMainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;	
		if(Physics.Raycast(ray,out hitInfo))
		{
			if(hitInfo.transform.tag == "Scene_Character_Root")
			{
				TapPuppyProgress();
			}
		}

		// Returns true even on a miss, so every tap is consumed here.
		return true;
	}
	
	
	protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		if(base.ProcessSceneDragAfterBase(pDragGesture))
		{
			return true;
		}
		
		ContinuousGesturePhase touchPhase = pDragGesture.Phase;
		switch(touchPhase)
		{
		case ContinuousGesturePhase.Started:
			// Any new drag cancels a running auto focus, so the user's gesture is not overwritten.
			if(mContentIsFocusing)
			{
				mContentFocusForceStop = true;
			}
			
			// The mode is fixed by the first movement. For example, a delta of (5, 2) rotates and
			// (1, 4) pans, and that choice lasts for the whole drag.
			mIsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
			if(!mIsDragRotating)
			{
				mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mContentRootTrans.position.z);
				mHitPointPos.x = mContentRootTrans.position.x;
				mHitPointOffset = mHitPointPos - mContentRootTrans.position;
			}
			break;
		case ContinuousGesturePhase.Updated:
			if(mIsDragRotating)
			{
				// Turns the character about the world Y axis by half the horizontal movement. For
				// example, 20 pixels right gives -10 degrees.
				mCharacterTrans.Rotate(0, -pDragGesture.DeltaMove.x / 2.0f, 0, Space.World);
			}
			else
			{
				// Panning keeps x fixed, so the content moves only vertically and is then clamped
				// to the background edges.
				Vector3 targetPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mHitPointPos.z) - mHitPointOffset;
				targetPos.x = mContentRootTrans.position.x;
			
				mContentRootTrans.position = targetPos;
				FitToBackgroundEdges();
			}
			break;
		case ContinuousGesturePhase.Ended:
			mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
			break;
		}
		
		return true;
	}
	
	
	protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
	{
		if(base.ProcessScenePinchAfterBase(pPinchGesture))
		{
			return true;
		}
		
		ContinuousGesturePhase touchPhase = pPinchGesture.Phase;
		switch(touchPhase)
		{
		case ContinuousGesturePhase.Started:
			if(mContentIsFocusing)
			{
				mContentFocusForceStop = true;
			}
			
			// Unlike drag, the pinch anchor takes its x from the character root. The offset is
			// still measured from the content root.
			mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pPinchGesture.Position, mContentRootTrans.position.z);
			mHitPointPos.x = mCharacterRootTrans.position.x;
			mHitPointOffset = mHitPointPos - mContentRootTrans.position;
			break;
		case ContinuousGesturePhase.Updated:
			{
				// Scales by 1 + Delta × 0.008, clamped between 1 and SceneContentScaleMaxRatio.
				// For example, at scale 1.5 a Delta of 25 gives 1.5 × 1.2 = 1.8.
				float targetScale = Mathf.Clamp(
					mContentRootTrans.localScale.x * (1.0f + pPinchGesture.Delta * 0.008f),
					1.0f,
					mGameMainController.SceneContentScaleMaxRatio
				);
				// Scaling the offset by the same ratio keeps the anchor point fixed on screen
				// while zooming.
				mHitPointOffset *= targetScale / mContentRootTrans.localScale.x;
				
				mContentRootTrans.localScale = Vector3.one * targetScale;
				
				// At full zoom-out the content snaps back to its original position instead of
				// following the anchor.
				if(mContentRootTrans.localScale == Vector3.one)
				{
					mContentRootTrans.position = mContentRootOriginPos;
				}
				else
				{
					mContentRootTrans.position = mHitPointPos - mHitPointOffset;
					FitToBackgroundEdges();
				}
			}
			break;
		case ContinuousGesturePhase.Ended:
			mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);
			break;
		}
		
		return true;
	}



	protected override bool AllowUITouch
	{
		get
		{
			// UI buttons respond only in DressPlay, so clicks are ignored while panels rebuild or
			// items load.
			return mPlayStatus == PlayStatus.DressPlay && base.AllowUITouch;
		}
	}
	
	
	private void OnDressCategoryPanelAppeared(TallenorUITransitionPlayer pPanel)
	{
		// Second half of the reload chain: once the category panel is shown, the icon panel
		// appears too.
		if(mUiDressIconTransition.IsHided)
		{
			mUiDressIconTransition.Appear();
		}
	}
	
	
	private void OnDressCategoryPanelDisappeared(TallenorUITransitionPlayer pPanel)
	{
	}


	private void OnDressCategoryButtonClicked(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem)
	{
		if(!AllowUITouch)
		{
			return;
		}
		
		// Clicks are ignored until the panel is fully shown and when the already-selected button
		// is clicked again.
		if(!mUiDressCategoryTransition.IsShowed)
		{
			return;
		}
		
		if(pItem == mCurrSelectedCategoryButton)
		{
			return;
		}

		GameUIDressCategoryFrameSpriteButton spriteButton = pItem as GameUIDressCategoryFrameSpriteButton;

		// Opening an outfits category for the first time writes the key and hides that button's
		// new flag. Rebuilt buttons then read the key and keep the flag hidden.
		if(spriteButton.ItemData.Categories.ToList().Contains("outfits") && !PlayerPrefs.HasKey(newFlagCategory))
		{
			PlayerPrefs.SetInt(newFlagCategory, 0);
			
			if(spriteButton.newFlag != null)
				spriteButton.newFlag.transform.localScale = Vector3.zero;
		}

		SwitchUICategoryButton(spriteButton);
		// Hides only the icon panel; PlayUpdate rebuilds the icons for the newly selected
		// category.
		UpdateDressPanel(false);
		mPlayStatus = PlayStatus.DressIconPrepare;
	}
	
	
	private void OnDressCategoryButtonPressed(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem, bool pIsDown)
	{
	}
	
	
	private void OnDressIconPanelAppeared(TallenorUITransitionPlayer pPanel)
	{
	}
	
	
	private void OnDressIconPanelDisappeared(TallenorUITransitionPlayer pPanel)
	{
		// First half of the reload chain: the category panel starts hiding only after the icon
		// panel has hidden.
		if(mUICategoryPanelShouldReload)
		{
			mUiDressCategoryTransition.Disappear();
		}
	}
	
	
	private void OnDressIconItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		if(!AllowUITouch)
		{
			return;
		}
		
		if(!mUiDressIconTransition.IsShowed)
		{
			return;
		}
		
		GameUIDressIconSpriteButton iconItem = pItem as GameUIDressIconSpriteButton;
		
		// Locked items never toggle. A locked item either offers a rewarded ad or opens the mini
		// store, and analytics are logged in both cases.
		if(iconItem.Locked)
		{
			if(iconItem.IsGetFreeShowed)
			{
				Dictionary<string, object> rvRewardItemTHeme = new Dictionary<string, object>();
				rvRewardItemTHeme.Add(mData.mSceneName[GameSceneId.Dress], iconItem.name);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Available_Clicked", rvRewardItemTHeme);

				GameUnlockItemController unlockItemController = iconItem.GetComponent<GameUnlockItemController>();
				// After the ad, every icon in the grid refreshes its lock flag. Only a successful
				// result unlocks this icon and records the model item as reward-unlocked with the
				// dress controller.
				StartCoroutine(unlockItemController.ShowRewardAdsUnlockItem((bool pResult) => {
					UIGrid uiGrid = iconItem.GetComponentInParent<UIGrid>();
					if(uiGrid != null)
					{
						GameUIDressIconSpriteButton[] iconItems = uiGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
						foreach(GameUIDressIconSpriteButton item in iconItems)
						{
							item.UpdateLockFlag();
						}
					}
					
					if(pResult == true)
					{
						iconItem.Locked = false;
						
						TallenorDressStyleCategoryItemData iconItemData = iconItem.ItemData as TallenorDressStyleCategoryItemData;
						mDressController.AddRewardUnlockDressItem(iconItemData.StyleItemInfo.modelItem);
					}
				}));
			}
			else
			{
				Dictionary<string, object> rvRewardItemTHeme = new Dictionary<string, object>();
				rvRewardItemTHeme.Add(mData.mSceneName[GameSceneId.Dress], iconItem.name);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Not_Available_Clicked", rvRewardItemTHeme);

				StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.SceneLimitation_Food_Dresses, null));
				GameMainController.ActivitiesNumberCount("Got_to_Store", "Source", mData.mSceneName[SceneId] + "_" + iconItem.name);
			}
			
			return;
		}
		
		if(iconItem.ItemData is TallenorDressStyleCategoryItemData)
		{
			TallenorDressStyleCategoryItemData iconItemData = iconItem.ItemData as TallenorDressStyleCategoryItemData;
			
			string itemName = iconItem.name;
			// Unlocked icons are named with a leading underscore when created, so it is stripped
			// here to recover the item name; for example, "_hat01" becomes "hat01".
			if(itemName.StartsWith("_"))
			{
				itemName = itemName.Remove(0, 1);
			}
			
			// Clicking a dressed item queues its removal; clicking an undressed item clears its
			// new-unlock flag and queues it for adding. Either way, DressPrepare waits for the
			// assets.
			if(mDressController.StyleItemIsDressed(itemName))
			{
				mDressController.PrepareRemoveStyleItem(itemName, iconItemData);
			}
			else
			{
				mDressAssetManager.DressStylePackCancelNewUnlockFlag(iconItemData.linkedIconPackBundleData.IconPackInfo as TallenorDressStylePackInfo, iconItemData.StyleItemInfo.id);
				iconItem.IsNew = false;
				
				mDressController.PrepareAddStyleItem(itemName, iconItemData);
			}
			
			mPlayStatus = PlayStatus.DressPrepare;
		}
		else if(iconItem.ItemData is TallenorDressSkinCategoryItemData)
		{
			TallenorDressSkinCategoryItemData iconItemData = iconItem.ItemData as TallenorDressSkinCategoryItemData;
			
			// Clicking the skin already worn does nothing; any other skin is queued and applied in
			// DressSkinSwitch.
			if(mDressController.StyleItemIsSkinned(iconItemData.SkinItemInfo.name))
			{
				return;
			}
			
			mDressController.PrepareSwitchSkin(iconItemData);
			mPlayStatus = PlayStatus.DressSkinSwitch;
		}
	}
	
	
	private void OnDressIconItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
	{
		if(!AllowUITouch)
		{
			return;
		}
		
		if(!mUiDressIconTransition.IsShowed)
		{
			return;
		}
		
		if(pItem is GameUIDressIconSpriteButton)
		{
			GameUIDressIconSpriteButton iconItem = pItem as GameUIDressIconSpriteButton;
			
			iconItem.Pressed = pIsDown;
		}
	}
	
	
	private void OnDressIconClearItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
	{
		if(!AllowUITouch)
		{
			return;
		}
		
		if(!mUiDressIconTransition.IsShowed)
		{
			return;
		}
		
		if(pItem is GameUIDressIconSpriteButton)
		{
			GameUIDressIconSpriteButton iconItem = pItem as GameUIDressIconSpriteButton;
			
			iconItem.Pressed = pIsDown;
		}
	}


	private void OnDressIconClearItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		if(!AllowUITouch)
		{
			return;
		}
		
		if(!mUiDressIconTransition.IsShowed)
		{
			return;
		}

		// Queues removal of every item in the current category, then DressPrepare applies the
		// change.
		mDressController.PrepareRemoveStyleItemsByUICategory(mCurrUICategoryData);
		
		mPlayStatus = PlayStatus.DressPrepare;
	}


	/// <summary>
	/// Recomputes locks after a store or reward refresh, using the same rule as the icon build. A
	/// style icon stays locked only if its model pack is locked and it is not reward-unlocked. Skin
	/// icons are not touched.
	/// </summary>
	public override void OnStoreSuccessful()
	{
		UIGrid uiGrid = mUiDressIconPanel.GetComponentInChildren<UIGrid>();
		if(uiGrid != null)
		{
			GameUIDressIconSpriteButton[] iconItems = uiGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
			foreach(GameUIDressIconSpriteButton item in iconItems)
			{
				TallenorDressIconCategoryItemData itemData = item.ItemData;
				if(itemData is TallenorDressStyleCategoryItemData)
				{
					TallenorDressStyleCategoryItemData styleItemData = itemData as TallenorDressStyleCategoryItemData;
					TallenorDressStyleItemInfo itemInfo = styleItemData.StyleItemInfo;
                    item.Locked = mDressAssetManager.DressModelPackIsLocked(itemInfo.modelPack) && !mDressController.DressItemIsRewardUnlocked(styleItemData.StyleItemInfo.modelItem) ;

                }
			}
		}
	}


	
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		bool processed = true;
		
		switch(pButton.ButtonId)
		{
		// Next and Back both go through SwitchDressUICategoryStep, which leaves for the map when
		// it runs past either end.
		case GameButtonId.Common_Next:
			SwitchDressUICategoryStep(true);
			break;
		case GameButtonId.Common_SelectPuppy:
			mSelectFaceButton.ShowSelectFacePopup();
			break;
		case GameButtonId.Map_PaintGame:
			Dictionary<string, object> dressClick = new Dictionary<string, object>();
			dressClick.Add("Click", "Click");

			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Dressup_Click_Painting",dressClick);

			// Records this scene as the painting scene's source before switching and ending play.
			GameData.SharedData.targetSceneIdToPainting = GameSceneId.Dress;

			GameMainController.SharedController.WillSwitchNextScene(GameSceneId.PaintGame);
			PlayEnd();
			break;
		case GameButtonId.Common_Back:
			Debug.Log("离开穿衣场景前往主场景");
			SdkManager.Instance.OnInMainSceneShowBigBanner();


			SwitchDressUICategoryStep(false);
			break;
		default:
			processed = false;
			break;
		}
		
		// Unmatched buttons fall through to the base handler.
		if(!processed)
		{
			processed = base.ProcessButtonClick(pButton);	
		}
		
		return processed;
	}
	
	
	public override bool ProcessBackEvent()
	{
		if(base.ProcessBackEvent())
		{
			return true;
		}

		// The face-select popup gets the back key before step navigation does. Outside DressPlay
		// the key is left unhandled.
		if(mSelectFaceButton != null)
		{
			if(mSelectFaceButton.ProcessBackEvent())
			{
				return true;
			}
		}

		if(mPlayStatus != PlayStatus.DressPlay)
		{
			return false;
		}
		
		SwitchDressUICategoryStep(false);
		
		return true;
	}
	
	
	/// <summary>
	/// Builds the step at mCurrDressUICategoryStepIndex. For each of the step's sub-category names,
	/// it keeps icon items that have both an icon and an atlas name, pass the step's compatibility
	/// checks, and are not in a hidden model pack.
	/// </summary>
	private void InitUICategoryStepData()
	{
		if(mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
		{
			return;
		}
		
		if(mDressUICategoryStepDatas == null)
		{
			mDressUICategoryStepDatas = new GameDressUICategoryStepData[mData.DressCategoryStepOrders.Length];
		}
		
		GameDressUICategoryStepData uiCategoryStepData = new GameDressUICategoryStepData();
		
		if(mCurrDressUICategoryStepIndex > 0)
		{
			// Dressed slot info carries forward from the previous step, so compatibility depends
			// on what earlier steps dressed.
			uiCategoryStepData.AddDressedSlotInfo(mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex - 1].DressedSlotInfo);
		}
		
		Dictionary<GameDressSubCategory, string> subCategoryDic = mData.DressUISubCategoryInfos(mData.DressCategoryStepOrders[mCurrDressUICategoryStepIndex]);
		foreach(string uiCategoryName in subCategoryDic.Values)
		{
			TallenorUIDressCategoryData uiCategoryData = mDressAssetManager.DressUICategoryData(uiCategoryName);
			if(uiCategoryData != null && uiCategoryData.ShouldShowInPanel)
			{
				List<TallenorDressCategoryItemPackData> itemPackDatas = uiCategoryData.CategoryItemPackDatas;
				if(itemPackDatas != null && itemPackDatas.Count > 0)
				{
					List<TallenorDressIconCategoryItemData> availableItemDatas = new List<TallenorDressIconCategoryItemData>();
					foreach(TallenorDressCategoryItemPackData itemPackData in itemPackDatas)
					{
						if(uiCategoryStepData.IsCompatibleWithCategoryData(itemPackData))
						{
							Dictionary<string, TallenorDressIconCategoryItemData> itemDatas = itemPackData.ItemDatas;
							foreach(TallenorDressIconCategoryItemData itemData in itemDatas.Values)
							{
								if(!string.IsNullOrEmpty(itemData.itemInfo.icon) && !string.IsNullOrEmpty(itemData.itemInfo.iconInUiAtlas)
									&& uiCategoryStepData.IsCompatibleWithIconItemData(itemData))
								{
									if(itemData is TallenorDressStyleCategoryItemData)
									{
										if(mDressAssetManager.DressModelPackIsHidden((itemData as TallenorDressStyleCategoryItemData).StyleItemInfo.modelPack))
										{
											continue;
										}
									}
									
									availableItemDatas.Add(itemData);
								}
							}
							
							uiCategoryStepData.AddAvailableIconItemDatas(uiCategoryData, availableItemDatas);
						}
					}
				}
			}
		}
		
		// The step is stored even when empty, so back navigation can test
		// HasAvailableIconItemData.
		mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex] = uiCategoryStepData;
		
		if(!uiCategoryStepData.HasAvailableIconItemData)
		{
			// An empty step is skipped by building the next one. The recursion stops when the
			// index reaches the step count, and the caller treats that as the end.
			mCurrDressUICategoryStepIndex++;
			InitUICategoryStepData();
		}
	}

	
	private void SwitchDressUiCategoryButtons(UIPanel pUIPanel)
	{
		UIGrid uiGrid = pUIPanel.GetComponentInChildren<UIGrid>();
		
		GameUIDressCategoryFrameSpriteButton[] uiCategoryItems = uiGrid.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
		foreach(GameUIDressCategoryFrameSpriteButton uiCategoryItem in uiCategoryItems)
		{
			// Destroy takes effect only at the end of the frame. Deactivating first keeps the old
			// buttons out of lookups made earlier in that frame that skip inactive objects.
			uiCategoryItem.gameObject.SetActive(false);
			GameObject.Destroy(uiCategoryItem.gameObject);
		}
		
		// Buttons are rebuilt only for a valid step. At -1 or past the end, the method only clears
		// the grid.
		if(mCurrDressUICategoryStepIndex >= 0 && mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
		{
			bool musicIsOn = mMainController.MusicIsOn;
			
			List<TallenorUIDressCategoryData> uiCategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
			foreach(TallenorUIDressCategoryData uiCategoryData in uiCategoryDatas)
			{
				GameObject uiCategoryItemObj = TallenorGlobalDefs.AddChild(uiGrid.gameObject, uiCategoryButtonObjectPrefab);
				if(uiCategoryItemObj == null)
				{
					continue;
				}
				
				GameUIDressCategoryFrameSpriteButton uiCategoryItem = uiCategoryItemObj.GetComponent<GameUIDressCategoryFrameSpriteButton>();
				uiCategoryItem.onWidgetClicked += OnDressCategoryButtonClicked;
				uiCategoryItem.onWidgetPressed += OnDressCategoryButtonPressed;
				uiCategoryItem.ItemUiAtlas = mNeedMatchedUIAtlas;
				uiCategoryItem.ItemData = uiCategoryData;

				if(uiCategoryItem.newFlag != null)
				{
					bool showNewFlag = uiCategoryItem.ItemData.Categories.ToList().Contains("outfits") && !PlayerPrefs.HasKey(newFlagCategory);

					uiCategoryItem.newFlag.transform.localScale = showNewFlag ? Vector3.one : Vector3.zero;
				}

				UIPlaySound uiPlaySound = uiCategoryItem.GetComponent<UIPlaySound>();
				if(uiPlaySound != null)
				{
					uiPlaySound.enabled = musicIsOn;
				}
				
				UISprite uiItemSprite = uiCategoryItemObj.GetComponent<UISprite>();
				uiItemSprite.autoResizeBoxCollider = false;
				BoxCollider boxCollider = uiCategoryItemObj.GetComponent<BoxCollider>();
				// Automatic collider sizing is turned off and a fixed 112 × 110 hit area is used.
				boxCollider.size = new Vector3(112, 110, 0);
				
				// Reselects the button for the current category, so the highlight survives the
				// rebuild.
				if(mCurrUICategoryData == uiCategoryData)
				{
					SwitchUICategoryButton(uiCategoryItem);
				}
			}
			
			// Resets the scroll by restoring the original Y and zeroing the clip offset.
			Vector3 uiDressCategoryPanelPos = pUIPanel.transform.localPosition;
			uiDressCategoryPanelPos.y = mUiDressCategoryPanelOriginPosY;
			pUIPanel.transform.localPosition = uiDressCategoryPanelPos;
			pUIPanel.clipOffset = Vector2.zero;
			
			uiGrid.repositionNow = true;
		}
	}
	
	
	/// <summary>
	/// Replaces the icon buttons in the panel's grid with those for pUICategoryData, taken from the
	/// current step's cached data. The old buttons' bundles are collected and released only after
	/// the new buttons exist.
	/// </summary>
	private void SwitchUiDressIconButtons(UIPanel pUIPanel, TallenorUIDressCategoryData pUICategoryData)
	{
		UIGrid uiGrid = pUIPanel.GetComponentInChildren<UIGrid>();
		
		List<TallenorAssetBundleRefData> iconPackBundlesNeedToBeCleaned = new List<TallenorAssetBundleRefData>();
		GameUIDressIconSpriteButton[] iconItems = uiGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
		foreach(GameUIDressIconSpriteButton iconItem in iconItems)
		{
			if(iconItem.ItemData != null && iconItem.ItemData.linkedIconPackBundleData != null)
			{
				iconPackBundlesNeedToBeCleaned.Add(iconItem.ItemData.linkedIconPackBundleData);
				iconItem.ItemData = null;
			}
			iconItem.gameObject.SetActive(false);
			GameObject.Destroy(iconItem.gameObject);
		}
		
		if(pUICategoryData != null)
		{
			bool musicIsOn = mMainController.MusicIsOn;
			
			// Categories that allow clearing get a "__Clear" button that removes everything in the
			// category.
			if(mData.DressUICategoryAllowCleaned(pUICategoryData.Name))
			{
				GameObject iconItemObj = TallenorGlobalDefs.AddChild(uiGrid.gameObject, uiIconClearItemObjectPrefab);
				iconItemObj.name = "__Clear";

				GameUIDressIconSpriteButton uiIconItem = iconItemObj.GetComponent<GameUIDressIconSpriteButton>();

				uiIconItem.onWidgetClicked += OnDressIconClearItemClicked;
				uiIconItem.onWidgetPressed += OnDressIconClearItemPressed;

				UIPlaySound uiPlaySound = uiIconItem.GetComponent<UIPlaySound>();
				if(uiPlaySound != null)
				{
					uiPlaySound.enabled = musicIsOn;
				}
				
				UISprite uiItemSprite = iconItemObj.GetComponent<UISprite>();
				uiItemSprite.autoResizeBoxCollider = false;
				BoxCollider boxCollider = iconItemObj.GetComponent<BoxCollider>();
				boxCollider.size = new Vector3(200, 150, 0);
			}
			
			List<TallenorDressIconCategoryItemData> availableItemDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].GetAvailableIconItemDatas(pUICategoryData);
			foreach(TallenorDressIconCategoryItemData itemData in availableItemDatas)
			{
				GameObject iconItemObj = TallenorGlobalDefs.AddChild(uiGrid.gameObject, uiIconItemObjectPrefab);
				if(iconItemObj == null)
				{
					continue;
				}

				GameUIDressIconSpriteButton uiIconItem = iconItemObj.GetComponent<GameUIDressIconSpriteButton>();

				uiIconItem.onWidgetClicked += OnDressIconItemClicked;
				uiIconItem.onWidgetPressed += OnDressIconItemPressed;
				uiIconItem.ItemData = itemData;
				// Unlocked items get a "_" name prefix, which OnDressIconItemClicked strips before
				// using the name.
				iconItemObj.name = (uiIconItem.Locked ? "" : "_") + itemData.itemInfo.name;
				
				if(itemData is TallenorDressStyleCategoryItemData)
				{
					TallenorDressStyleCategoryItemData icItemData = itemData as TallenorDressStyleCategoryItemData;
					TallenorDressStyleItemInfo styleItem = icItemData.StyleItemInfo;
                    uiIconItem.Selected = mDressController.StyleItemIsDressed(itemData.itemInfo.name);
                    // Same lock rule as OnStoreSuccessful. IsNew is then shown only on unlocked
                    // items that are still flagged as newly unlocked.
                    uiIconItem.Locked = mDressAssetManager.DressModelPackIsLocked(styleItem.modelPack) && !mDressController.DressItemIsRewardUnlocked(icItemData.StyleItemInfo.modelItem);
					uiIconItem.IsNew = !uiIconItem.Locked
						&& mDressAssetManager.DressStylePackIsItemNewUnlocked(icItemData.linkedIconPackBundleData.IconPackInfo as TallenorDressStylePackInfo, styleItem.id);

					// Each locked icon built logs an impression event, split by whether a free
					// rewarded unlock is offered.
					if(uiIconItem.Locked)
					{
						if(uiIconItem.IsGetFreeShowed)
						{
							Dictionary<string, object> rvRewardItemTHeme = new Dictionary<string, object>();
							rvRewardItemTHeme.Add(mData.mSceneName[GameSceneId.Dress], uiIconItem.name);
							TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Available_Impression", rvRewardItemTHeme);
						}
						else
						{
							Dictionary<string, object> rvRewardItemTHeme = new Dictionary<string, object>();
							rvRewardItemTHeme.Add(mData.mSceneName[GameSceneId.Dress], uiIconItem.name);
							TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Not_Available_Impression", rvRewardItemTHeme);
						}
					}
				}
				else if(itemData is TallenorDressSkinCategoryItemData)
				{
					uiIconItem.Selected = mDressController.StyleItemIsSkinned(itemData.itemInfo.name);
				}
				
				UIPlaySound uiPlaySound = uiIconItem.GetComponent<UIPlaySound>();
				if(uiPlaySound != null)
				{
					uiPlaySound.enabled = musicIsOn;
				}
				
				UISprite uiItemSprite = iconItemObj.GetComponent<UISprite>();
				uiItemSprite.autoResizeBoxCollider = false;
				BoxCollider boxCollider = iconItemObj.GetComponent<BoxCollider>();
				boxCollider.size = new Vector3(200, 150, 0);
			}
			
			// Style icons are sorted by name; skin icons keep the order in which they were added.
			if(pUICategoryData is TallenorUIDressStyleCategoryData)
			{
				uiGrid.sorting = UIGrid.Sorting.Alphabetic;
			}
			else if(pUICategoryData is TallenorUIDressSkinCategoryData)
			{
				uiGrid.sorting = UIGrid.Sorting.None;
			}
			uiGrid.repositionNow = true;
			
			Vector3 uiDressIconPanelPos = pUIPanel.transform.localPosition;
			uiDressIconPanelPos.y = mUiDressIconPanelOriginPosY;
			pUIPanel.transform.localPosition = uiDressIconPanelPos;
			pUIPanel.clipOffset = Vector2.zero;
			
			if(pUICategoryData.IsNew)
			{
				// Rounds the item count up to whole rows. For example, 7 items at 3 per line give
				// 3 rows, so with cellHeight 100 the offset is 3 × 100 × 3 = 900. The panel moves
				// up by that amount and the clip offset moves down by the same amount.
				int rows = (availableItemDatas.Count + uiGrid.maxPerLine - 1) / uiGrid.maxPerLine;
				float offsetY = rows * uiGrid.cellHeight * rows;
				pUIPanel.transform.localPosition += new Vector3(0.0f, offsetY, 0.0f);
				pUIPanel.clipOffset -= new Vector2(0.0f, offsetY);
			}
		}
		
		// Cleanup runs only after the old buttons have released their ItemData and the new buttons
		// have been created.
		foreach(TallenorAssetBundleRefData iconPackBundle in iconPackBundlesNeedToBeCleaned)
		{
			iconPackBundle.CleanAllUnusedDatas();
		}
		
		mDressAssetManager.CleanAllUnusedUiAtlasDatas();
		mGameMainController.RequestCleanAssets();
	}
	
	
	/// <summary>
	/// Deselects the previous button and selects the new one, taking its ItemData as the current
	/// category. Passing null after a selection leaves no current category. The method always
	/// returns true.
	/// </summary>
	private bool SwitchUICategoryButton(GameUIDressCategoryFrameSpriteButton pCategoryButton)
	{
		if(mCurrSelectedCategoryButton != null)
		{
			mCurrSelectedCategoryButton.Selected = false;
			mCurrUICategoryData = null;
		}
		
		mCurrSelectedCategoryButton = pCategoryButton;
		if(mCurrSelectedCategoryButton != null)
		{
			mCurrSelectedCategoryButton.Selected = true;
			mCurrUICategoryData = mCurrSelectedCategoryButton.ItemData;
		}
		
		return true;
	}
	
	
	private void UpdateIdleAnimation()
	{
		mCharacterAnimationPlayer.enabled = true;
		// Turns the idle player back on with the dress-pose animation data from GameData.
		mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterDressPoseAnimPlayerData, true, true);
	}
	
	
	private void SwitchDressUICategoryStep(bool pToNext)
	{
		if(pToNext)
		{
			// Building happens only within range. InitUICategoryStepData may itself advance the
			// index past the last step, so the end check runs afterwards.
			mCurrDressUICategoryStepIndex++;
			if(mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
			{
				InitUICategoryStepData();
			}
			
			if(mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
			{
				mGameMainController.WillSwitchNextScene(GameSceneId.Map);
				PlayEnd();
				return;
			}
		}
		else
		{
			mCurrDressUICategoryStepIndex--;
			// Walking back skips cached steps that had no icons. Going below 0 leaves for the map.
			while(mCurrDressUICategoryStepIndex >= 0 && !mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].HasAvailableIconItemData)
			{
				mCurrDressUICategoryStepIndex--;
			}
			if(mCurrDressUICategoryStepIndex < 0)
			{
				mGameMainController.WillSwitchNextScene(GameSceneId.Map);
				PlayEnd();
				return;
			}
		}
		
		// Going back reuses the step data built on the way forward, passing over the steps that
		// were skipped for having no icons. The first available category becomes current.
		List<TallenorUIDressCategoryData> uiCategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
		mCurrUICategoryData = uiCategoryDatas[0];
		// Clearing the reference lets the rebuild select the new button without deselecting a
		// button that is being destroyed.
		mCurrSelectedCategoryButton = null;

		mPlayStatus = PlayStatus.DressIconPrepare;
		// Starts a full reload, after which PlayUpdate rebuilds both panels for the new step.
		UpdateDressPanel(true);
		
		UpdateIdleAnimation();
	}
	
	
	private void UpdateDressPanel(bool pReloadCategory)
	{
		// Every panel change starts by hiding the icon panel. The hide callback and PlayUpdate
		// carry out the rest, depending on this flag.
		mUICategoryPanelShouldReload = pReloadCategory;
		mUiDressIconTransition.Disappear();
	}
	
	
	/// <summary>
	/// Disables scrolling, springs the panel up by its clip offset at strength 13, and waits for
	/// the spring to finish. It then calls the end action and restores scrolling. For example, y
	/// -200 with clipOffset.y 200 lands at 0.
	/// </summary>
	private IEnumerator DressIconPanelAppear(float pNormalizedTime, Action pEndAction)
	{
		UIScrollView uiScrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
		uiScrollView.enabled = false;
		
		UIPanel uiPanel = mUiDressIconTransition.GetComponent<UIPanel>();
		Vector3 panelPos = uiPanel.transform.localPosition;
		panelPos.y = panelPos.y + uiPanel.clipOffset.y;
		SpringPanel springPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, panelPos, 13.0f);
		bool finished = false;
		springPanel.onFinished = delegate() {
			finished = true;
		};
		while(!finished)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if(pEndAction != null)
		{
			pEndAction();
		}
		
		uiScrollView.enabled = true;
	}
	
	
	private IEnumerator DressIconPanelDisappear(float pNormalizedTime, Action pEndAction)
	{
		UIScrollView uiScrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
		uiScrollView.enabled = false;
		
		UIPanel uiPanel = mUiDressIconTransition.GetComponent<UIPanel>();
		Vector3 panelPos = uiPanel.transform.localPosition;
		// Slides down by the clip region height. For example, y 0, clipOffset.y 0 and height 300
		// target -300.
		panelPos.y = panelPos.y + (uiPanel.clipOffset.y - uiPanel.baseClipRegion.w);
		SpringPanel springPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, panelPos, 13.0f);
		bool finished = false;
		springPanel.onFinished = delegate() {
			finished = true;
		};
		while(!finished)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if(pEndAction != null)
		{
			pEndAction();
		}
		
		uiScrollView.enabled = true;
	}
	
	
	/// <summary>
	/// Finds which step and category hold pItemData by comparing the item's category with each
	/// sub-category name, then makes them current. The category panel is reloaded only when the
	/// step changes; otherwise it is just refreshed. Not finding the item only logs a message.
	/// </summary>
	protected void SelectDressIconCategoryItemIcon(TallenorDressStyleCategoryItemData pItemData)
	{
		bool found = false;
		bool foundFromOther = false;
		
		GameDressMainCategory[] stepOrders = mData.DressCategoryStepOrders;
		for(int stepIndex = 0; stepIndex < stepOrders.Length; stepIndex++)
		{
			Dictionary<GameDressSubCategory, string> dressSubCategoryDic = mData.DressUISubCategoryInfos(mData.DressCategoryStepOrders[stepIndex]);
			foreach(string dressSubCategory in dressSubCategoryDic.Values)
			{
				TallenorUIDressCategoryData uiCategoryData = mDressAssetManager.DressUICategoryData(dressSubCategory);
				if(uiCategoryData != null && uiCategoryData.ShouldShowInPanel
					&& pItemData.StyleItemInfo.category.Equals(dressSubCategory))
				{
					List<TallenorDressCategoryItemPackData> itemPackDatas = uiCategoryData.CategoryItemPackDatas;
					if(itemPackDatas != null && itemPackDatas.Count > 0)
					{
						foreach(TallenorDressCategoryItemPackData itemPackData in itemPackDatas)
						{
							Dictionary<string, TallenorDressIconCategoryItemData> itemDatas = itemPackData.ItemDatas;
							foreach(TallenorDressIconCategoryItemData itemData in itemDatas.Values)
							{
								if(itemData == pItemData)
								{
									found = true;
									
									// Comparison uses the old index before it is overwritten, so
									// foundFromOther is true only if the step really changes.
									if(mCurrDressUICategoryStepIndex != stepIndex)
									{
										foundFromOther = true;
									}
									
									mCurrUICategoryData = uiCategoryData;
									mCurrDressUICategoryStepIndex = stepIndex;
									
									break;
								}
							}
						}
						
						if(found)
						{
							break;
						}
					}
				}
			}
			
			if(found)
			{
				break;
			}
		}
		
		if(found)
		{
			// UI
			UpdateDressPanel(foundFromOther);
			// Ensures the category highlight moves to the found category even when the category
			// panel is not rebuilt.
			mUICategoryPanelShouldRefresh = true;
			mPlayStatus = PlayStatus.DressIconPrepare;
		}
		else
		{
			Debug.Log("Can't find Category - " + pItemData.itemInfo.name);
		}
	}
	
	
	/// <summary>
	/// Highlights the existing category button whose data is the current category, without
	/// rebuilding the panel.
	/// </summary>
	private void RefreshCategoryItems()
	{
		UIGrid uiGrid = mUiDressCategoryPanel.GetComponentInChildren<UIGrid>();
		GameUIDressCategoryFrameSpriteButton[] uiCategoryItems = uiGrid.gameObject.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
		foreach(GameUIDressCategoryFrameSpriteButton uiCategoryItem in uiCategoryItems)
		{
			if(uiCategoryItem.ItemData == mCurrUICategoryData)
			{
				SwitchUICategoryButton(uiCategoryItem);
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Returns the first dressed item in the current category's packs, or null. The parameter is
	/// only null-checked; the packs come from mCurrUICategoryData, which both callers pass.
	/// </summary>
	private TallenorDressIconCategoryItemData GetSelectedDressIconCategoryItem(TallenorUIDressCategoryData pUICategoryData)
	{
		if(pUICategoryData == null)
		{
			return null;
		}
		
		List<TallenorDressCategoryItemPackData> itemPackDatas = mCurrUICategoryData.CategoryItemPackDatas;
		if(itemPackDatas != null && itemPackDatas.Count > 0)
		{
			foreach(TallenorDressCategoryItemPackData itemPackData in itemPackDatas)
			{
				Dictionary<string, TallenorDressIconCategoryItemData> itemDatas = itemPackData.ItemDatas;
				foreach(TallenorDressIconCategoryItemData itemData in itemDatas.Values)
				{
					if(mDressController.StyleItemIsDressed(itemData.itemInfo.name))
					{
						return itemData;
					}
				}
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Shows the color bar bound to the dressed item in the current category. It hides the bar when
	/// the category does not support color or nothing is dressed, and does nothing when there is no
	/// current category.
	/// </summary>
	private void EnableDressColorBar()
	{
		if(mCurrUICategoryData == null)
		{
			return;
		}

		if(!mData.GetDressSupportChangeColor(mCurrUICategoryData.Name))
		{
			mDressColorButtonController.ShowColorBar(false);
			return;
		}

		TallenorDressIconCategoryItemData selectedItemData = GetSelectedDressIconCategoryItem(mCurrUICategoryData);
		if(selectedItemData == null)
		{
			Debug.Log("Can't find any CategoryItem is selected.");
			mDressColorButtonController.ShowColorBar(false);
			return;
		}
		
		mDressColorButtonController.ItemData = selectedItemData;
		mDressColorButtonController.ShowColorBar(true);
	}
	
	
	/// <summary>
	/// Same checks as EnableDressColorBar, but it can only hide the bar. When an item is dressed,
	/// the bar is left as it is.
	/// </summary>
	private void DisableDressColorSlider()
	{
		if(mCurrUICategoryData == null)
		{
			return;
		}
		
		if(!mData.GetDressSupportChangeColor(mCurrUICategoryData.Name))
		{
			mDressColorButtonController.ShowColorBar(false);
			return;
		}
		
		TallenorDressIconCategoryItemData selectedItemData = GetSelectedDressIconCategoryItem(mCurrUICategoryData);
		if(selectedItemData == null)
		{
			Debug.Log("Can't find any CategoryItem is selected.");
			mDressColorButtonController.ShowColorBar(false);
			return;
		}
	}
	
	
	/// <summary>
	/// Tilts the root forward by 10 degrees divided by its world scale, so 0.8 gives 12.5 degrees.
	/// Yaw scales with horizontal viewport position: x 0.75 gives 0.5 × yawAmount, and the centre
	/// gives 0.
	/// </summary>
	private void MakeCharacterFaceToCamera()
	{
		if(mCharacterAutoYaw != null)
		{
            Vector3 selfPos = mCharacterAutoYaw.uiCamera.WorldToViewportPoint(mCharacterRootTrans.position);
            mCharacterRootTrans.localRotation = Quaternion.Euler(10.0f / mCharacterRootTrans.lossyScale.x, (selfPos.x * 2.0f - 1.0f) * mCharacterAutoYaw.yawAmount, 0.0f);
        }
	}
	
	
	private void AutoFocusSceneContent()
	{
		if(mCurrUICategoryData == null)
		{
			return;
		}
		
		// Only style categories focus the camera. The focus position, scale and angle come from
		// the first category name, and -1 asks for an automatic duration.
		if(mCurrUICategoryData is TallenorUIDressStyleCategoryData)
		{
			string subCategoryName = mCurrUICategoryData.Categories[0];
			TallenorDressGlobalCatetoryInfo subCategoryItem = mDressAssetManager.GetDressCategoryInfo(subCategoryName);
			
			StartCoroutine(FocusSceneContent(subCategoryItem.focusPos, Vector3.one * subCategoryItem.focusScale, subCategoryItem.focusAngle, -1.0f));
		}
	}

	
	private IEnumerator FocusSceneContent(Vector3 pPosition, Vector3 pScale, float pCharacterAngle, float pDuration)
	{
		// Asks any running focus to stop and waits for it to exit, so only one focus coroutine
		// moves the content at a time.
		if(mContentIsFocusing)
		{
			mContentFocusForceStop = true;
		}
		while(mContentIsFocusing)
		{
			yield return new WaitForEndOfFrame();
		}
		
		mContentIsFocusing = true;
		
		Vector3 characterEulerAngles = mCharacterTrans.localEulerAngles;
		characterEulerAngles.y = TallenorGlobalDefs.WrapAngle(characterEulerAngles.y);
		pCharacterAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle);
		float angle = TallenorGlobalDefs.WrapAngle(pCharacterAngle - characterEulerAngles.y);
		
		if(pDuration < 0)
		{
			// Duration is the distance divided by 4, plus the scale difference, plus the angle
			// divided by 90, clamped to 1–2 seconds. For example, 2 + 0.5 + 45 degrees gives 0.5 +
			// 0.5 + 0.5 = 1.5 s.
			pDuration = Vector3.Distance(pPosition, mContentRootTrans.localPosition) / 4.0f;
			pDuration += Vector3.Distance(pScale, mContentRootTrans.localScale);
			pDuration += Mathf.Abs(angle) / 90.0f;
			
			pDuration = Mathf.Clamp(pDuration, 1.0f, 2.0f);
		}
		
		float time = 0.0f;
		while(time < pDuration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			
			// Each frame lerps from the current value with a growing t, which eases out. The
			// character's x and z rotation are read back each frame, so only yaw is driven.
			mContentRootTrans.localPosition = Vector3.Lerp(mContentRootTrans.localPosition, pPosition, time / pDuration);
			mContentRootTrans.localScale = Vector3.Lerp(mContentRootTrans.localScale, pScale, time / pDuration);
			characterEulerAngles.y = Mathf.Lerp(characterEulerAngles.y, pCharacterAngle, time / pDuration);
            characterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
            characterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
            mCharacterTrans.localEulerAngles = characterEulerAngles;
			
			FitToBackgroundEdges();
			
			// The stop request is checked after each step, so a gesture takes over within one
			// frame and the final snap is skipped.
			if(mContentFocusForceStop)
			{
				mContentFocusForceStop = false;
				mContentIsFocusing = false;
				yield break;
			}
		}
		
		// The final snap keeps the current x and sets y, z, scale and yaw exactly.
		pPosition.x = mContentRootTrans.localPosition.x;
		mContentRootTrans.localPosition = pPosition;
		mContentRootTrans.localScale = pScale;
		characterEulerAngles.y = pCharacterAngle;
        characterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
        characterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
        mCharacterTrans.localEulerAngles = characterEulerAngles;
		
		FitToBackgroundEdges();
		
		mContentIsFocusing = false;
	}
	
	
	/// <summary>
	/// Checks the upper edge first and returns after correcting it; the lower edge is checked only
	/// when the upper edge is fine. Only the vertical part of the correction is applied.
	/// </summary>
	private void FitToBackgroundEdges()
	{
		if(mBackgroundTrans == null || mContentRootTrans == null)
		{
			return;
		}
		float backgroundHalfHeight = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2.0f;

		Vector3 edgePoint = mBackgroundTrans.localPosition;
		edgePoint.y += backgroundHalfHeight;
		edgePoint = mBackgroundRootTrans.TransformPoint(edgePoint);
		if(mMainCamera.WorldToScreenPoint(edgePoint).y < mBackgroundUpperEdgeScreenPosY)
		{
			// The correction is the world offset between the recorded screen row, taken at the
			// screen's centre column and the edge's depth, and the current edge point.
			Vector3 adjustDistance = TallenorGlobalDefs.GetWorldPos(
				mMainCamera,
				new Vector2((float)(Screen.width / 2), mBackgroundUpperEdgeScreenPosY),
				edgePoint.z
			) - edgePoint;
			adjustDistance.x = 0.0f;
			adjustDistance.z = 0.0f;
			
			mContentRootTrans.position = mContentRootTrans.position + adjustDistance;
			
			return;
		}
		
		edgePoint = mBackgroundTrans.localPosition;
		edgePoint.y -= backgroundHalfHeight;
		edgePoint = mBackgroundRootTrans.TransformPoint(edgePoint);
		if(mMainCamera.WorldToScreenPoint(edgePoint).y > mBackgroundLowerEdgeScreenPosY)
		{
			Vector3 adjustDistance = TallenorGlobalDefs.GetWorldPos(
				mMainCamera,
				new Vector2((float)(Screen.width / 2), mBackgroundLowerEdgeScreenPosY),
				edgePoint.z
			) - edgePoint;
			adjustDistance.x = 0.0f;
			adjustDistance.z = 0.0f;
			
			mContentRootTrans.position = mContentRootTrans.position + adjustDistance;
		}
	}
	
	
	private void ResumeDressPlayStatus()
	{
		// Reopens touch input and leaves PlayUpdate's DressPlay branch with nothing to wait for.
		mPlayStatus = PlayStatus.DressPlay;
	}
}
