/*
 * Runs the photo scene: a dressed character posed over a background that is either a scrollable
 * set of images or the live device camera. Gestures move, scale and turn the character or scroll
 * the images. Lifecycle overrides from the base scene manager build the background controller,
 * character and UI, and the Clean overrides undo them. Mode changes run as coroutines that set the
 * background to ModeSwitch, which makes SceneIsIdling false and blocks scene and UI touches until
 * they finish. Android permission callbacks only set flags under a lock, and LateUpdate consumes
 * them on the next frame. Screenshots go through a capture object built from a prefab, whose
 * finish callback re-enables touch and may show the new-photo tip.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;
public class GamePhotoSceneManager : GameSceneManagerBase {

	public static Texture2D targetTextureFromMobile;
    private GamePluginManager mPluginManager;

	private GameData mData;

	private GameObject mMoveBackgroundTips;
	/// <summary>
	/// Holds the value read back from PlayerPrefs key "moveBackgroundTip" during UI setup.
	/// </summary>
	private int mMoveBackgroundFlags;

	private bool isNewPhoto{
		get;set;
	}
	private GameObject mNewPhotoTip;

    public Shader backCameraShader;
    public Shader frontCameraShader;
	public AudioClip switchBackgroundAudio;

	private GamePhotoSceneBgController mBackgroundController;
    private GameScreenshotCapture mGameScreenshotCapture;

    private Boolean mScreenshotIsProcessing;

	private Boolean _switchToCameraModeOnNextUpdate;

	private Boolean _showAlbumOnNextUpdate;

	/// <summary>
	/// Shared by drag and pinch with different meanings. In a background drag it is the last touch
	/// point in background-local space. In a character drag or pinch it is the world-space grab
	/// point.
	/// </summary>
	protected Vector3 mHitPointPos;
    /// <summary>
    /// For a character drag or pinch, the gap between the grab point and the character root, so the
    /// root keeps its place under the finger. For a background drag, the per-update horizontal
    /// step.
    /// </summary>
    protected Vector3 mHitPointOffset;
    /// <summary>
    /// Set when a drag starts and left in place after the drag ends. The swipe handler reads it to
    /// ignore swipes that belong to a character drag.
    /// </summary>
    protected Boolean mIsDragCharacter;

    private GameUISpriteIDButton mImageAlbumButton;
    private GameUISpriteIDButton mCameraSwitchButton;
    private GameUISwitchSpriteIDButton mModeSwitchButton;

	private TallenorDressController mDressController;
    public GameObject particleBubblePrefab;
    private ParticleSystem mCharacterPhotoEffectBubble;
    private Transform mCharacterTrans;
    private Transform mCharacterRootTrans;
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
    private bool mIsDressedEffectIsShowed;
    private WindowAutoYaw mCharacterAutoYaw;
    private CapsuleCollider mCapsuleCollider;
    /// <summary>
    /// Collider radius captured in InitContent, so CleanContent can put it back on the shared
    /// character.
    /// </summary>
    private float mCapsuleColliderRadius;
    private TweenScale mFocusEffectTweenScale;

    /// <summary>
    /// After the base setter stores the controller, the character transforms and idle-animation
    /// player are cached from mGameMainController. InitContent and the gesture handlers dereference
    /// these caches without further lookup.
    /// </summary>
    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;

            if (mGameMainController != null)
            {
                mCharacterTrans = mGameMainController.SceneCharacterTrans;
				mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
            }
        }
    }

	/// <summary>
	/// Running total of horizontal two-finger movement. It is only logged.
	/// </summary>
	float anglecount = 0;

	public String screenshotCaptureObjectPrefabName = "common_screenshot_capture";

    /// <summary>
    /// Seconds left before the new-photo tip hides. waitToDisable counts it down.
    /// </summary>
    private int mWaitTipTime;
    
    /// <summary>
    /// The background controller lives on its own new GameObject, so Clean can destroy it as a
    /// whole. The mode stays Non, which counts as not idle, until SwitchToImageMode finishes.
    /// </summary>
    protected override void Init()
	{
		SdkManager.Instance.ShowBanner(SmallBannerType.Top);
        Debug.Log("进入照相场景");
		base.Init();
		mPluginManager = GamePluginManager.ShareManager;


		mData = GameData.SharedData;
		mDressController = TallenorDressController.SharedController;

		GameObject GO_backgroundcontrol = new GameObject( "backgroundcontrol" );
		mBackgroundController = GO_backgroundcontrol.AddComponent<GamePhotoSceneBgController>();
        if (mBackgroundController != null)
        {
			mBackgroundController.imageBackgroundPreloadedMaxCountPreSide = 1;
			mBackgroundController.setPrefab(sceneBackgroundObjectPrefab, mBackgroundRootTrans);
            mBackgroundController.backCameraShader = backCameraShader;
            mBackgroundController.frontCameraShader = frontCameraShader;
			mBackgroundController.switchBackgroundAudio = switchBackgroundAudio;
			mBackgroundController.CurrBackgroundMode = GamePhotoSceneBgController.BackgroundMode.Non;
			mBackgroundController.InitFirstImageBackground();
        }
        if (mCharacterRootTrans)
        {
            // The bubble particle is parented under the scene root, not the character. Rotating it
            // -90 degrees on X turns its local Z axis to point up world Y.
            GameObject particleGo = TallenorGlobalDefs.AddChild(mGameMainController.SceneRootTrans.gameObject, "Particle Bubble", particleBubblePrefab);
            mCharacterPhotoEffectBubble = particleGo.GetComponent<ParticleSystem>();
            mCharacterPhotoEffectBubble.transform.eulerAngles = new Vector3(-90, 0, 0);
        }
	}
	
	/// <summary>
	/// Destroys the two objects this scene created before handing off to the base cleanup.
	/// </summary>
	protected override void Clean()
	{
		if (mBackgroundController) {
			MonoBehaviour.Destroy (mBackgroundController.gameObject);
		}
        if (mCharacterPhotoEffectBubble)
        {
            Destroy(mCharacterPhotoEffectBubble.gameObject);
        }
		base.Clean ();
	}

	protected override void InitBackground(){
		base.InitBackground ();
		// The image background is brought in by a coroutine, so the scene is not idle until the
		// rotation finishes.
		StartCoroutine (SwitchToImageMode ());
	}

	protected override void CleanBackground(){
		// Stops any running mode switch or tip countdown before the backgrounds they touch are
		// torn down.
		StopAllCoroutines ();
        mBackgroundController.CleanImageBackground();
        mBackgroundController.CleanCameraBackground();
        base.CleanBackground ();
    }
	
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes ();		
		// Flags UI, Content and Background as owned by this scene, in addition to whatever the
		// base added.
		mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
	}
	
	protected override void InitContent()
	{
		base.InitContent ();

        mCharacterRootTrans.gameObject.SetActive(true);

		// Refreshes the worn style items before the pose animation data is applied.
		mDressController.UpdateStyleItems (true, false, true);
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.UpdateAnimationDatas(GameData.SharedData.CharacterPhotoPoseAnimPlayerData, true, true);

        if (mCharacterRootTrans != null)
        {
			mCharacterRootTrans.transform.position = new Vector3 (0f, 0f, 0f);
			mCharacterRootTrans.transform.localScale = 0.8f*Vector3.one;
			mCharacterRootTrans.gameObject.SetActive(true);
        }

        if (mCharacterRootTrans != null)
        {
		    // Auto yaw is turned off while posing and turned back on in CleanContent.
		    mCharacterAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
		    if (mCharacterAutoYaw != null) {
                mCharacterAutoYaw.enabled = false;
            }
            mCharacterRootTrans.transform.localPosition = new Vector3(0f, 0f, 0f);
            mCharacterRootTrans.transform.localScale = 0.8f * Vector3.one;
        }
        

        if (mCharacterTrans != null)
        {
            // The character faces forward at the start; two-finger drags rotate it from here.
            mCharacterTrans.localEulerAngles = Vector3.zero;
            mCharacterTrans.gameObject.SetActive(true);
        }

        // The radius is saved so CleanContent can restore it.
        mCapsuleCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();
        if (mCapsuleCollider != null)
        {
            mCapsuleColliderRadius = mCapsuleCollider.radius;
        }
	}
	
	/// <summary>
	/// Reverses InitContent on the shared character: it stops animation, zeroes the transforms,
	/// restores scale 1, collider radius and auto yaw, and hides both objects.
	/// </summary>
	protected override void CleanContent()
	{
        // Removes any AudioSource left on the character.
        if (mCharacterTrans?.GetComponent<AudioSource>() != null)
        {
            Destroy(mCharacterTrans.GetComponent<AudioSource>());
        }

        if (mDressController != null)
        {
			mDressController.StopCharacterIdleAnimation (true);
		}		

        if (mCharacterTrans != null)
        {
            mCharacterTrans.localPosition = Vector3.zero;
            mCharacterTrans.localEulerAngles = Vector3.zero;
            mCharacterTrans.gameObject.SetActive(false);
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.localPosition = Vector3.zero;
            mCharacterRootTrans.localEulerAngles = Vector3.zero;
			mCharacterRootTrans.transform.localScale = Vector3.one;
			mCharacterRootTrans.gameObject.SetActive (false);
        }

        if (mCapsuleCollider != null)
        {
            mCapsuleCollider.radius = mCapsuleColliderRadius;
        }

        if (mCharacterAutoYaw != null)
        {
            mCharacterAutoYaw.enabled = true;
        }

		base.CleanContent ();
	}

	/// <summary>
	/// Wires every ID button and switch button under the UI root to this scene's click and press
	/// handlers. Through InitButtonSettings it also caches the camera-switch, album and mode-switch
	/// buttons, which the mode coroutines dereference. This must run before those coroutines use
	/// the buttons.
	/// </summary>
	protected override void InitUI()
	{
		base.InitUI ();

        mUiRootTrans.gameObject.name = "UI Root (2D) - Photo";
        // Looked up by name, so the tip must exist in the loaded UI; SetActive on the next line
        // would throw otherwise.
        mNewPhotoTip = GameObject.Find("Sprite (File Tip)");
		mNewPhotoTip.SetActive (false);
        isNewPhoto = false;
		UpdateMoveBackgroundTips (true, true);
		mGameMainController.GesturePromptResetIcons (SceneId, new TallenorGestureType[]{ TallenorGestureType.Drag, TallenorGestureType.TwoFingerDrag, TallenorGestureType.Pinch });
		GameUISpriteIDButton[] sprites = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton> ();
		for (int i = 0; i < sprites.Length; i++) {
			GameUISpriteIDButton button = sprites [i];
			button.onWidgetClicked += OnSpriteButtonClicked;
			button.onWidgetPressed += OnSpriteButtonPressed;
            Debug.Log("name = " + button.gameObject.name);
			InitButtonSettings (button);
		}
        GameUISwitchSpriteIDButton[] switchSprites = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        for (int i = 0; i < switchSprites.Length; i++)
        {
            GameUISwitchSpriteIDButton button = switchSprites[i];
            button.onWidgetClicked += OnSwitchSpriteButtonClicked;
            button.onWidgetPressed += OnSwitchSpriteButtonPressed;			
            InitButtonSettings(button);
        }
        mGameMainController.GesturePromptResetIcons(SceneId, new TallenorGestureType[] { TallenorGestureType.Drag, TallenorGestureType.TwoFingerDrag, TallenorGestureType.Pinch });

        // The focus marker starts hidden. Its tween's finish event rewinds and hides it again via
        // OnFocusEffectFinished.
        GameObject focusEffect = GameObject.FindGameObjectWithTag("Photo_Focus_Effect");
        if (focusEffect != null)
        {
            focusEffect.SetActive(false);
            mFocusEffectTweenScale = focusEffect.GetComponent<TweenScale>();
            if (mFocusEffectTweenScale != null)
            {
                EventDelegate.Add(mFocusEffectTweenScale.onFinished, OnFocusEffectFinished);
            }
        }
    }

    protected override void InitBackgroundDistance()
    {
        base.InitBackgroundDistance();
        // Pulls the background closer than the base distance; for example, 30 becomes 20.
        mBackgroundDistance /= 1.5f;
    }

	public override void SwitchSceneSound(bool pEnabled)
	{
		base.SwitchSceneSound (pEnabled);
	}

	protected override void PlayStart () {
		base.PlayStart ();
        mIsDressedEffectIsShowed = true;
	}
	
	protected override void PlayEnd () {		
		// The mode is set to Non before the base ends play, so SceneIsIdling turns false and
		// touches are refused during exit.
		mBackgroundController.CurrBackgroundMode = GamePhotoSceneBgController.BackgroundMode.Non;
		base.PlayEnd ();
	}

	protected override void PlayUpdate () {
		base.PlayUpdate ();
		// Runs each frame so the camera texture follows the device orientation.
		mBackgroundController.UpdateCameraBackgroundTextureDirection ();
	}

	/// <summary>
	/// Checks run in order: the base handler first; outside ScenePlay the event is not taken; an
	/// open screenshot capture receives the event and consumes it; in mode Non it is not taken.
	/// Otherwise the scene leaves for the map.
	/// </summary>
	public override Boolean ProcessBackEvent (){
		if (base.ProcessBackEvent ()) {
			return true;
		}

		if (mSceneStatus != SceneStatus.ScenePlay) {
			return false ;
		}

		if (mGameScreenshotCapture != null) {
			mGameScreenshotCapture.ProcessBackEvent ();
			return true;
		}

		if (mBackgroundController.CurrBackgroundMode == GamePhotoSceneBgController.BackgroundMode.Non) {
			return false;
		}
		mGameMainController.WillSwitchNextScene (GameSceneId.Map);
        PlayEnd ();
        
		return true;
	}

	/// <summary>
	/// Waits to the end of the frame. If the camera was showing, it rotates the camera background
	/// from 0 to 90 degrees on X and cleans it. It then shows the album button, loads the preloaded
	/// images and rotates them from 90 back to 0. ModeSwitch holds for the whole sequence, so input
	/// stays blocked.
	/// </summary>
	private IEnumerator SwitchToImageMode(){
		yield return new WaitForEndOfFrame ();
		Boolean needCleaned = mBackgroundController.CurrBackgroundMode == GamePhotoSceneBgController.BackgroundMode.CameraMode;
		Vector3 eulerAngle = Vector3.zero;
		Vector3 middleEulerAngle = Vector3.zero;
		middleEulerAngle.x = 90;
		mBackgroundController.CurrBackgroundMode = GamePhotoSceneBgController.BackgroundMode.ModeSwitch;
		if (needCleaned) {
			yield return StartCoroutine(mBackgroundController.RotateBackground (mBackgroundController.CurrCameraBackgroundTrans, 1, eulerAngle, middleEulerAngle));
			mBackgroundController.CleanCameraBackground ();
		}
        mModeSwitchButton.IsOn = true;
        mCameraSwitchButton.gameObject.SetActive(false);
        mImageAlbumButton.gameObject.SetActive(true);
		mBackgroundController.InitPreloadedImageBackground ();
		yield return StartCoroutine(mBackgroundController.RotateBackground (mBackgroundController.CurrImageBackgroundTrans, 1, middleEulerAngle, eulerAngle));
		mBackgroundController.CurrBackgroundMode = GamePhotoSceneBgController.BackgroundMode.ImageMode;
		updateNewPhotoTipState ();
        yield break;
    }

	/// <summary>
	/// With camera permission already granted, the switch runs at once. Otherwise a request is
	/// sent, and the grant later reaches LateUpdate through HandlePermissionRequest.
	/// </summary>
	private IEnumerator SwitchToCameraMode()
	{
		if (AndroidPermissionsWrapper.Instance.CheckSelfPermission("android.permission.CAMERA"))
		{
			yield return StartCoroutine (SwitchToCameraModeCoroutine ());
		}
		else
		{
			RequestCameraPermissions();
			yield return null;
		}
		yield break;
	}

	private void RequestCameraPermissions()
	{
		AndroidPermissionsWrapper.Instance.OnRequestPermissionsResultEvent += HandlePermissionRequest;
		AndroidPermissionsWrapper.Instance.RequestPermissions(new string[] { "android.permission.CAMERA" });
	}

	private void RequestStoragePermissions()
	{
		Debug.LogWarning("Requesting storage permissions.");
		AndroidPermissionsWrapper.Instance.OnRequestPermissionsResultEvent += HandleStoragePermissionRequest;
		AndroidPermissionsWrapper.Instance.RequestPermissions(new string[] { "android.permission.READ_EXTERNAL_STORAGE" });
	}

	private void HandleStoragePermissionRequest(string[] permissions, bool[] isGranted)
	{
		// Each handler unsubscribes itself first, so one request yields one response.
		AndroidPermissionsWrapper.Instance.OnRequestPermissionsResultEvent -= HandleStoragePermissionRequest;

		if (WasPermissionGranted("android.permission.READ_EXTERNAL_STORAGE", permissions, isGranted))
		{
			Debug.LogWarning("Has storage permissions.");
			// The flag is read and cleared by LateUpdate on the main thread.
			lock (this)
			{
				_showAlbumOnNextUpdate = true;
			}
		}
	}

	private void HandlePermissionRequest(string[] permissions, bool[] isGranted)
	{
		AndroidPermissionsWrapper.Instance.OnRequestPermissionsResultEvent -= HandlePermissionRequest;

		if (WasPermissionGranted("android.permission.CAMERA", permissions, isGranted))
		{
			// Don't call unity functions in a callback. It will work in the editor, but not on-device.
			lock (this)
			{
				_switchToCameraModeOnNextUpdate = true;
			}
		}
	}

	// Called immediately after all Update functions.
	void LateUpdate()
	{
		
		Boolean switchToCameraMode = false;
		Boolean showAlbum = false;
		lock (this)
		{
			switchToCameraMode = _switchToCameraModeOnNextUpdate;
			_switchToCameraModeOnNextUpdate = false;
			showAlbum = _showAlbumOnNextUpdate;
			_showAlbumOnNextUpdate = false;
		}

		if (switchToCameraMode)
		{
			StartCoroutine (SwitchToCameraModeCoroutine ());
		}

		if (showAlbum)
		{
			StartCoroutine (ShowAlbumCoroutine ());
		}
	}

	/// <summary>
	/// Returns the grant state of the first entry that matches permission, or false if none
	/// matches. For example, permissions {"A","CAMERA"} with isGranted {true,false} gives false for
	/// CAMERA.
	/// </summary>
	Boolean WasPermissionGranted(String permission, String[] permissions, Boolean[] isGranted)
	{
		for(var index = 0; index < permissions.Length; index++)
		{
			var permissionName = permissions[index];
			if (permissionName == permission)
			{
				return isGranted[index];
			}
		}
		return false;
	}

	private IEnumerator ShowAlbumCoroutine()
	{

		// Marks the album as busy, which makes SceneIsIdling false.
		// ImageBackgroundPickedFromPhotoAlbum clears it when a picture arrives.
		mBackgroundController.AlbumPictureIsProcessing = true;

		Vector2 screenPos = Vector2.zero;
		if (mImageAlbumButton != null) {
			var camera = NGUITools.FindCameraForLayer(mImageAlbumButton.gameObject.layer);
			if (camera != null)
			{
				// The album button's screen position is passed to the picker; it stays at zero if
				// no button or camera is found.
				screenPos = camera.WorldToScreenPoint (mImageAlbumButton.transform.position);
			}
		}

		//File picker
		yield return StartCoroutine(GamePluginManager.ShareManager.PhotoAlbumPickImage(screenPos, ImageBackgroundPickedFromPhotoAlbum));

		yield break;
	}

	/// <summary>
	/// Does nothing when no camera device is available. From image mode it flips the images away in
	/// 0.2, clears the preloads, hides the album button and shows the camera switch only where the
	/// controller supports two cameras. The camera background is then brought up by SwitchCamera
	/// over 0.5.
	/// </summary>
	private IEnumerator SwitchToCameraModeCoroutine()
	{

		yield return new WaitForEndOfFrame ();
		if (!TallenorPlatformSpecialSettings.CameraDeviceIsAvailable) {
			yield break;
		}
		Boolean needCleaned = mBackgroundController.CurrBackgroundMode == GamePhotoSceneBgController.BackgroundMode.ImageMode;
		Vector3 eulerAngle = Vector3.zero;
		Vector3 middleEulerAngle = Vector3.zero;
		middleEulerAngle.x = 90;
		mBackgroundController.CurrBackgroundMode = GamePhotoSceneBgController.BackgroundMode.ModeSwitch;
		if (needCleaned) {
			yield return StartCoroutine(mBackgroundController.RotateBackground (mBackgroundController.CurrImageBackgroundTrans, 0.2f, eulerAngle, middleEulerAngle));
			mBackgroundController.CleanPreloadedImageBackground ();
		}
        mModeSwitchButton.IsOn = false;
        mImageAlbumButton.gameObject.SetActive(false);
        if (mBackgroundController.CanSwitchCamera)
        {
            mCameraSwitchButton.gameObject.SetActive(true);
        }
        mBackgroundController.InitCameraBackground ();
		yield return StartCoroutine(mBackgroundController.SwitchCamera(0.5f, true));
		mBackgroundController.CurrBackgroundMode = GamePhotoSceneBgController.BackgroundMode.CameraMode;
        yield break;
    }

	/// <summary>
	/// The tip object is looked up by tag only once and reused afterwards. The non-init branch
	/// stores 0 when the tip is shown and 1 when it is hidden, saves the game record, and applies
	/// the visibility.
	/// </summary>
	private void UpdateMoveBackgroundTips(Boolean bInit, bool bActive = true){
		if (mMoveBackgroundTips == null) {
			mMoveBackgroundTips = GameObject.FindWithTag ("Tips_MoveBackground");
		}

		PlayerPrefs.SetInt ("moveBackgroundTip", 0);

		if (mMoveBackgroundTips == null) {
			return;
		}

		if (bInit) {
			mMoveBackgroundFlags = PlayerPrefs.GetInt ("moveBackgroundTip");
			if (mMoveBackgroundFlags == 1) {
				mMoveBackgroundTips.SetActive (false);
			}

			mMoveBackgroundTips.SetActive (true);
		} else {
			PlayerPrefs.SetInt ("moveBackgroundTip", bActive ? 0 : 1);
			mData.SaveRecord ();
			mMoveBackgroundTips.SetActive (bActive);
		}
	}

	protected override void InitSceneGestureTypes()
	{
		base.InitSceneGestureTypes ();
		// Adds Down, Tap and Swipe to the gestures the base already accepts.
		mValidGestureTypes |= TallenorGestureType.Down;
		mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Swipe;
	}
	
	protected override void InitSceneGestureMaps()
	{
		base.InitSceneGestureMaps ();

		// Registers Pinch with TwoFingerDrag and Swipe with Drag in the base's inferiority map.
		mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new TallenorGestureType[] { TallenorGestureType.TwoFingerDrag});
		mInferiorityGestureMaps.Add(TallenorGestureType.Swipe, new TallenorGestureType[] { TallenorGestureType.Drag});
	}

    /// <summary>
    /// Plays the stand or seat touch reaction depending on the character's current pose.
    /// </summary>
    private void TapPuppyProgress()
    {
        if (mCharacterAnimationPlayer.IsStand)
        {
            StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharaterTouchStand));
        }
        else
        {
            StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharaterTouchSeat));
        }
    }
    protected override Boolean ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {		
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
		// The ray uses Input.mousePosition, not the tap position. A hit on an object tagged
		// Scene_Character_Root plays the touch reaction and skips the focus marker.
		Ray r = mMainCamera.ScreenPointToRay (Input.mousePosition);

		RaycastHit rHitInfo;
		if (Physics.Raycast (r, out rHitInfo) && rHitInfo.transform.tag == "Scene_Character_Root") {
			TapPuppyProgress();
            return true;
		}

        // Otherwise the focus marker is moved to the tap point through the UI camera, shown and
        // played forward. The tap is reported as handled whether or not the marker exists.
        if (mFocusEffectTweenScale != null)
        {
            Camera camera = NGUITools.FindCameraForLayer(mFocusEffectTweenScale.gameObject.layer);
            if (camera != null)
            {
                mFocusEffectTweenScale.gameObject.transform.position = camera.ScreenToWorldPoint(pTapGesture.Position);
            }
            mFocusEffectTweenScale.gameObject.SetActive(true);
            mFocusEffectTweenScale.PlayForward();
        }
        return true;
    }

    /// <summary>
    /// A drag that starts on the character root moves the character, keeping the grab offset. Any
    /// other drag scrolls the background. Only character drags return true.
    /// </summary>
    protected override Boolean ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
			return true;
		}

		switch (pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			{
				GameObject hitObject = TallenorGlobalDefs.PickObject(mMainCamera, pDragGesture.Position, mMainCamera.cullingMask);
				mIsDragCharacter = hitObject == mCharacterRootTrans.gameObject;
				if (mIsDragCharacter) {
					mHitPointPos = TallenorGlobalDefs.GetWorldPos (mMainCamera, pDragGesture.Position, mContentRootTrans.position.z);
					mHitPointOffset = mHitPointPos - mCharacterRootTrans.position;
				}
				else {
					mBackgroundController.OnGestureStartDrag ();
					// The background drag works in background-local space with z zeroed, so only
					// in-plane motion counts.
					mHitPointPos = mBackgroundRootTrans.InverseTransformPoint (TallenorGlobalDefs.GetWorldPos (mMainCamera, pDragGesture.Position, mBackgroundRootTrans.position.z));
					mHitPointPos.z = 0;
				}
				break;
			}
		case ContinuousGesturePhase.Updated:
			{
				if (mIsDragCharacter) {
					mCharacterRootTrans.position = TallenorGlobalDefs.GetWorldPos (mMainCamera, pDragGesture.Position, mContentRootTrans.position.z) - mHitPointOffset;
				} 
				else {
					Vector3 hitPointPos = mBackgroundRootTrans.InverseTransformPoint (TallenorGlobalDefs.GetWorldPos (mMainCamera, pDragGesture.Position, mBackgroundRootTrans.position.z));
					hitPointPos.z = 0;
					// Pinning y to the start value leaves only horizontal motion. For example, a
					// previous x of 1.0 and a new x of 1.3 pass (0.3,0,0) to the controller. The
					// step is measured from the last update, not from the start.
					hitPointPos.y = mHitPointPos.y;
					mHitPointOffset = hitPointPos - mHitPointPos;
					mHitPointPos = hitPointPos;
					mBackgroundController.OnGestureDraging (mHitPointOffset);
				}
				break;
			}
		case ContinuousGesturePhase.Ended:
			{
				if (mIsDragCharacter) {
					mGameMainController.GesturePromptGestureUsed (SceneId, TallenorGestureType.Drag);
				} else {
					mGameMainController.GesturePromptGestureUsed (SceneId, TallenorGestureType.Drag);
					mBackgroundController.OnGestureEndDrag ();
					// Ending a background drag stores the tip as dismissed and hides it.
					UpdateMoveBackgroundTips (false, false);
				}
				break;
			}
		}
		return mIsDragCharacter;    
    }

    protected override Boolean ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
        if (base.ProcessScenePinchAfterBase(pPinchGesture))
        {
            return true;
        }

        switch (pPinchGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                {
                    // The grab point takes the content root's x. Because the point and the offset
                    // are both fixed when the pinch starts, each update puts the character root
                    // back at its starting position while only the scale changes.
                    mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pPinchGesture.Position, mCharacterRootTrans.position.z);
                    mHitPointPos.x = mContentRootTrans.position.x;
                    mHitPointOffset = mHitPointPos - mCharacterRootTrans.position;
                    break;
                }
            case ContinuousGesturePhase.Updated:
                {
                    // Scale moves by 0.8 percent per unit of pinch delta and is clamped to 0.1 to
                    // 1.0. For example, 0.8 with delta 25 gives 0.96, and delta 50 gives 1.12,
                    // clamped to 1.0.
                    var scale = Mathf.Clamp(mCharacterRootTrans.localScale.x * (1.0f + pPinchGesture.Delta * 0.008f), 0.1f,1.0f);
					mCharacterRootTrans.localScale = Vector3.one * scale;
					mCharacterRootTrans.position = mHitPointPos - mHitPointOffset;
                    break;
                }
            case ContinuousGesturePhase.Ended:
                {
                    mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);
                    break;
                }
        }

        return true;
    }

    protected override Boolean ProcessSceneSwipeAfterBase(SwipeGesture pSwipeGesture)
    {
        if (base.ProcessSceneSwipeAfterBase(pSwipeGesture))
        {
            return true;
        }

        // Only swipes that start on the background root, and not during a character drag, are
        // taken. Left and right go to the controller; up and down are consumed with no effect.
        GameObject hitObject = TallenorGlobalDefs.PickObject(mMainCamera, pSwipeGesture.StartPosition, mMainCamera.cullingMask);

		if (hitObject != mMainController.SceneBackgroundRootTrans.gameObject) {
			return false;
		}

        if (mIsDragCharacter){
			return false;
		}

		switch (pSwipeGesture.Direction){
        case FingerGestures.SwipeDirection.Left:
        case FingerGestures.SwipeDirection.Right:
            mBackgroundController.OnGestureSwip(mMainCamera, pSwipeGesture);
            break;
        case FingerGestures.SwipeDirection.Up:
		case FingerGestures.SwipeDirection.Down:
            break;
        }

        return true;
    }

    protected override Boolean ProcessSceneTwoFingerDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneTwoFingerDragAfterBase(pDragGesture))
        {
            return true;
        }

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Updated:
				// Turns the character about world Y by half the horizontal movement, with the sign
				// flipped. For example, 40 pixels to the right gives -20 degrees.
				mCharacterTrans.Rotate (0, -pDragGesture.DeltaMove.x / 2f, 0, Space.World);
                anglecount = anglecount + -pDragGesture.DeltaMove.x;
                Debug.Log("angle = " + anglecount);
                break;
            case ContinuousGesturePhase.Ended:
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.TwoFingerDrag);
                break;
        }

        return true;
    }

    protected override Boolean AllowSceneTouch
    {
        // Scene touches need play status, no screenshot in progress, an idle background and the
        // base's consent.
        get { return mSceneStatus == SceneStatus.ScenePlay && !mScreenshotIsProcessing && SceneIsIdling && base.AllowSceneTouch; }

    }

    /// <summary>
    /// Caches the three photo buttons by ID for the mode coroutines. Each cast assumes that ID is
    /// only used on the matching button type.
    /// </summary>
    protected void InitButtonSettings(IGameUIButtonIdentifier pButton)
    {
        GameButtonId buttonId = pButton.ButtonId;

        switch (buttonId)
        {
            case GameButtonId.Photo_CameraSwitch:
                {
                    mCameraSwitchButton = (GameUISpriteIDButton)pButton;
                    break;
                }
            case GameButtonId.Photo_ImageAlbum:
                {
                    mImageAlbumButton = (GameUISpriteIDButton)pButton;
                    break;
                }
            case GameButtonId.Photo_ModeSwitch:
                {
                    mModeSwitchButton = (GameUISwitchSpriteIDButton)pButton;
                    break;
                }
        }
    }

    /// <summary>
    /// IDs not listed here fall through to the base handler. The listed ones are reported handled
    /// even when they do nothing.
    /// </summary>
    protected override Boolean ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        Boolean result = true;

        GameButtonId buttonId = pButton.ButtonId;

        Debug.Log("buttonId:" + buttonId);
        switch (buttonId)
        {
            case GameButtonId.Photo_ModeSwitch:
                {
                    mBackgroundController.StartOpenCamera();
                    break;
                }
            case GameButtonId.Photo_CameraSwitch:
                {
                    StartCoroutine(mBackgroundController.OpenCamera());
                    break;
                }
            case GameButtonId.Photo_ImageAlbum:
                {
                    isNewPhoto = false;
                    updateNewPhotoTipState();
                    SelectImageFromAlbum ();
                    break;
                }
            case GameButtonId.Photo_ImagePrev:
                {
                    mBackgroundController.SelectNextImage(false);
                    break;
                }
            case GameButtonId.Photo_ImageNext:
                {
                    mBackgroundController.SelectNextImage(true);
                    break;
                }
            case GameButtonId.Common_Shoot:
                {
                    // Only one capture runs at a time. mScreenshotIsProcessing blocks touches
                    // until OnScreenshotProcessFinished.
                    if (mGameScreenshotCapture != null)
                    {
                        break;
                    }
                    // The capture prefab is loaded from Resources by the configurable name.
                    GameObject screenshotGameObject = Instantiate(Resources.Load(screenshotCaptureObjectPrefabName)) as GameObject;
                    if (screenshotGameObject != null)
                    {
                        mGameScreenshotCapture = screenshotGameObject.GetComponent<GameScreenshotCapture>();
                        mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;
                        mScreenshotIsProcessing = true;
                    }
                    break;
                }
            case GameButtonId.Common_Back:
                {
                    //退出回到主场景
                    Debug.Log("去主场景");
					SdkManager.Instance.OnInMainSceneShowBigBanner();
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);

                    // Follows the same exit path as the back event once a banner has been
                    // requested.
                    PlayEnd();
                    break;
                }
            case GameButtonId.Common_Effect:
                {
                    TallenorDressController.SharedController.DressShowPhotoSuitEffect();
                    if (mCharacterPhotoEffectBubble)
                    {
                        mCharacterPhotoEffectBubble.Play();
                    }
                    break;
                }
            default:
                result = false;
                break;
        }

        if (!result)
        {
            result = base.ProcessButtonClick(pButton);
        }

        return result;
    }
	
    public void SelectImageFromAlbum()
    {
        LoadMobileImage();
    }

    /// <summary>
    /// Bubble-sorts the UITextures under the background root by ascending local x and returns the
    /// second one, the one just right of the leftmost. It needs at least two textures, or the index
    /// throws.
    /// </summary>
    private UITexture GetDogBackTexture ()
    {
        Transform GOTrans = GameObject.FindWithTag("Scene_Background_Root").transform;

		UITexture[] BGImages = GOTrans.GetComponentsInChildren<UITexture> ();
		//从小到大
		for (int i = 0; i < BGImages.Length - 1; ++i) {
			for (int j = 0; j < BGImages.Length - 1 - i; ++j) {
				if (BGImages [j].transform.localPosition.x > BGImages [j + 1].transform.localPosition.x) {
					UITexture exchangeItem = BGImages [j];
					BGImages [j] = BGImages [j + 1];
					BGImages [j + 1] = exchangeItem;
				}
			}
		}
		Debug.Log ("BGImages[1]" + BGImages [1].name);
        return BGImages[1];
    }
    
    public void LoadMobileImage()  //当使用sdk调用android相册选取图片时
    {
        // The gallery callback starts the load coroutine with the chosen path.
        NativeGallery.Permission permission = NativeGallery.GetImageFromGallery(path =>
        {
            StartCoroutine(LoadImageAsync(path));
        }, string.Empty, "image/*");

        if (permission == NativeGallery.Permission.ShouldAsk)
        {
            // In the ShouldAsk case the null texture leaves the background unchanged.
            SetGreenscreen(null);
        }
        else
        {
            CheckIfPermissionDenied(permission);
        }
    }

    private bool CheckIfPermissionDenied(NativeGallery.Permission perm){
        return perm == NativeGallery.Permission.Denied;
    }

	/// <summary>
	/// Waits two frames, then loads the picked file, with null meaning no image. It releases unused
	/// assets afterwards.
	/// </summary>
	private IEnumerator LoadImageAsync( string path ) {
		yield return null;
		yield return null;
		Texture2D texture = null;
		if ( path != null ) {
			texture = NativeGallery.LoadImageAtPath( path, -1, false, false, false );
		}
		SetGreenscreen( texture );
		Resources.UnloadUnusedAssets();
    }
	
	/// <summary>
	/// Swaps only the texture of the slot chosen by GetDogBackTexture; null leaves it as is.
	/// </summary>
	void SetGreenscreen( Texture2D texture )
	{
        UITexture mbackGroundTemp = GetDogBackTexture();
        if (texture != null)
        {
            mbackGroundTemp.mainTexture = texture;
		} 
    }

    private void ImageBackgroundPickedFromPhotoAlbum(TallenorTextureRefData pTextureData)
    {
        mBackgroundController.SetImage(pTextureData); 
        mBackgroundController.AlbumPictureIsProcessing = false;
    }

    private Boolean CanSwitchCamera
    {
        get { return !String.IsNullOrEmpty(mPluginManager.BackWebCamDeviceName) && !String.IsNullOrEmpty(mPluginManager.ForeWebCamDeviceName); }
	}

    /// <summary>
    /// Clears the capture and its touch block. The new-photo tip appears only when a photo was
    /// saved in image mode.
    /// </summary>
    private void OnScreenshotProcessFinished(Boolean bSaveNewPhoto)
    {
        mGameScreenshotCapture = null;
        mGameMainController.RequestCleanAssets();
        mScreenshotIsProcessing = false;
        if (bSaveNewPhoto && mBackgroundController.CurrBackgroundMode == GamePhotoSceneBgController.BackgroundMode.ImageMode) {
			isNewPhoto = true;
            updateNewPhotoTipState();
        }
    }

    protected override Boolean AllowUITouch
	{
		get { return SceneIsIdling && mSceneStatus == SceneStatus.ScenePlay && !mScreenshotIsProcessing && base.AllowUITouch; }
	}
	
	protected override Boolean IsSceneReadyForInitialization
	{
        // Initialization waits until the background controller reports its first image ready.
        get { return mBackgroundController.BackgroundImageIsUpdated  && base.IsSceneReadyForInitialization; }
	}

	private Boolean SceneIsIdling
	{
		// Not idle while the mode is Non or ModeSwitch, an album pick is pending or the camera is
		// switching. Both touch gates depend on this.
		get { return mBackgroundController.CurrBackgroundMode != GamePhotoSceneBgController.BackgroundMode.Non 
			&& mBackgroundController.CurrBackgroundMode != GamePhotoSceneBgController.BackgroundMode.ModeSwitch 
			&& !mBackgroundController.AlbumPictureIsProcessing && !mBackgroundController.CameraIsSwitching; }
    }

    private void OnFocusEffectFinished()
    {
        if (mFocusEffectTweenScale != null)
        {
            mFocusEffectTweenScale.ResetToBeginning();
            mFocusEffectTweenScale.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the tip when a new photo exists and starts a three-second countdown to hide it.
    /// Otherwise it hides the tip.
    /// </summary>
    private void updateNewPhotoTipState(){
		mNewPhotoTip.SetActive (isNewPhoto);
		if (isNewPhoto) {
			mWaitTipTime = 3;
			StartCoroutine (waitToDisable ());
		} else {
			mNewPhotoTip.SetActive (false);
		}
	}

	/// <summary>
	/// Counts down one second per step. For example, a value of 3 hides the tip after three waits.
	/// </summary>
	IEnumerator waitToDisable() {
		while (mWaitTipTime > 0) {
			mWaitTipTime--;
			yield return new WaitForSeconds (1);
		}
		if (mWaitTipTime <= 0) {
			mNewPhotoTip.SetActive (false);
		}
	}
}
