/*
 * Runs a clinic mini-game in which the player drags tool items from a UI toolbar onto hit targets
 * over a copy of the puppy and finishes eight checks, then gets a fireworks and gift ending and
 * returns to the map. Init registers a single shared instance, InitContent and InitUI look up
 * scene objects by name and wire the drag and button events, and PlayStart spawns a dressed copy
 * of the character and picks a random broken-bone layout. While an item is dragged, OnItemDragDorp
 * linecasts from a tool-specific offset to find a GameClinicSickItemData of the matching type, and
 * StartToolEventProcess then animates the tool, raises the completion counters and starts
 * StartEndGameProgress at eight. The shared flags pIsProgressing, pIsDragEnd and pIsNotResume keep
 * the drag callbacks, these coroutines and the X-ray and magnifier popups from undoing each
 * other's item resets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using RenreRia.GlobalCommon;

[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameClinicSceneManager : GameStatusSceneManagerBase
{
	/// <summary>
	/// Play is the only state in which AllowUITouch can be true; None makes button clicks and drag
	/// releases do nothing; PlayingAni is set only while playItemsAni runs.
	/// </summary>
	private enum PlayStatus{
		None = 0,
		Play = 1,
		PlayingAni = 2,
	}

	/// <summary>
	/// Holds the default None until PlayStart sets Play; PlayEnd and StartEndGameProgress return it
	/// to None.
	/// </summary>
	private PlayStatus mPlayStatus; 

	#region public
	/// <summary>
	/// Star budget for each tool, spent by GetStarCount: every positive draw is subtracted from the
	/// matching field, so PlayStar keeps sending stars for a finished tool until its budget yields
	/// no positive draw. These are public, so values set on the component replace these defaults.
	/// </summary>
	public int ClipsValue = 14;
	
	public int DrugSprayValue = 14;
	
	public int HeartbeatValue = 8;
	
	public int MagnifierValue = 20;
	
	public int MedicationVaule = 8;
	
	public int SyringesValue = 8;
	
	public int ThermometerValue = 8;
	
	public int XrayMachineVaule = 20;
	#endregion
	TallenorRoleIdleAnimationPlayer mTallenorAnimationPlayer;
	/// <summary>
	/// Holds the first instance that ran Init; any later instance destroys its own component in
	/// Init, so ClinicSharedController keeps returning the first.
	/// </summary>
	static GameClinicSceneManager clinicShareController = null;

	private GameObject mClinicToolsParentObj;
	private GameObject mClinicToolsShieldObj;
	private GameObject mClinicPlateObj;
	private GameObject mHeartBeatParentObj;
	private UIPanel mXRayBonesPanel;
	private Transform mXRayMachineTrans;
	private GameObject mSpliceBoneGameParentObj;
	private GameUIDragDropItem mXRayMachineItem;
	/// <summary>
	/// Target and tool of the X-ray check, kept so XRayMessionCompleteEvent can finish the check
	/// after the splice popup, outside the drag callback.
	/// </summary>
	private GameClinicSickItemData mXRayCheckData;
	private Transform mMagnifierCameraTrans;
	private Transform mMagnifierTrans;
	private Camera mUICamera;
	private GameObject mMagnifierPlateParentObj;
	private GameUIDragDropItem mMagnifierItem;
	/// <summary>
	/// Target of the magnifier check, kept so MagnifierKillBugsProgress can finish it once enough
	/// bugs are killed.
	/// </summary>
	private GameClinicSickItemData mMagnifierCheckData;
	private GameAnimPlayerController mCharacterAnimPlayerController;
	private GameHospitalCureListData mClinicListData;
	private GameObject mCheckListButton;
	private ParticleSystem[] mSmallParticles;
	/// <summary>
	/// mSmallIndex, mBigIndex and mSpliceIndex are round-robin positions into the three particle
	/// pools; PlayMessionCompleteParticleEffect wraps each one back to 0 when it reaches the pool
	/// length.
	/// </summary>
	private int mSmallIndex;
	private ParticleSystem[] mBigParticles;
	private int mBigIndex;
	private ParticleSystem[] mSpliceBoneParticles;
	private int mSpliceIndex;
	public GameObject mGetGiftPrefab;
	/// <summary>
	/// World position of the main camera before InitContent moves it, so CleanContent can put the
	/// camera back.
	/// </summary>
	private Vector3 recordCameraPos;
	public GameObject mPuppyDollPrefab;
	public GameObject mFireWorkPrefab;
	private UIAtlas mClinicAtlas;
	private ParticleSystem mFinishedParitlce;
	/// <summary>
	/// Set for the one second TapPuppyProgress runs, so taps within that second are dropped.
	/// </summary>
	private bool pIsTapping;
	/// <summary>
	/// Edge flag for TapPuppy: set on the first frame with a touch and cleared when no touch
	/// remains, so a held finger counts as one tap.
	/// </summary>
	private bool pIsTouch;
	/// <summary>
	/// True while a tool action runs; it blocks new hits, puppy taps and the normal release reset,
	/// and a release in that time only sets pIsDragEnd.
	/// </summary>
	private bool pIsProgressing;
	/// <summary>
	/// Records that the finger was lifted while pIsProgressing was set, so StartToolEventProcess
	/// and the popup close handlers restore the item themselves.
	/// </summary>
	private bool pIsDragEnd;
	/// <summary>
	/// Set when a drag starts; OnItemPressed reads it on release to keep the enlarged scale after a
	/// drag, then clears it.
	/// </summary>
	private bool pIsDraged;
	/// <summary>
	/// Set when a popup closes and resets the magnifier or X-ray button, so a later release does
	/// not reset it a second time; cleared at the next drag start, or at popup close when the
	/// finger was already up.
	/// </summary>
	private bool pIsNotResume;
	/// <summary>
	/// True while the bug or splice-bone popup is shown; TapPuppy ignores touches then.
	/// </summary>
	private bool IsShowPop;

	// Use this for initialization
	protected override void Init ()
	{
		// base.Init runs before the duplicate check, so a second instance still runs the base
		// setup before removing its component.
		base.Init ();
		if (clinicShareController != null){
			Destroy(this);
			return;
		}
		clinicShareController=this;
		// Stays false until CreatePuppyProgress has dressed the copy of the character, which then
		// sets it true.
		mGameMainController.CopyDressStartPrepared = false;
		mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
		mCharacterTrans = mGameMainController.SceneCharacterTrans;
        mDressController = RenreRia.DressOrganization.TallenorDressController.SharedController;
		mData = GameData.SharedData;
		// Random.Range with int bounds excludes the upper bound, so each of the three entries is 0
		// or 1.
		ThornRandomType = new int[]{Random.Range(0, 2), Random.Range(0, 2), Random.Range(0, 2)};
	}



	/// <summary>
	/// Null until the first instance runs Init.
	/// </summary>
	public static GameClinicSceneManager ClinicSharedController
	{
		get
		{
			return clinicShareController;
		}
	}
	
	protected override void Clean ()
	{
		base.Clean ();
	}
	
	protected override void InitSceneGestureTypes ()
	{
		base.InitSceneGestureTypes ();
	}
	
	protected override void InitContent ()
	{
		base.InitContent ();
        // Turns the character 90 degrees about Y and puts the camera at a fixed local position
        // after saving its world position. Disabling the root collider keeps it out of the tap
        // raycasts, which only react to the copy's capsule collider added in CreatePuppyProgress.
        mCharacterTrans.localEulerAngles = Vector3.up * 90f;
        recordCameraPos = mMainCamera.transform.position;
        mMainCamera.transform.localPosition = new Vector3(0.01f, 0.37f, 1.267f);
		mCharacterRootTrans.GetComponent<Collider>().enabled = false;
		// Played by SingleMessionCompleteEvent for every finished check.
		mFinishedParitlce = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
	}
	
	protected override void CleanContent ()
	{
        // Undoes InitContent and CreatePuppyProgress: the camera goes back, the dress controller
        // is pointed at the real character again before the copy's dress is cleaned, the copy is
        // destroyed and the hidden original is shown again with rotation and collider restored.
        mMainCamera.transform.position = recordCameraPos;
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
        mDressController.CleanDressCharacter(mCharacterAnimPlayerController.transform);
		Destroy(mCharacterAnimPlayerController.gameObject);
		
		mCharacterTrans.gameObject.SetActive(true);
		mCharacterTrans.localEulerAngles = Vector3.zero;
		mCharacterRootTrans.GetComponent<Collider>().enabled = true;
		
		mClinicToolsParentObj = null;
		mClinicToolsShieldObj = null;
		mClinicPlateObj = null;
		
		mHeartBeatParentObj = null;
		
		mXRayBonesPanel = null;
		mXRayMachineTrans = null;
		mSpliceBoneGameParentObj = null;
		
		mXRayMachineItem = null;
		mXRayCheckData = null;
		
		mMagnifierCameraTrans = null;
		mMagnifierTrans = null;
		mUICamera = null;
		mMagnifierPlateParentObj = null;
		
		mMagnifierItem = null;
		mMagnifierCheckData = null;
		
		mCharacterAnimPlayerController = null;
		mClinicListData = null;
		
		mCheckListButton = null;

        // These loops read Length, so the three pools must have been filled by InitUI before
        // CleanContent runs.
        for (int i = 0; i < mSmallParticles.Length; i++)
			mSmallParticles[i] = null;
		mSmallParticles = null;
        for (int i = 0; i < mBigParticles.Length; i++)
			mBigParticles[i] = null;
		mBigParticles = null;
        for (int i = 0; i < mSpliceBoneParticles.Length; i++)
			mSpliceBoneParticles[i] = null;
		mSpliceBoneParticles = null;
		
		mGetGiftPrefab = null;
		mPuppyDollPrefab = null;
		mFireWorkPrefab = null;
		
		mFinishedParitlce = null;
		mClinicToolsParentObj = null;
		// Unloads the clinic atlas texture that InitUI took from the plate sprite.
		Resources.UnloadAsset(mClinicAtlas.texture);
		mClinicAtlas = null;    
		base.CleanContent ();
	}
	
	protected override void InitUI ()
	{
		base.InitUI ();
		
		// Every sprite ID button and drag item under the UI root gets this manager's handlers, and
		// CleanUI removes the same click, press and drag handlers. The Main_Start button is kept
		// because SetToolsShieldStatus toggles its collider.
		GameUISpriteIDButton[] idBtns = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (var idBtn in idBtns)
		{
            idBtn.onWidgetClicked += OnSpriteButtonClicked;
            idBtn.onWidgetPressed += OnSpriteButtonPressed;
			if (idBtn.buttonId == GameButtonId.Main_Start)
				mCheckListButton = idBtn.gameObject;
		}
		
		GameUIDragDropItem[] dragItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		foreach (var dragItem in dragItems)
		{
			dragItem.onDragDorpItemStart += OnItemDragDropItemStart;
			dragItem.onDragDorpItem += OnItemDragDorp;
			dragItem.onDragDorpItemRelease += OnItemDragDropRelease;
			// The press listener is set by assignment, replacing any onPress already on that
			// object.
			UIEventListener.Get(dragItem.gameObject).onPress = OnItemPressed;
		}
		
		mUICamera = mUiRootTrans.GetComponentInParent<Camera>();
		mClinicToolsParentObj = GameObject.Find("UI - Obj - Foods");
		mClinicToolsShieldObj = GameObject.Find("ToolsShield");
		// SetToolsShieldStatus uses mCheckListButton, so the Main_Start button must have been
		// found in the loop above before this call.
		SetToolsShieldStatus(false);
		mClinicPlateObj = GameObject.Find("Sprite_Plate");
		mClinicAtlas = mClinicPlateObj.GetComponent<UISprite>().atlas;
		
		// Pools of effects for PlayMessionCompleteParticleEffect: group 0 uses the small pool,
		// group 1 the big pool and group 2 the splice-bone pool.
		mSmallParticles = GameObject.Find("SmallCompleteParticles").GetComponentsInChildren<ParticleSystem>();
		mBigParticles = GameObject.Find("BigCompleteParticles").GetComponentsInChildren<ParticleSystem>();
		mSpliceBoneParticles = GameObject.Find("SpliceBoneParticle").GetComponentsInChildren<ParticleSystem>();
		
		// The bones panel's clipOffset is moved with the X-ray machine so the clipped bone view
		// follows it; it is parked at (1000, 1000) when the machine is put away.
		mXRayBonesPanel = GameObject.Find("Panel_Bones").GetComponent<UIPanel>();
		mXRayMachineTrans = GameObject.Find("XRayMachineParent").transform;
		// The X-ray machine, the magnifier and its camera start hidden; OnItemDragDropItemStart
		// shows them when their tool is picked up.
		mXRayMachineTrans.gameObject.SetActive(false);
		
		mMagnifierTrans = GameObject.Find("Magnifier_Parent").transform;
		mMagnifierTrans.gameObject.SetActive(false);
		mMagnifierCameraTrans = GameObject.Find("CameraMagnifier").transform;
		mMagnifierCameraTrans.gameObject.SetActive(false);
		mMagnifierPlateParentObj = GameObject.Find("magnigier_Bugs_parent");
		
		// Samples the centre pixel of the puppy body texture and tints the skin background with
		// it. For a 512 by 256 texture it reads pixel (256, 128). GetPixel needs the texture to be
		// readable.
		Material puppyMaterial = GameObject.Find("character_body_001").GetComponent<Renderer>().material;
		Texture2D puppyTex = (Texture2D)puppyMaterial.mainTexture;
		Color purColor = puppyTex.GetPixel((int)((float)puppyTex.width / 2), (int)((float)puppyTex.height / 2));
		UITexture bgSkinTex = GameObject.Find("Texture_Skin").GetComponentInChildren<UITexture>();
		bgSkinTex.color = purColor;
		mMagnifierPlateParentObj.SetActive(false);
		// One of the three Sprite_Magcheck_ objects, chosen at random, stays active and the other
		// two are turned off. GameObject.Find returns only active objects, so all three must be
		// active at this point.
		int ranomRealBug = Random.Range(0, 3);
		for ( int i = 0; i < 3; i++){
			if (i != ranomRealBug) GameObject.Find("Sprite_Magcheck_" + i.ToString()).SetActive(false);
		}
		
		mClinicListData = FindObjectOfType<GameHospitalCureListData>();


        mUiPromptPanel = GameObject.FindWithTag("UIPanel_FeedPrompt");
	}
	
	protected override void CleanUI ()
	{
        GameUISpriteIDButton[] idBtns = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var idBtn in idBtns)
        {
            idBtn.onWidgetClicked -= OnSpriteButtonClicked;
            idBtn.onWidgetPressed -= OnSpriteButtonPressed;
        }

        GameUIDragDropItem[] dragItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (var dragItem in dragItems)
        {
            dragItem.onDragDorpItemStart -= OnItemDragDropItemStart;
            dragItem.onDragDorpItem -= OnItemDragDorp;
            dragItem.onDragDorpItemRelease -= OnItemDragDropRelease;
        }

		base.CleanUI ();
	}

	protected override void PlayStart ()
	{
		base.PlayStart ();
		// Play has to be set here because AllowUITouch and ProcessButtonClick reject input while
		// the status is None.
		mPlayStatus = PlayStatus.Play;
		StartCoroutine(CreatePuppyProgress());
	}

	protected override void PlayUpdate ()
	{
		base.PlayUpdate ();
		// Q starts the end sequence at once. W loads a new SpliceBonesParent_ prefab with a random
		// index from 0 to 2, parents it hidden under the centre anchor and makes it the current
		// splice-bone popup.
		if (Input.GetKeyDown(KeyCode.Q))
		{
			StartCoroutine(StartEndGameProgress());
		}
		if (Input.GetKeyDown(KeyCode.W))
		{
			string pSpliceSourceName = "SpliceBonesParent_" + Random.Range(0, 3).ToString();
			mSpliceBoneGameParentObj = Instantiate(Resources.Load(pSpliceSourceName, typeof(GameObject))) as GameObject;
			mSpliceBoneGameParentObj.transform.parent = GameObject.Find("Anchor (Center)").transform;
			mSpliceBoneGameParentObj.transform.localPosition = Vector3.zero;
			mSpliceBoneGameParentObj.transform.localScale = Vector3.one;
			mSpliceBoneGameParentObj.SetActive(false);
		}
		// Puppy taps are polled here every frame in addition to the gesture path in
		// ProcessSceneTapAfterBase.
		TapPuppy();
	}
	
	protected override void PlayEnd ()
	{
		// Status goes to None before base.PlayEnd, so drag releases and button clicks during the
		// exit do nothing.
		mPlayStatus = PlayStatus.None;
		base.PlayEnd ();
	}
	
	/// <summary>
	/// Back closes the topmost layer only: anything the base handles, then the cure list, then the
	/// splice-bone popup, then the bug popup; with none open it switches to the map.
	/// mSpliceBoneGameParentObj is only set at the end of CreatePuppyProgress.
	/// </summary>
	public override bool ProcessBackEvent ()
	{
		if (base.ProcessBackEvent ())
			return true;
		
		if (mClinicListData.IsCheckListShow)
		{
			mClinicListData.ShowOrHideCureList(false);
			return true;
		}
		if (mSpliceBoneGameParentObj.activeSelf)
		{
			ShowOrHideSpliceBoneGame(false);
			return true;
		}
		
		if(mMagnifierPlateParentObj.activeSelf)
		{
			ShowOrHideKillBugGameObj(false);
			return true;
		}
		
		GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
		PlayEnd();
		return true;
	}
	
	/// <summary>
	/// Makes the playable puppy: a clone of the doll prefab at the character's pose gets the
	/// current dress, and the coroutine waits frame by frame until every style item is ready. The
	/// original is then hidden, and a frame later the idle player is removed and a capsule collider
	/// and animation controller are added. Only after the scene transition ends is the broken-bone
	/// index drawn; it picks both the visible Sprite_BreakBone_ and the SpliceBonesParent_ prefab.
	/// For index 2, Sprite_BreakBone_2 stays and SpliceBonesParent_2 is loaded.
	/// </summary>
	private IEnumerator CreatePuppyProgress()
	{
		GameObject pObj = Instantiate(mPuppyDollPrefab, mCharacterTrans.position, mCharacterTrans.rotation);
        mDressController.SetDressCharacter(pObj.transform, mData.CharacterRootBoneName);
        while (!mDressController.AllWillAddedStyleItemsIsReady) yield return new WaitForEndOfFrame();
        mDressController.UpdateStyleItems();
		
		mCharacterTrans.gameObject.SetActive(false);
		pObj.GetComponent<Animation>().playAutomatically = false;
		pObj.GetComponent<Animation>().Stop();
		
		yield return new WaitForEndOfFrame();
		TallenorRoleIdleAnimationPlayer pPlayer = pObj.GetComponent<TallenorRoleIdleAnimationPlayer>();
		if (pPlayer != null) Destroy(pPlayer);
		// Both tap paths raycast against this capsule; the root collider was disabled in
		// InitContent.
		CapsuleCollider pCapCollider = pObj.AddComponent<CapsuleCollider>();
		pCapCollider.center = new Vector3(0, 0.27f, 0.05f);
		pCapCollider.radius = 0.25f;
		pCapCollider.height = 0.6f;
		mCharacterAnimPlayerController = pObj.AddComponent<GameAnimPlayerController>();
		mCharacterAnimPlayerController.InitAnimationCompoment(pObj.transform);
		mCharacterAnimPlayerController.PlayCharacterAnim(GameCharacterAnimType.Clinic_idle, WrapMode.Loop);
        // Tells the main controller that the dressed copy is ready.
        mGameMainController.CopyDressStartPrepared = true;
        while (!mGameMainController.SceneSwitchTransitionFinished)
            yield return new WaitForEndOfFrame();
		int pRandomBreakBoneIndex = Random.Range(0, 3);
		for ( int i = 0; i < 3; i++){
			if (i != pRandomBreakBoneIndex) GameObject.Find("Sprite_BreakBone_" + i.ToString()).SetActive(false);
		}
		string pSpliceSourceName = "SpliceBonesParent_" + pRandomBreakBoneIndex.ToString();
		mSpliceBoneGameParentObj = Instantiate(Resources.Load(pSpliceSourceName, typeof(GameObject))) as GameObject;
		mSpliceBoneGameParentObj.transform.parent = GameObject.Find("Anchor (Center)").transform;
		mSpliceBoneGameParentObj.transform.localPosition = Vector3.zero;
		mSpliceBoneGameParentObj.transform.localScale = Vector3.one;
		mSpliceBoneGameParentObj.SetActive(false);
        yield break;
	}
	
	/// <summary>
	/// A hit on the puppy copy starts the tap animation, but the method still returns false, so the
	/// tap is not consumed. No raycast is made while a tool action is in progress.
	/// </summary>
	protected override bool ProcessSceneTapAfterBase (TapGesture pTapGesture)
	{
        Debug.LogWarning("aaaa ");
        if (base.ProcessSceneTapAfterBase (pTapGesture)) return true;
		if (pIsProgressing) return false;
		Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit pRayHit;
		if (Physics.Raycast(pRay, out pRayHit))
		{
			if (pRayHit.transform == mCharacterAnimPlayerController.transform)
            {
				StartCoroutine(TapPuppyProgress(pRayHit.point));
            }
		}
		
		return false;
	}
	
	/// <summary>
	/// The pIsTapping gate drops calls that come within the one second after a tap, so the tap
	/// animation queue is not restarted over and over.
	/// </summary>
	private IEnumerator TapPuppyProgress(Vector3 pHitPos)
	{
		if (pIsTapping) yield break;
		pIsTapping = true;
		mCharacterAnimPlayerController.PlayCharacterAnimsQueue(GameCharacterAnimType.Clinic_TapPuppy, GameCharacterAnimType.Clinic_idle, true, AnimListPlayMode.RandomList);
		yield return new WaitForSeconds(1f);
		pIsTapping = false;
		yield break;
	}
	
	private bool IsDragNearCharacter()
	{
		return false;
	}

	/// <summary>
	/// On press the item grows to 1.1 and any enabled tooltip shows a finger hint at the item. On
	/// release the scale goes back to 1 only if no action is running and no drag happened, since
	/// the drag and action code manage scale themselves.
	/// </summary>
	protected void OnItemPressed(GameObject pObj, bool pIsPress)
	{
		TweenRotation pTween = pObj.GetComponent<TweenRotation>();
		if (pTween != null)
		{
			pTween.enabled = false;
			pTween.transform.Rotate(Vector3.zero);
		}
		
		GameUIDragDropItem pItem = pObj.GetComponent<GameUIDragDropItem>();
		if (pIsPress)
		{
			pItem.transform.localScale = Vector3.one * 1.1f;
			
			if (pItem.SelfToolTipController != null && pItem.SelfToolTipController.enabled)
			{
				pItem.SelfToolTipController.ShowOrStopTips(true);
				pItem.SelfToolTipController.StartFingerTip(pObj.transform.position);
			}
		}
		else
		{
			if (!pIsProgressing && !pIsDraged) 
				pItem.transform.localScale = Vector3.one;
			if (pItem.SelfToolTipController != null && pItem.SelfToolTipController.enabled)
				pItem.SelfToolTipController.ShowOrStopTips(false);
			
			pIsDraged = false;
		}
	}
	
	/// <summary>
	/// Starts a drag: the item grows, its collider is turned off so the linecasts in
	/// OnItemDragDorp, which pass through the item, reach the target beneath, and the shield goes
	/// on, which turns off the checklist button. The stethoscope and X-ray sprites are cleared so
	/// the effect object or machine shows instead. The spray starts particles and looping audio.
	/// The magnifier lens is placed at local offset (-50, 50) from the item, and the machine's
	/// local x and y become the bones panel clip offset.
	/// </summary>
	protected void OnItemDragDropItemStart(GameUIDragDropItem pItem)
	{
		if(!AllowUITouch) return ;
        this.pIsDraged = true;
        this.pIsNotResume = false;
        pItem.transform.localScale = Vector3.one * 1.1f;
		pItem.GetComponent<Collider>().enabled = false;
        SetToolsShieldStatus(true);
		pItem.SelfChangeUIDepth.ChangeUIDepth(true);
		pIsDragEnd = false;
		switch (pItem.mItemId)
		{
		case GameItemId.Clinic_Heartbeat: 
			pItem.SelfUISprite.spriteName = string.Empty;
			pItem.childEffectObj.SetActive(true);
		break;
		case GameItemId.Clinic_DrugSpray: 
            pItem.transform.localEulerAngles = Vector3.one;
			pItem.SelfParticleSystem.Play();
			PlayTargetEffectAudio(GameAudioClipType.Clinic_SprayWorkAudioClip, true, false);
		break;
		case GameItemId.Clinic_Magnifier: 
            pItem.SelfUISprite.spriteName = string.Empty;
			mMagnifierTrans.gameObject.SetActive(true);
            mMagnifierTrans.position = pItem.transform.TransformPoint(new Vector3(-50f, 50f, 0f));
			mMagnifierCameraTrans.gameObject.SetActive(true);
			SetMagnifierCameraTrans(mMagnifierTrans.position);
			mMagnifierItem = pItem;
		break;
		case GameItemId.Clinic_XrayMachine: 
            pItem.SelfUISprite.spriteName = string.Empty;
			mXRayMachineTrans.gameObject.SetActive(true);
			mXRayMachineTrans.position = pItem.transform.position;
            Vector2 pOffset = new Vector2(mXRayMachineTrans.localPosition.x, mXRayMachineTrans.localPosition.y);
			mXRayBonesPanel.clipOffset = pOffset;
			mXRayMachineItem = pItem;
			PlayTargetEffectAudio(GameAudioClipType.Clinic_XRayMoveAudioClip, true, false);
		break;
		}
	}
	
	/// <summary>
	/// Runs on each drag update. mCurSelectItem is set before the guards, and items with status 2
	/// are ignored. Each tool linecasts from local z -1 to +1 at its own offset, such as (-60, 60)
	/// for the thermometer, and reacts only when the hit object has GameClinicSickItemData of the
	/// matching check type. A match sets pIsProgressing, marks the item as colliding, sets status 2
	/// and starts the tool's coroutine.
	/// </summary>
	protected void OnItemDragDorp(GameUIDragDropItem pItem)
	{
        this.mCurSelectItem = pItem;
		if(!AllowUITouch) return ;
		if (pIsProgressing) return ;
		if (pItem.SelfMessionStatus == 2) return ;
        StartCoroutine(HidePrompt());
		AllowShowPrompt = false;
        Vector3 pStart = pItem.transform.TransformPoint(new Vector3( 0, 0, -1));
        Vector3 pEnd = pItem.transform.TransformPoint(new Vector3( 0, 0, 1));
		switch (pItem.mItemId) {
		case GameItemId.Clinic_Thermometer: 
			pStart = pItem.transform.TransformPoint(new Vector3(-60, 60, -1));
			pEnd = pItem.transform.TransformPoint(new Vector3(-60, 60, 1));
            RaycastHit pThermometerHit;
			if (Physics.Linecast(pStart, pEnd, out pThermometerHit))
            {
				GameClinicSickItemData pThermometerCheckData = pThermometerHit.transform.GetComponent<GameClinicSickItemData>();
				if (pThermometerCheckData != null && pThermometerCheckData.selfItemType == PlayCheckItemType.Clinic_ThermometerCheck)
				{
					pIsProgressing = true;
					pItem.IsCollision = true;
					pItem.SelfMessionStatus = 2;
					StartCoroutine(StartToolEventProcess(pItem, pThermometerCheckData));
				}
			}
		break;
		case GameItemId.Clinic_Syringes: 
			pStart = pItem.transform.TransformPoint(new Vector3(-20, -20, -1));
			pEnd = pItem.transform.TransformPoint(new Vector3(-20, -20, 1));
            RaycastHit pSyrInfo;
            if (Physics.Linecast(pStart, pEnd, out pSyrInfo))
			{
                GameClinicSickItemData pSyringesCheckData = pSyrInfo.transform.GetComponent<GameClinicSickItemData>();
                if (pSyringesCheckData != null && pSyringesCheckData.selfItemType == PlayCheckItemType.Clinic_SyringesCheck)
				{
					pIsProgressing = true;
					pItem.IsCollision = true;
					pItem.SelfMessionStatus = 2;
					StartCoroutine(StartToolEventProcess(pItem, pSyringesCheckData));
				}
			}
		break;
		case GameItemId.Clinic_Heartbeat: 
			pStart = pItem.transform.TransformPoint(new Vector3(0, 50, -1));
			pEnd = pItem.transform.TransformPoint(new Vector3(0, 50, 1));
            RaycastHit pHearBeatHit;
			if (Physics.Linecast(pStart, pEnd, out pHearBeatHit))
            {
				GameClinicSickItemData pHeartBeatCheckData = pHearBeatHit.transform.GetComponent<GameClinicSickItemData>();
				if (pHeartBeatCheckData != null && pHeartBeatCheckData.selfItemType == PlayCheckItemType.Clinic_HeartBeatCheck)
				{
					pIsProgressing = true;
					pItem.IsCollision = true;
					pItem.SelfMessionStatus = 2;
					StartCoroutine(StartToolEventProcess(pItem, pHeartBeatCheckData));
				}
			}
		break;
		case GameItemId.Clinic_Medication: 
			pStart = pItem.transform.TransformPoint(new Vector3(0, 0, -1));
			pEnd = pItem.transform.TransformPoint(new Vector3(0, 0, 1));
            RaycastHit pMedInfo;
			if (Physics.Linecast(pStart, pEnd, out pMedInfo))
            {
                GameClinicSickItemData pMedicineCheckData = pMedInfo.transform.GetComponent<GameClinicSickItemData>();
                if (pMedicineCheckData != null && pMedicineCheckData.selfItemType == PlayCheckItemType.Clinic_MedicineCheck)
				{
					pIsProgressing = true;
					pItem.IsCollision = true;
					pItem.SelfMessionStatus = 2;
					StartCoroutine(StartToolEventProcess(pItem, pMedicineCheckData));
				}
			}
		break;
		// Clips work in two steps without setting pIsProgressing, so the drag goes on: with status
		// 0 a thorn hit picks up the thorn, sets status 1 and slides the plate in; with status 1 a
		// plate hit sets status 2 and drops it.
		case GameItemId.Clinic_Clips: 
			pStart = pItem.transform.TransformPoint(new Vector3(-20, -50, -1));
			pEnd = pItem.transform.TransformPoint(new Vector3(-20, -50, 1));
            RaycastHit pClipInfo;
			if (Physics.Linecast(pStart, pEnd, out pClipInfo))
            {
				GameClinicSickItemData pThornCheckData = pClipInfo.transform.GetComponent<GameClinicSickItemData>();
				if (pItem.SelfMessionStatus == 0) 
				{
					if (pThornCheckData != null && pThornCheckData.selfItemType == PlayCheckItemType.Clinic_ThornCheck)
					{
						mCurThornSickItem = pThornCheckData;
						pItem.SelfMessionStatus = 1;
						ShowOrHidePlate(true);
						StartCoroutine(StartToolEventProcess(pItem, pThornCheckData));
					}
				}
				else if ( pItem.SelfMessionStatus == 1)
				{
					if (pThornCheckData != null && pThornCheckData.selfItemType == PlayCheckItemType.Clinic_PlateCheck)
					{
						pItem.SelfMessionStatus = 2;
						StartCoroutine(StartToolEventProcess(pItem, pThornCheckData));
					}
				}
			}
		break;
		// The spray has no status change; each drag update over a scar calls
		// ClearScarAndHurtProgress, which fades the scar a little per frame. The line runs from
		// local z -20 to 20 rather than -1 to 1.
		case GameItemId.Clinic_DrugSpray: 
			pStart = pItem.transform.TransformPoint(new Vector3(-50, 50, -20));
			pEnd = pItem.transform.TransformPoint(new Vector3(-50, 50, 20));
				Debug.DrawLine(pStart, pEnd, Color.red);
            RaycastHit pSprayHit;
			if (Physics.Linecast(pStart, pEnd, out pSprayHit))
            {
				GameClinicSickItemData pScarCheckData = pSprayHit.transform.GetComponent<GameClinicSickItemData>();
				if (pScarCheckData != null && pScarCheckData.selfItemType == PlayCheckItemType.Clinic_ScarCheck)
				{
					ClearScarAndHurtProgress(pItem, pScarCheckData);
				}
			}
		break;
		// The lens follows the item at offset (-50, 50) and the magnifier camera is re-aimed every
		// update; the linecast starts at the lens, not at the item.
		case GameItemId.Clinic_Magnifier: 
			mMagnifierTrans.position = pItem.transform.TransformPoint(new Vector3(-50, 50, 0));
			SetMagnifierCameraTrans(mMagnifierTrans.position);
			pStart = mMagnifierTrans.TransformPoint(new Vector3( 0, 0, -20));
			pEnd = mMagnifierTrans.TransformPoint(new Vector3( 0, 0, 20));
            RaycastHit pMagHit;
			if (Physics.Linecast(pStart, pEnd, out pMagHit))
            {
                GameClinicSickItemData pMagCheckData = pMagHit.transform.GetComponent<GameClinicSickItemData>();
                if (pMagCheckData != null && pMagCheckData.selfItemType == PlayCheckItemType.Clinic_MagnifierCheck)
				{
					pIsProgressing = true;
					pItem.IsCollision = true;
					mMagnifierCheckData = pMagCheckData;
					pItem.SelfMessionStatus = 2;
					StartCoroutine(MagnifierCheckProgress(pItem, pMagCheckData));
				}
			}
		break;
		// The machine follows the item and the bones panel clip offset follows the machine's local
		// x and y, so the clipped bone view moves with it.
		case GameItemId.Clinic_XrayMachine: 
			mXRayMachineTrans.position = pItem.transform.position;
            Vector2 pOffset = new Vector2(mXRayMachineTrans.localPosition.x, mXRayMachineTrans.localPosition.y);
			mXRayBonesPanel.clipOffset = pOffset;
			pStart = pItem.transform.TransformPoint(new Vector3(0, 0, -20));
			pEnd = pItem.transform.TransformPoint(new Vector3( 0, 0, 20));
			RaycastHit pXrayHit;
			if (Physics.Linecast(pStart, pEnd, out pXrayHit))
			{
				GameClinicSickItemData pXRayCheckData = pXrayHit.transform.GetComponent<GameClinicSickItemData>();
				if (pXRayCheckData != null && pXRayCheckData.selfItemType == PlayCheckItemType.Clinic_SpliceCheck)
				{
					pIsProgressing = true;
					pItem.IsCollision = true;
					mXRayCheckData = pXRayCheckData;
					pItem.SelfMessionStatus = 2;
					StartCoroutine(XRayCheckProgress(pItem, pXRayCheckData));
				}
			}
		break;
		}
	}
	
	/// <summary>
	/// Ends a drag. While an action runs, only pIsDragEnd is recorded and the running coroutine
	/// restores the item later. Otherwise the item is restored: scale 1, collider on, shield off,
	/// depth reset, and ForceResume is called. Then each tool undoes what its drag start did.
	/// </summary>
	protected void OnItemDragDropRelease(GameUIDragDropItem pItem)
	{
        if (mPlayStatus == PlayStatus.None) return;
		if (pIsProgressing)
		{
			pIsDragEnd = true;
			return ;
		}
		AllowShowPrompt = true;
        pItem.transform.localScale = Vector3.one;
		pItem.GetComponent<Collider>().enabled = true;
        SetToolsShieldStatus(false);
		pItem.SelfChangeUIDepth.ChangeUIDepth(false);
		pItem.IsCollision = false;
		pItem.ForceResume();
		switch (pItem.mItemId)
		{
		case GameItemId.Clinic_Heartbeat: 
			if (pItem.SelfMessionStatus == 0 || pItem.SelfMessionStatus == 2)
            {
				// The sprite name differs from the stethoscope only when the drag start cleared
				// it; in that case the item snaps home and scales from 0.01 to 1 over 0.3 s,
				// otherwise it just snaps home.
				bool pIsDragDropEnd = pItem.SelfUISprite.spriteName != "puppy_clinic_btn_stethoscope";
				pItem.SelfUISprite.spriteName = "puppy_clinic_btn_stethoscope";
				pItem.childEffectObj.SetActive(false);
				pItem.transform.localPosition = Vector3.zero;
				if (pIsDragDropEnd)
				{
					pItem.transform.localScale = Vector3.one * 0.01f;
					iTween.ScaleTo(pItem.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				}
			}
		break;
		case GameItemId.Clinic_Clips: 
			// Status 1 means a thorn was picked up but not dropped on the plate, so the thorn
			// comes back with its collider on, the plate hides and the clip can pick again.
			if (pItem.SelfMessionStatus == 1)
            {
				pItem.SelfUISprite.spriteName = "puppy_clinic_btn_clip";
				mCurThornSickItem.gameObject.SetActive(true);
				mCurThornSickItem.GetComponent<Collider>().enabled = true;
				pItem.SelfMessionStatus = 0;
				ShowOrHidePlate(false);
				
			}
		break;
		case GameItemId.Clinic_DrugSpray:
            // Tilts the spray back to -35 degrees about Z, stops its particles and stops the
            // looping spray audio.
            pItem.transform.localEulerAngles = -Vector3.forward * 35f;
			pItem.SelfParticleSystem.Stop();
			PlayTargetEffectAudio(GameAudioClipType.Clinic_SprayWorkAudioClip, true, true);
		break;
		case GameItemId.Clinic_Magnifier: 
			// Skipped when a popup has already reset the button (pIsNotResume) or a check is still
			// active (status 2); otherwise the button pops back home and the lens and its camera
			// are parked at (1000, 1000) and hidden.
			if (pItem.SelfMessionStatus == 0 && !pIsNotResume)
			{
				pItem.SelfUISprite.spriteName = "puppy_clinic_btn_magnifier";
				pItem.transform.localPosition = Vector3.zero;
				pItem.transform.localScale = Vector3.one * 0.01f;
				iTween.ScaleTo(pItem.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				mMagnifierTrans.localPosition = new Vector3(1000f, 1000f, 0);
				mMagnifierTrans.gameObject.SetActive(false);
				mMagnifierCameraTrans.localPosition = new Vector3(1000f, 1000f, 0f);
				mMagnifierCameraTrans.gameObject.SetActive(false);
			}
		break;
		case GameItemId.Clinic_XrayMachine: 
			// Same gate as the magnifier; the machine is parked and hidden and the clip offset is
			// moved to (1000, 1000) so no bones show.
			if (pItem.SelfMessionStatus == 0 && !pIsNotResume)
			{
				pItem.SelfUISprite.spriteName = "puppy_clinic_btn_xray";
				pItem.transform.localPosition = Vector3.zero;
				pItem.transform.localScale = Vector3.one * 0.01f;
				iTween.ScaleTo(pItem.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				mXRayMachineTrans.localPosition = new Vector3(1000f, 1000f, 0);
				mXRayMachineTrans.gameObject.SetActive(false);
				mXRayBonesPanel.clipOffset = new Vector2(1000f, 1000f);
				PlayTargetEffectAudio(GameAudioClipType.Clinic_XRayMoveAudioClip, true, true);
			}
		break;
		}
	}

    private GameObject InstantiateItemObj(GameObject pObj)
    {
		GameObject pItem = Instantiate(pObj);
		// The clone is placed at the current UI touch position converted by
		// TallenorGlobalDefs.GetWorldPos with the main camera and depth 0.
		pItem.transform.localPosition = TallenorGlobalDefs.GetWorldPos(mMainCamera, UICamera.currentTouch.pos, 0f);
		return pItem;
	}

	/// <summary>
	/// Does nothing while the status is None. Close hides the cure list and turns prompts back on
	/// only while the status value is below 100. Main_Start hides the prompt and opens the list.
	/// The paint button logs an activity event, records the clinic as the scene to return to and
	/// switches to the paint game. Unhandled buttons fall through to the base class.
	/// </summary>
	protected override bool ProcessButtonClick (IGameUIButtonIdentifier pButton)
	{
		if (mPlayStatus == PlayStatus.None) return false;
		bool pCanProcess = true;
		GameButtonId pButtonId = pButton.ButtonId;
		switch (pButtonId)
		{
		case GameButtonId.Common_Close: 
			if (mCurStatusValue < 100f) AllowShowPrompt = true;
			mClinicListData.ShowOrHideCureList(false);
		break;
		case GameButtonId.Main_Start: 
			StartCoroutine(HidePrompt());
			AllowShowPrompt = false;
			mClinicListData.ShowOrHideCureList(true);
			break;
		case GameButtonId.Map_PaintGame:
            Dictionary<string, object> pDictionary = new Dictionary<string, object>();
            pDictionary.Add("Click", "Click");
            TallenorAdRewardController.SharedController.ActivitiesNumberCount("Clinic_Click_Painting", pDictionary);
			GameData.SharedData.targetSceneIdToPainting = GameSceneId.Clinic;
			GameMainController.SharedController.WillSwitchNextScene(GameSceneId.PaintGame);
			PlayEnd();
			break;
		
		case GameButtonId.Common_Effect:
			SlideToolBarArraw(true);
		break;
		case GameButtonId.Common_Scene_Down:
			SlideToolBarArraw(false);
		break;
		default: 
			pCanProcess = false; 
			break;
		}
		if (!pCanProcess)
			pCanProcess = base.ProcessButtonClick(pButton);
		
		return pCanProcess;
	}
	
	protected override bool AllowUITouch
	{
		get
		{
			// Touch is allowed only in the Play state and when the base class allows it;
			// PlayingAni and None block it.
			return mPlayStatus == PlayStatus.Play && base.AllowUITouch;
		}
	}
	
	protected virtual void OnSpriteButtonDragStart(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if(!AllowUITouch) return ;
		Vector2 pDragPos = UICamera.currentTouch.pos;
	}
	
	protected virtual void OnSpriteButtonDrag(GameObject[] pObjs, Dictionary<GameObject, string[]> pAnis)
	{
		if(!AllowUITouch) return ;
	}
	
	protected virtual void OnSpriteButtonDragEnd(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if(!AllowUITouch) return ;
	}

    /// <summary>
    /// The shield collider and the checklist button collider are always set to opposite states.
    /// </summary>
    public void SetToolsShieldStatus(bool pIsActive)
	{
		mClinicToolsShieldObj.GetComponent<Collider>().enabled = pIsActive;
        this.mCheckListButton.GetComponent<Collider>().enabled = !pIsActive;
	}
	
	/// <summary>
	/// The plate slides between local (150, 190) when shown and (-150, 190) when hidden over 0.3 s.
	/// A given child object slides to the hidden spot along with it, which is how a dropped thorn
	/// leaves with the plate.
	/// </summary>
	public void ShowOrHidePlate(bool pIsSHow, GameObject pChildObj = null)
	{
		Vector3 pTargetPos = pIsSHow ? new Vector3(150f, 190f, 0) : new Vector3(-150f, 190f, 0);
		iTween.EaseType pType = pIsSHow ? iTween.EaseType.easeOutBack : iTween.EaseType.easeInBack;
		iTween.MoveTo(mClinicPlateObj, iTween.Hash("position", pTargetPos, "islocal", true, "time", 0.3f, "easetype", pType));
		if (pChildObj != null)
		{
			iTween.MoveTo(pChildObj, iTween.Hash("position", new Vector3(-150, 190f, 0), "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		}
	}
	
	private Vector3 GetUIToScreenPos(Camera pCamera, Vector3 pPos)
	{
		return pCamera.WorldToScreenPoint(pPos);
	}
	
	/// <summary>
	/// Finishes a check after a hit. Each finished check adds one to totalMessionCompleteNum and to
	/// one half: syringes, stethoscope, medicine and magnifier count toward
	/// firtPartMessionCompleteNum; thermometer, spray, X-ray and clips count toward
	/// secondPartMessionCompleteNum. That gives four per half and eight in total. The thorn pick-up
	/// and plate drops before the third return without counting.
	/// </summary>
	private IEnumerator StartToolEventProcess(GameUIDragDropItem pToolItem, GameClinicSickItemData pItemData)
	{
        StartCoroutine(HidePrompt());
		AllowShowPrompt = false;
		if (pToolItem.SelfToolTipController != null && pToolItem.SelfToolTipController.enabled)
			pToolItem.SelfToolTipController.ShowOrStopTips(false);
		switch (pItemData.selfItemType)
		{
		case PlayCheckItemType.Clinic_ThermometerCheck:
			pItemData.GetComponent<Collider>().enabled = false;
			// The tool moves to local offset (50, -50) of the target in 0.2 s. The slider then
			// rises at 0.35 per second up to a random target between 0.75 and 1; from 0 to 0.9
			// that takes about 2.6 s.
			iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", pItemData.transform.TransformPoint(new Vector3(50, -50, 0)), "time", 0.2f));
			yield return new WaitForSeconds(0.2f);
			float pTargetValue = Random.Range(0.75f, 1f);
			while (pToolItem.SelfUISlider.value < pTargetValue)
			{
				pToolItem.SelfUISlider.value += Time.deltaTime * 0.35f;
				pToolItem.SelfUISlider.value = Mathf.Clamp(pToolItem.SelfUISlider.value, 0, pTargetValue);
				yield return new WaitForEndOfFrame();
			}
			pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
			pToolItem.transform.localScale = Vector3.one;
			iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.4f));
			yield return new WaitForSeconds(0.4f);
			pToolItem.SelfUIPlayTween.Play(true);
			PlayMessionCompleteParticleEffect (1, pToolItem.transform.position);
			// pIsProgressing is cleared before the last wait, so new hits are possible while the
			// completion effects still play.
			pIsProgressing = false;
			yield return new WaitForSeconds(0.4f);
			++totalMessionCompleteNum;
			++secondPartMessionCompleteNum;
			SingleMessionCompleteEvent (pToolItem);
		break;
		case PlayCheckItemType.Clinic_SyringesCheck:
			pItemData.GetComponent<Collider>().enabled = false;
			iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", pItemData.transform.TransformPoint(new Vector3(50, 50, 0)), "time", 0.2f));
			yield return new WaitForSeconds(0.2f);
			mCharacterAnimPlayerController.PlayCharacterAnimsQueue(GameCharacterAnimType.Clinic_pain_0, GameCharacterAnimType.Clinic_idle, true, AnimListPlayMode.RandomList);
			PlayTargetEffectAudio(GameAudioClipType.Clinic_SyringWorkAudioClip);
			// The slider drains at 0.35 per second; the clamp floor of 0.1 lets the value reach
			// exactly 0.1, which ends the loop. From 1 this takes about 2.6 s.
			while (pToolItem.SelfUISlider.value > 0.1f)
			{
				pToolItem.SelfUISlider.value -= Time.deltaTime * 0.35f;
				pToolItem.SelfUISlider.value = Mathf.Clamp(pToolItem.SelfUISlider.value, 0.1f, 1f);
				yield return new WaitForEndOfFrame();
			}
			pToolItem.transform.localScale = Vector3.one;
			iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.4f));
			yield return new WaitForSeconds(0.4f);
			pToolItem.SelfUIPlayTween.Play(true);
			PlayMessionCompleteParticleEffect (1, pToolItem.transform.position);
			pIsProgressing = false;
			yield return new WaitForSeconds(0.4f);
			++totalMessionCompleteNum;
			++firtPartMessionCompleteNum;
			SingleMessionCompleteEvent (pToolItem);
		break;
		case PlayCheckItemType.Clinic_ThornCheck:
			mCharacterAnimPlayerController.PlayCharacterAnimsQueue(GameCharacterAnimType.Clinic_pain_1, GameCharacterAnimType.Clinic_idle, true, AnimListPlayMode.RandomList);
			PlayTargetEffectAudio(GameAudioClipType.Clinic_ClipThornAudioClip);
			// Picking a thorn only swaps the clip sprite to the one for that thorn and hides it;
			// for targetSpriteIndex 2 the sprite is "puppy_clinic_btn_clip_02". Nothing is counted
			// here.
			pToolItem.SelfUISprite.spriteName = "puppy_clinic_btn_clip_0" + mCurThornSickItem.targetSpriteIndex.ToString();
			mCurThornSickItem.GetComponent<Collider>().enabled = false;
			mCurThornSickItem.gameObject.SetActive(false);
		break;
		case PlayCheckItemType.Clinic_ScarCheck:
			// Reached from ClearScarAndHurtProgress once three scars are cleared. The tool is
			// locked, its particles and looping audio stop, and it returns home before counting.
			pIsProgressing = true;
            pToolItem.IsCollision = true;
			pToolItem.SelfParticleSystem.Stop();
			pToolItem.transform.localScale = Vector3.one;
            pToolItem.transform.localEulerAngles = -Vector3.forward * 35f;
			pIsProgressing = true;
			PlayTargetEffectAudio(GameAudioClipType.Clinic_SprayWorkAudioClip, true, true);
			iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.4f));
			yield return new WaitForSeconds(0.4f);
			pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
			pToolItem.SelfUIPlayTween.Play(true);
			PlayMessionCompleteParticleEffect (1, pToolItem.transform.position);
			yield return new WaitForSeconds(0.4f);
			pIsProgressing = false;
			++totalMessionCompleteNum;
			++secondPartMessionCompleteNum;
			SingleMessionCompleteEvent (pToolItem);
		break;
		
		case PlayCheckItemType.Clinic_HeartBeatCheck:
			pItemData.GetComponent<Collider>().enabled = false;
			iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", pItemData.transform.TransformPoint(new Vector3(0, -50, 0)), "time", 0.2f));
			yield return new WaitForSeconds(0.2f);
			// Waits for the tool's own effect coroutine to finish before putting the stethoscope
			// back and popping it in from scale 0.01.
			yield return StartCoroutine(pToolItem.SelfPlayToolEffect.PlayToolEffect(pToolItem.mItemId));
			pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
			pToolItem.transform.localScale = Vector3.one;
			pToolItem.SelfUISprite.spriteName = "puppy_clinic_btn_stethoscope";
			pToolItem.childEffectObj.SetActive(false);
			pToolItem.transform.localPosition = Vector3.zero;
			iTween.ScaleFrom(pToolItem.gameObject, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			yield return new WaitForSeconds(0.3f);
			pToolItem.SelfUIPlayTween.Play(true);
			PlayMessionCompleteParticleEffect (1, pToolItem.transform.position);
			pIsProgressing = false;
			yield return new WaitForSeconds(0.4f);
			++totalMessionCompleteNum;
			++firtPartMessionCompleteNum;
			SingleMessionCompleteEvent (pToolItem);
		break;
		
		// Reached through XRayMessionCompleteEvent once the splice game is done; it closes the
		// splice popup and counts.
		case PlayCheckItemType.Clinic_SpliceCheck:
			ShowOrHideSpliceBoneGame(false);
			pIsProgressing = true;
			yield return new WaitForSeconds(0.3f);
			pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
			pToolItem.SelfUIPlayTween.Play(true);
			PlayMessionCompleteParticleEffect (1, pToolItem.transform.position);
			yield return new WaitForSeconds(0.4f);
			pIsProgressing = false;
			++totalMessionCompleteNum;
			++secondPartMessionCompleteNum;
			SingleMessionCompleteEvent (pToolItem);
		break;
		
		case PlayCheckItemType.Clinic_MedicineCheck:
			iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", pItemData.transform.position, "time", 0.2f));
			yield return new WaitForSeconds(0.2f);
			mCharacterAnimPlayerController.PlayCharacterAnimsQueue(GameCharacterAnimType.Clinic_EatMedicine, GameCharacterAnimType.Clinic_idle, true, AnimListPlayMode.RandomList);
			// The pill is hidden by a clear colour and moved 1000 units up. Its home world
			// position is saved first so the completion particles appear at the button. Only the
			// first completion adds to the counters.
			pToolItem.SelfUISprite.color = Color.clear;
			yield return new WaitForSeconds(0.1f);
			pToolItem.transform.localPosition = Vector3.zero;
			Vector3 pRecordPos = pToolItem.transform.position;
			pToolItem.transform.localPosition = Vector3.up * 1000f;
			yield return new WaitForSeconds(1.9f);
			++medicineCompleteNum;
			pIsProgressing = false;
			if (medicineCompleteNum == 1)
			{
				pToolItem.SelfUIPlayTween.Play(true);
				PlayMessionCompleteParticleEffect (1, pRecordPos);
				yield return new WaitForSeconds(0.4f);
				++totalMessionCompleteNum;
				++firtPartMessionCompleteNum;
				SingleMessionCompleteEvent (pToolItem);
			}
		break;
		case PlayCheckItemType.Clinic_PlateCheck:
			// Drops the thorn: the clip is reset to status 0 so it can pick the next thorn, and
			// the thorn is moved under the plate's parent so it slides away with the plate. The
			// third drop finishes the clip check.
			pToolItem.SelfUISprite.spriteName = "puppy_clinic_btn_clip";
			pToolItem.SelfMessionStatus = 0;
			PlayTargetEffectAudio(GameAudioClipType.Clinic_ThornDropAudioClip);
			mCurThornSickItem.isNeedResetPosition = false;
			mCurThornSickItem.gameObject.SetActive(true);
			mCurThornSickItem.transform.parent = mClinicPlateObj.transform.parent;
			mCurThornSickItem.transform.position = mClinicPlateObj.transform.position;
			ShowOrHidePlate(false, mCurThornSickItem.gameObject);
			
			++clipCompleteNum;
			if (clipCompleteNum == 3)
			{
				pIsProgressing = true;
				pToolItem.IsCollision = true;
				pToolItem.transform.localScale = Vector3.one;
				iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.4f));
				yield return new WaitForSeconds(0.4f);
				pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
				pToolItem.SelfUIPlayTween.Play(true);
				PlayMessionCompleteParticleEffect (1, pToolItem.transform.position);
				yield return new WaitForSeconds(0.4f);
				++totalMessionCompleteNum;
				++secondPartMessionCompleteNum;
				pIsProgressing = false;
				SingleMessionCompleteEvent (pToolItem);
			}
		break;
		
		// Reached from MagnifierKillBugsProgress after five bugs; it closes the bug popup and
		// counts.
		case PlayCheckItemType.Clinic_MagnifierCheck:
			ShowOrHideKillBugGameObj(false);
			pIsProgressing = true;
			yield return new WaitForSeconds(0.4f);
			pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
			pToolItem.SelfUIPlayTween.Play(true);
			PlayMessionCompleteParticleEffect (1, pToolItem.transform.position);
			yield return new WaitForSeconds(0.4f);
			pIsProgressing = false;
			++totalMessionCompleteNum;
			++firtPartMessionCompleteNum;
			SingleMessionCompleteEvent (pToolItem);
		break;
		
		}

		// When the finger was lifted during the action, the item gets the restore that
		// OnItemDragDropRelease skipped.
		if (pIsDragEnd)
        {
			pToolItem.transform.localScale = Vector3.one;
			pToolItem.GetComponent<Collider>().enabled = true;
            SetToolsShieldStatus(false);
			pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
			pToolItem.IsCollision = false;
			pToolItem.ForceResume();
		}
		// Eight finished checks end the game. Otherwise the halves are checked in this order on
		// every call: a full first half slides the toolbar to 768, and a full second half slides
		// it back to 0.
		if (totalMessionCompleteNum == 8)
		{
            StartCoroutine(HidePrompt());
            AllowShowPrompt = false;
			StartCoroutine(StartEndGameProgress());
			yield break;
		}
		AllowShowPrompt = true;
		
		if (firtPartMessionCompleteNum == 4)
		{
			SlideToolBarArraw(true);
			yield break;
		}
		if (secondPartMessionCompleteNum == 4)
		{
			SlideToolBarArraw(false);
			yield break;
		}
		yield break;
	}
	
	/// <summary>
	/// Shared rewards for a finished check. PlayStar is started by name with the tool id. The cure
	/// progress is the share of eight checks done, so three checks give 0.375. IsCompleted keeps
	/// the tool out of GetGameUIDragDropItems.
	/// </summary>
	private void SingleMessionCompleteEvent(GameUIDragDropItem pItem)
	{
		mFinishedParitlce.Play();
		PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio, false, false);
		StartCoroutine("PlayStar", pItem.mItemId);
		if (pItem.SelfToolTipController != null) pItem.SelfToolTipController.enabled = false;
		mCharacterAnimPlayerController.PlayCharacterAnimsQueue(GameCharacterAnimType.Clinic_Happy_1, GameCharacterAnimType.Clinic_idle, true, AnimListPlayMode.RandomList);
		float pTargetValue = (float)totalMessionCompleteNum / 8f;
		mClinicListData.SetCureProgressValue(pTargetValue);
		mClinicListData.ActiveCureStepFinishedObj(pItem);
		mCheckListButton.GetComponent<Animation>().Play();
		pItem.IsCompleted = true;
	}
	
	/// <summary>
	/// The tool moves onto the target, and Sprite_findBug flashes there four times, 0.14 s on and
	/// 0.14 s off (about 1.1 s). Then the bug popup opens and the lens and its camera are parked.
	/// The item keeps status 2 until the popup closes.
	/// </summary>
	private IEnumerator MagnifierCheckProgress(GameUIDragDropItem pToolItem, GameClinicSickItemData pItemData)
	{
		pItemData.GetComponent<Collider>().enabled = false;
		iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", pItemData.transform.position, "time", 0.2f));
		yield return new WaitForSeconds(0.2f);
		UISprite pLightSprite = GameObject.Find("Sprite_findBug").GetComponent<UISprite>();
		pLightSprite.transform.position = pItemData.transform.position;
		for (int i = 0; i < 4; i++)
		{
			PlayTargetEffectAudio(GameAudioClipType.Clinic_XRayTipAudioClip);
			pLightSprite.alpha = 1;
			yield return new WaitForSeconds(0.14f);
			pLightSprite.alpha = 0;
			yield return new WaitForSeconds(0.14f);
		}
		
		ShowOrHideKillBugGameObj(true);
		yield return new WaitForEndOfFrame();
		mMagnifierTrans.localPosition = new Vector3(1000f, 1000f, 0);
		mMagnifierTrans.gameObject.SetActive(false);
		mMagnifierCameraTrans.localPosition = new Vector3(1000f, 1000f, 0f);
		mMagnifierCameraTrans.gameObject.SetActive(false);
		pIsProgressing = false;
		yield break;
	}
	
	/// <summary>
	/// Turns the lens's UI position into a screen point with the UI camera, aims the magnifier
	/// camera along the main camera's ray through that point, and places it 1.3 units from the main
	/// camera on that ray, since ScreenToWorldPoint reads z as the distance from the camera.
	/// </summary>
	private void SetMagnifierCameraTrans(Vector3 targetPos)
	{
		Vector3 tScreenPos = mUICamera.WorldToScreenPoint(targetPos);
		Ray ray = mMainCamera.ScreenPointToRay(tScreenPos);
		mMagnifierCameraTrans.forward = ray.direction;
		tScreenPos += new Vector3(0, 0, 1.3f);
		mMagnifierCameraTrans.position = mMainCamera.ScreenToWorldPoint(tScreenPos);
	}
	
	/// <summary>
	/// Called once per killed bug. The bug's collider is turned off so it cannot count twice, and
	/// exactly the fifth kill finishes the magnifier check.
	/// </summary>
	public void MagnifierKillBugsProgress(GameObject pObj)
	{
		PlayTargetEffectAudio(GameAudioClipType.Clinic_KillBugsAudioClip);
		pObj.GetComponent<Collider>().enabled = false;
		++magnifierCompleteNum;
		if (magnifierCompleteNum == 5)
		{
			StartCoroutine(StartToolEventProcess(mMagnifierItem, mMagnifierCheckData));
		}
	}
	
	/// <summary>
	/// Showing the popup turns prompts off, puts the shield on and scales the popup from 0.01 up.
	/// Hiding it pops the magnifier button home, shrinks the popup over 0.3 s and sets pIsNotResume
	/// so a later release does not reset the button again. The deactivation is invoked by name
	/// after 0.3 s, once the shrink has played.
	/// </summary>
	public void ShowOrHideKillBugGameObj(bool pIsShow)
	{
        if (pIsShow)
		{
            this.IsShowPop = true;
            StartCoroutine(HidePrompt());
			AllowShowPrompt = false;
            SetToolsShieldStatus(true);
			mMagnifierPlateParentObj.SetActive(true);
            mMagnifierPlateParentObj.transform.localScale = Vector3.one * 0.01f;
            iTween.ScaleTo(mMagnifierPlateParentObj, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
		else
		{
			mMagnifierItem.SelfUISprite.spriteName = "puppy_clinic_btn_magnifier";
			mMagnifierItem.transform.localPosition = Vector3.zero;
			mMagnifierItem.transform.localScale = Vector3.one * 0.01f;
			iTween.ScaleTo(mMagnifierItem.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            iTween.ScaleTo(mMagnifierPlateParentObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
			pIsNotResume = true;
			Invoke("DeActiveKillBugsGameParent", 0.3f);
		}
	}
	
	private void DeActiveKillBugsGameParent()
	{
        // If the finger is already up, no release event remains to turn the shield off, so it is
        // done here; otherwise pIsNotResume stays set until the next drag start.
        if (pIsDragEnd)
        {
            SetToolsShieldStatus(false);
            pIsNotResume = false;
        }
		this.IsShowPop = false;
		AllowShowPrompt = true;
		mMagnifierPlateParentObj.SetActive(false);
		// Status goes back to 0. After five kills the target is hidden; otherwise its collider
		// comes back so the check can be tried again.
		mMagnifierItem.SelfMessionStatus = 0;
		mMagnifierItem.ForceResume();
		if (magnifierCompleteNum == 5)
		{
			mMagnifierCheckData.gameObject.SetActive(false);
		}
		else mMagnifierCheckData.GetComponent<Collider>().enabled = true;
	}
	
	
	/// <summary>
	/// Stops the looping X-ray audio, moves the tool onto the target, and flips Sprite_ light
	/// between two sprites four times at 0.1 s each (0.8 s). Then the splice popup opens and the
	/// machine and clip view are parked.
	/// </summary>
	private IEnumerator XRayCheckProgress(GameUIDragDropItem pToolItem, GameClinicSickItemData pItemData)
	{
		pItemData.GetComponent<Collider>().enabled = false;
		PlayTargetEffectAudio(GameAudioClipType.Clinic_XRayMoveAudioClip, true, true);
		iTween.MoveTo(pToolItem.gameObject, iTween.Hash("position", pItemData.transform.position, "time", 0.2f));
		yield return new WaitForSeconds(0.2f);
		UISprite pLightSprite = GameObject.Find("Sprite_ light").GetComponent<UISprite>();
		for (int i = 0; i < 4; i++)
		{
			PlayTargetEffectAudio(GameAudioClipType.Clinic_XRayTipAudioClip);
			pLightSprite.spriteName = "puppy_clinic_btn_xray_03";
			yield return new WaitForSeconds(0.1f);
			pLightSprite.spriteName = "puppy_clinic_btn_xray_02";
			yield return new WaitForSeconds(0.1f);
		}
		
		ShowOrHideSpliceBoneGame(true);
		yield return new WaitForEndOfFrame();
		mXRayMachineTrans.localPosition = new Vector3(1000f, 1000f, 0);
		mXRayMachineTrans.gameObject.SetActive(false);
		mXRayBonesPanel.clipOffset = new Vector2(1000f, 1000f);
		pIsProgressing = false;
		yield break;
	}
	public void XRayMessionCompleteEvent()
	{
		// Needs mXRayMachineItem and mXRayCheckData, which are set only when an X-ray hit succeeds
		// in OnItemDragDorp.
		StartCoroutine(StartToolEventProcess(mXRayMachineItem, mXRayCheckData));
	}
	
	/// <summary>
	/// Same show and hide pattern as the bug popup, using the X-ray button and the splice-bone
	/// popup.
	/// </summary>
	public void ShowOrHideSpliceBoneGame(bool pIsShow)
	{
		if (pIsShow)
		{
            this.IsShowPop = true;
            StartCoroutine(HidePrompt());
            AllowShowPrompt = false;
			SetToolsShieldStatus(true);
			mSpliceBoneGameParentObj.SetActive(true);
            mSpliceBoneGameParentObj.transform.localScale = Vector3.one * 0.01f;
            iTween.ScaleTo(mSpliceBoneGameParentObj, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
		else
		{
			mXRayMachineItem.SelfUISprite.spriteName = "puppy_clinic_btn_xray";
			mXRayMachineItem.transform.localPosition = Vector3.zero;
			mXRayMachineItem.transform.localScale = Vector3.one * 0.01f;
			iTween.ScaleTo(mXRayMachineItem.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            iTween.ScaleTo(mSpliceBoneGameParentObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
			pIsNotResume = true;
			Invoke("DeActiveSpliceGameParent", 0.3f);
		}
	}
	private void DeActiveSpliceGameParent()
	{
        if (pIsDragEnd)
        {
			pIsNotResume = false;
            SetToolsShieldStatus(false);
        }
		this.IsShowPop = false;
		AllowShowPrompt = true;
		mSpliceBoneGameParentObj.SetActive(false);
		mXRayMachineItem.SelfMessionStatus = 0;
		mXRayMachineItem.ForceResume();
		// xRayCompleteCompleteNum is public and nothing in this class raises it; when it equals 3
		// the target is hidden, otherwise its collider comes back for another try.
		if (xRayCompleteCompleteNum == 3)
		{
			mXRayCheckData.gameObject.SetActive(false);
		}
		else mXRayCheckData.GetComponent<Collider>().enabled = true;
	}
	
	
	/// <summary>
	/// Called on each drag update while the spray is over a scar. Alpha drops by 0.8 per second and
	/// is clamped at 0.19, so the test below 0.2 is always reached: from 1 it takes about 1 s. The
	/// pain animation starts at most once every 0.833 s. The third cleared scar finishes the spray
	/// check.
	/// </summary>
	private void ClearScarAndHurtProgress(GameUIDragDropItem pToolItem, GameClinicSickItemData pItemData)
	{
		pToolItem.SelfToolTipController.ShowOrStopTips(false);
		float pRecordAlaph = pItemData.selfChildUISprite.alpha;
		pRecordAlaph -= 0.8f * Time.deltaTime;
		pRecordAlaph = Mathf.Clamp(pRecordAlaph, 0.19f, 1);
		pItemData.selfChildUISprite.alpha = pRecordAlaph;
		if (pNextPainAnimTime < Time.time)
        {
			mCharacterAnimPlayerController.PlayCharacterAnimsQueue(GameCharacterAnimType.Clinic_pain_1, GameCharacterAnimType.Clinic_idle, true, AnimListPlayMode.RandomList);
			pNextPainAnimTime = Time.time + 0.833f;
		}

		if (pRecordAlaph < 0.2f)
		{
			pItemData.gameObject.SetActive(false);
			++sprayCompleteNum;
			PlayTargetEffectAudio(GameAudioClipType.Clinic_SingleEffectAudioClip);
			PlayMessionCompleteParticleEffect (0, pItemData.transform.position);
		}
		if (sprayCompleteNum == 3)
		{
			StartCoroutine(StartToolEventProcess(pToolItem, pItemData));
		}
	}
	
	/// <summary>
	/// Earliest time the next pain animation may start during spraying.
	/// </summary>
	private float pNextPainAnimTime;

	/// <summary>
	/// Finished checks out of eight; it drives the cure progress and the end of the game.
	/// </summary>
	private int totalMessionCompleteNum
	{
		get; set;
	}
	
	private int thermometerCompleteNum
	{
		get; set;
	}
	
	private int syringedCompleteNum
	{
		get; set;
	}
	
	private int echometerCompleteNum
	{
		 get; set;
	}
	
	/// <summary>
	/// Number of medicine completions; only the first one counts as a check.
	/// </summary>
	private int medicineCompleteNum
	{
		get; set;
	}
	
	/// <summary>
	/// Finished checks in each half of the toolbar; four in either half moves the toolbar.
	/// </summary>
	private int firtPartMessionCompleteNum
	{
		get; set;
	}
	
	/// <summary>
	/// Thorns dropped on the plate; the third finishes the clip check.
	/// </summary>
	private int clipCompleteNum
	{
		get; set;
	}
	
	/// <summary>
	/// Scars cleared by the spray; three finish the spray check.
	/// </summary>
	private int sprayCompleteNum
	{
		get; set;
	}
	
	/// <summary>
	/// Bugs killed in the magnifier popup; five finish the magnifier check.
	/// </summary>
	private int magnifierCompleteNum
	{
		get; set;
	}
	
	public int xRayCompleteCompleteNum
	{
		get; set;
	}
	
	private int secondPartMessionCompleteNum
	{
		get; set;
	}

	/// <summary>
	/// Thorn that the clips are holding; set at pick-up and used at the drop or when a release puts
	/// the thorn back.
	/// </summary>
	private GameClinicSickItemData mCurThornSickItem
	{
		get; set;
	}
	
	public int[] ThornRandomType
	{
		get;set;
	}
	
	/// <summary>
	/// Inverse of the last SlideToolBarArraw argument and false before any slide; MoveToButton uses
	/// it to decide whether the toolbar must move.
	/// </summary>
	private bool IsUpState
	{
		get; set;
	}

	/// <summary>
	/// true moves the tool parent to local (0, 768, 0) and false moves it to the origin, each over
	/// 0.4 s with easeOutBack.
	/// </summary>
	public void SlideToolBarArraw(bool pIsUp)
	{
        IsUpState = !pIsUp;
		if (pIsUp)
		{
			iTween.MoveTo(mClinicToolsParentObj, iTween.Hash("position", Vector3.up * 768f, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		}
		else
		{
			iTween.MoveTo(mClinicToolsParentObj, iTween.Hash("position",Vector3.zero, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		}
	}
	
	/// <summary>
	/// Plays the next system of the chosen pool at the position, round robin. With three big
	/// systems the calls use 0, 1, 2, then the index equals the length and wraps back to 0. Groups
	/// 1 and 2 also play a sound; other group numbers do nothing.
	/// </summary>
	public void PlayMessionCompleteParticleEffect(int pGroupIndex, Vector3 pTargetPosition)
	{
		switch (pGroupIndex)
        {
		case 0: 
            if (mSmallIndex == mSmallParticles.Length) mSmallIndex = 0;
			
			mSmallParticles[mSmallIndex].transform.position = pTargetPosition;
				mSmallParticles[mSmallIndex].Play();
			++mSmallIndex;
		break;
		case 1: 
			if (mBigIndex == mBigParticles.Length) mBigIndex = 0;
			PlayTargetEffectAudio(GameAudioClipType.Clinic_SingleCompleteAudioClip);
			mBigParticles[mBigIndex].transform.position = pTargetPosition;
				mBigParticles[mBigIndex].Play();
			++mBigIndex;
		break;
		case 2: 
            if (mSpliceIndex == mSpliceBoneParticles.Length) mSpliceIndex = 0;
			PlayTargetEffectAudio(GameAudioClipType.Clinic_SingleEffectAudioClip);
			mSpliceBoneParticles[mSpliceIndex].transform.position = pTargetPosition;
				mSpliceBoneParticles[mSpliceIndex].Play();
			++mSpliceIndex;
		break;
		}
	}
	
	/// <summary>
	/// Plays the happy animation while turning the copy back to zero local rotation over 1 s. It
	/// then waits until the status value reaches 100 and the cure list is closed, and only then
	/// locks input. Fireworks appear 100 units up in the gift panel, and 2 s later the gift effect
	/// starts, aimed at the map button. After the gift hides, it logs a completion event named
	/// after the current scene, adds one gift and enters the map.
	/// </summary>
	private IEnumerator StartEndGameProgress()
	{
		mCharacterAnimPlayerController.PlayCharacterAnim(GameCharacterAnimType.Clinic_Happy_2, WrapMode.Once);
        iTween.RotateTo(mCharacterAnimPlayerController.gameObject, iTween.Hash("rotation", Vector3.zero, "islocal", true, "time", 1f));
		yield return new WaitForSeconds(1f);
		mCharacterAnimPlayerController.PlayCharacterAnimLoop (GameCharacterAnimType.Common_Idle);
		while (mCurStatusValue < 100f)
		{
			yield return new WaitForEndOfFrame();
		}
		while (mClinicListData.IsCheckListShow)
		{
			yield return new WaitForEndOfFrame();
		}
        StartCoroutine(HidePrompt());
        AllowShowPrompt = false;
		mPlayStatus = PlayStatus.None;
		GameObject pGiftParentObj = GameObject.Find("Panel_Center_gift");
        GameObject pFireWorkObj = pGiftParentObj.AddChild(null, this.mFireWorkPrefab);
		pFireWorkObj.transform.localPosition = Vector3.up * 100f;
		PlayTargetEffectAudio(GameAudioClipType.FireWork_Audio);
		yield return new WaitForSeconds(2f);
		GameObject giftEffectObj = pGiftParentObj.AddChild(null, mGetGiftPrefab);
		giftEffectObj.transform.localPosition = Vector3.zero;
		giftEffectObj.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Map").transform;
		PlayTargetEffectAudio(GameAudioClipType.common_GetGiftAudio);
		yield return new WaitForSeconds(1f);
		PlayTargetEffectAudio(GameAudioClipType.common_GiftEffectAudio);
		GameGiftEffect giftEffect = giftEffectObj.GetComponent<GameGiftEffect>();
		while (!giftEffect.IsGiftEffectHide)
		{
			yield return new WaitForEndOfFrame();
		}
        Dictionary<string, object> pCompletedEvent = new Dictionary<string, object>();
        pCompletedEvent.Add("Completed", "Completed");
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(this.mData.mSceneName[mGameMainController.CurSceneId] + "_Completed", pCompletedEvent);
        mData.GiftAdd(1);
		EnterGameScene(GameSceneId.Map);
		yield break;
	}
	
	public void PlayTargetEffectAudio(GameAudioClipType pTargetType, bool pIsLoop = false, bool pIsStop = false)
	{
		// Nothing plays or stops while music is off or when the data has no clip path for the
		// type.
		if (!mGameMainController.MusicIsOn)
        {
			return ;
		}
		string pClipStr = mData.GameSceneAudioClipData(pTargetType);
        if (pClipStr == string.Empty) return;
		if (this.GetComponent<AudioSource>() == null) this.gameObject.AddComponent<AudioSource>();
		// Stopping only clears the clip of this object's AudioSource and returns before anything
		// is loaded.
		if (pIsStop)
        {
			this.GetComponent<AudioSource>().clip = null;
			return ;
		}
        AudioClip pClip = (AudioClip)Resources.Load(pClipStr, typeof(AudioClip));
        if (pClip == null) return;
		// Looped clips replace whatever this object's AudioSource plays; one-shots go through
		// NGUITools.PlaySound and play alongside the loop.
		if (pIsLoop)
        {
			this.GetComponent<AudioSource>().loop = true;
			this.GetComponent<AudioSource>().clip = pClip;
			this.GetComponent<AudioSource>().Play();
		}
        else
		{
			NGUITools.PlaySound(pClip);
		}
	}
	
	/// <summary>
	/// Input is blocked with PlayingAni while it runs. Items that have a non-zero target position
	/// move there over 0.2 s, with one shared wait. Then, step by step, each item plays its clip
	/// for that step, skipping empty names, and the step lasts the length of the last clip started.
	/// The number of steps comes from the second entry's list, so at least two entries are needed
	/// and every list must be that long. Finally, each item object except the character root is
	/// destroyed.
	/// </summary>
	private IEnumerator playItemsAni(GameItemAniData[] pItemAniDatas)
	{
		mPlayStatus = PlayStatus.PlayingAni;
		if (pItemAniDatas == null)
		{
			Debug.LogError("ItemAniDatas is null, please checkout it!!!");
		}
		
		bool isWaitItemMoveToPos = false;
		foreach (GameItemAniData pItemAni in pItemAniDatas)
		{
			if (pItemAni.mItemPos != Vector3.zero)
			{
				iTween.MoveTo(pItemAni.mItem, iTween.Hash("position", pItemAni.mItemPos, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutCubic));
				isWaitItemMoveToPos = true;
			}
		}
		
		if (isWaitItemMoveToPos)
		{
			yield return new WaitForSeconds(0.2f);
		}
		
		int i = 0;
		AnimationClip tAnimationClip = null;
		while (i < pItemAniDatas[1].mItemAnis.Length)
		{
			foreach (GameItemAniData pItemAni in pItemAniDatas)
			{
				if (pItemAni.mItemAnis[i] != string.Empty)
				{
					PlayAniStartEvent(pItemAni.mItem, pItemAni.mItemAnis[i]);
					pItemAni.mItem.GetComponent<Animation>().Play(pItemAni.mItemAnis[i]);
					tAnimationClip = pItemAni.mItem.GetComponent<Animation>().GetClip(pItemAni.mItemAnis[i]);
				}
			}
			
			if (tAnimationClip == null)
			{
				Debug.LogError("AnimationClip is null, please checkout it!!!");
			}
			
			yield return new WaitForSeconds(tAnimationClip.length);
			foreach (GameItemAniData pItemAni in pItemAniDatas)
			{
				PlayAniFinshEvent(pItemAni.mItem, pItemAni.mItemAnis[i]);
			}
		
			++i;
		}

		foreach (GameItemAniData pItemAni in pItemAniDatas)
		{
			if (pItemAni.mItem != mCharacterRootTrans.gameObject) Destroy(pItemAni.mItem);
		}
		pItemAniDatas = null;

		mPlayStatus = PlayStatus.Play;
		yield break;
	}
	
	private void PlayAniStartEvent(GameObject pItem, string pAniName)
	{
	}

	private void PlayAniFinshEvent(GameObject pItem, string pAniName)
	{
	}
	
	/// <summary>
	/// Draws from the tool's star budget with RandomOneStarValue and subtracts positive draws. If
	/// the thermometer budget is 8 and the draw is 3, the budget becomes 5 and 3 is returned. Tools
	/// that are not listed give 0.
	/// </summary>
	private int GetStarCount(GameItemId pItemId)
	{
		switch (pItemId)
		{
		case GameItemId.Clinic_Thermometer: 
			int starCountTher = RandomOneStarValue(ThermometerValue);
			if (starCountTher > 0)
			{
				ThermometerValue -= starCountTher;
				return starCountTher;
			}
			return starCountTher;
		case GameItemId.Clinic_Syringes: 
			int starCountSyr = RandomOneStarValue(SyringesValue);
			if (starCountSyr > 0)
			{
				SyringesValue -= starCountSyr;
				return starCountSyr;
			}
			return starCountSyr;
		
		case GameItemId.Clinic_Heartbeat: 
			int starCountHea = RandomOneStarValue(HeartbeatValue);
			if (starCountHea > 0)
			{
				HeartbeatValue -= starCountHea;
				return starCountHea;
			}
			return starCountHea;
		
		case GameItemId.Clinic_Medication: 
			int starCountMed = RandomOneStarValue(MedicationVaule);
			if (starCountMed > 0)
			{
				MedicationVaule -= starCountMed;
				return starCountMed;
			}
			return starCountMed;
		case GameItemId.Clinic_Clips: 
			int starCountCli = RandomOneStarValue(ClipsValue);
			if (starCountCli > 0)
			{
				ClipsValue -= starCountCli;
				return starCountCli;
			}
			return starCountCli;
		case GameItemId.Clinic_DrugSpray: 
			int starCountSpr = RandomOneStarValue(DrugSprayValue);
			if (starCountSpr > 0)
			{
				DrugSprayValue -= starCountSpr;
				return starCountSpr;
			}
			return starCountSpr;
		
		case GameItemId.Clinic_Magnifier: 
			int starCountMag = RandomOneStarValue(MagnifierValue);
			if (starCountMag > 0)
			{
				MagnifierValue -= starCountMag;
				return starCountMag;
			}
			return starCountMag;
		
		case GameItemId.Clinic_XrayMachine: 
			int starCountX = RandomOneStarValue(XrayMachineVaule);
			if (starCountX > 0)
			{
				XrayMachineVaule -= starCountX;
				return starCountX;
			}
			return starCountX;
		default: return 0;
		}
	}
	
	/// <summary>
	/// Each positive draw starts ItemStatusSingleFinished from (0, 300) toward the status icon with
	/// the draw as its count, 0.4 s apart, until a draw is not positive.
	/// </summary>
	private IEnumerator PlayStar(GameItemId pItem)
	{
		int itemCount = GetStarCount(pItem);
		while (itemCount > 0)
		{
            StartCoroutine(ItemStatusSingleFinished(new Vector3(0f, 300f), GameObject.FindWithTag("Scene_StatusIcon").transform.position, itemCount));
            itemCount = GetStarCount(pItem);
			yield return new WaitForSeconds(0.4f);
		}
        yield break;
	}

	/// <summary>
	/// Polled every frame. It does nothing while a popup is open, the scene is locked, an action or
	/// tap is running, or an item is being dragged. Only the first frame of a touch raycasts, so
	/// one touch gives at most one tap.
	/// </summary>
	private void TapPuppy()
	{
        if (IsShowPop) return;
		if (mSceneIsLocking) return ;
		if (pIsProgressing) return ;
        if (pIsTapping) return;
        if (pIsDraged) return;

		if (mPlayStatus == PlayStatus.Play)
		{
			if (UICamera.touchCount > 0)
			{
				if (!pIsTouch)
				{
					pIsTouch = true;
					Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit pRayHit;
					if (Physics.Raycast(pRay, out pRayHit))
					{
						if (pRayHit.transform == mCharacterAnimPlayerController.transform)
                        {
							StartCoroutine(TapPuppyProgress(pRayHit.point));
                        }
					}
				}
			}
			else
			{
				if (pIsTouch)
				{
					pIsTouch = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Overrides the item list so that tools marked completed in SingleMessionCompleteEvent are
	/// left out.
	/// </summary>
	protected override List<GameUIDragDropItem> GetGameUIDragDropItems ()
	{
		GameUIDragDropItem[] pItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		List<GameUIDragDropItem> pNotCompletedItems = new List<GameUIDragDropItem>();
		foreach (GameUIDragDropItem pItem in pItems)
		{
			if (!pItem.IsCompleted) pNotCompletedItems.Add(pItem);
		}
		return pNotCompletedItems;
	}
	
	/// <summary>
	/// Clips, spray, X-ray and thermometer need the toolbar at 768: if IsUpState is true, it slides
	/// there and returns the 0.4 s the slide takes. The other tools need it at the origin and slide
	/// there when IsUpState is false. Otherwise no wait is needed and 0 is returned.
	/// </summary>
	protected override float MoveToButton (GameUIDragDropItem pItem)
	{
		if (pItem.mItemId == GameItemId.Clinic_Clips 
			|| pItem.mItemId == GameItemId.Clinic_DrugSpray
			|| pItem.mItemId == GameItemId.Clinic_XrayMachine
			|| pItem.mItemId == GameItemId.Clinic_Thermometer)
		{
			if (IsUpState) 
            {
                SlideToolBarArraw(true);
				return 0.4f;
			}
		}
		else
		{
			if (!IsUpState)
            {
                SlideToolBarArraw(false);
				return 0.4f;
			}
		}
		return 0f;
	}
}
