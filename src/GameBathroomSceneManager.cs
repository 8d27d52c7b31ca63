/*
 * Runs the bathroom play scene. It swaps the scene character for a puppy instance whose body has
 * three material slots, wires the UI tool items and buttons, and turns each drag of a tool over
 * the puppy into raycasts that drive particles, sounds, animations and per-tool progress. Setup
 * runs through Init, InitUI and the CreatCharacter coroutine, and PlayStart then sets the Play
 * status that AllowUITouch requires before any handler acts. OnItemDragDorp and PlayUpdate feed
 * GetBathToolHitDataMessage, which steps progress under a shared time gate and fades the stain and
 * water materials. Each met goal starts ResetButtons; the fifth one runs SwitchToEndFlowMode,
 * which plays fireworks, gives a gift and returns to the map. mCurAnimName, mEffectDuration and
 * mOperatDuration are shared by every tool and by the animation helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;

[AddComponentMenu("Game/Global/Scene Manager - Bathroom")]
public class GameBathroomSceneManager : GameStatusSceneManagerBase {
	#region --Private Member Variable(Serialize)--
	//Particle
	//the shake of water particle
	public GameObject				mShakeWaterParticlePerfab;
	//the shamp particle
	public GameObject				mShampooParticlePerfab;
	/// <summary>
	/// Spawned under the "Center" object at the end of the flow; its GameGiftEffect must report
	/// hidden before the scene leaves for the map.
	/// </summary>
	public GameObject				mGetGiftPrefab;
	/// <summary>
	/// Instantiated at the scene character's position and rotation in CreatCharacter, and stands in
	/// for that character until CleanContent.
	/// </summary>
	public GameObject				mPuppyPrefab;




    #endregion
	#region --Private Member Variables--
	/// <summary>
	/// Parent of every bubble, found by name in InitUI; when it is null, isNearBubble and
	/// DestoryAllBubble do nothing.
	/// </summary>
	private GameObject				BubbleParent;
	/// <summary>
	/// Found by name on the first shower drag and reused afterwards; the shower release stops it.
	/// </summary>
	private GameObject				waterParticle;//the current water partile
    private GameObject				mShakeWaterParticle;//the current shake of water particle
	private GameObject				mShampooParticle;//the current shamp particle
	/// <summary>
	/// Time.time before which a tool's repeating sound or particle is not retriggered. Every tool
	/// shares it, so one tool's gate can delay the next tool's first effect. Example: a brush
	/// stroke at t=10 blocks brush audio until 10.456.
	/// </summary>
	private	float					mEffectDuration;
	/// <summary>
	/// Time gate for progress steps in GetBathToolHitDataMessage. Example: the sponge adds 0.1
	/// progress at most once every 0.2 s, however many hits arrive in between.
	/// </summary>
	private	float					mOperatDuration;
	private float					mAnimationDuration;
	/// <summary>
	/// Set to Play in PlayStart, and to None in InitContent, PlayEnd and SwitchToEndFlowMode;
	/// AllowUITouch is true only while it is Play.
	/// </summary>
	private PlayStatus				mPlayStatus;
	
    

	/// <summary>
	/// Puppy instance used for washing; CleanContent points the dress controller back at the scene
	/// character before it destroys this.
	/// </summary>
	private GameObject				mTempPuppyRole;
	
	//the body of the puppy that gets washed
	private GameObject				makeupTarget;
	/// <summary>
	/// Assigned during each drag from the camera tagged "UI_Root"; PlayUpdate needs it, which works
	/// because isShower only becomes true inside a drag.
	/// </summary>
	private Camera					mUICamera;
	private GameObject				mCheckListObj;
	/// <summary>
	/// Assigned in CreatCharacter from the object named "FinishedParticle", and played once per
	/// completed tool.
	/// </summary>
	private ParticleSystem 			mFinishedParitlce;
	//the contoller of emitter
	private BathroomBubbleEmitController	mEmitController;
	//the controller for UITip
	private GameBathroomTipController	mTipController;
	//the game object for tool shield
	public GameObject mUIToolShieldObj;
	//the current material of stain
	public Material stainMaterialResName;

	//the material of water
	public Material waterMaterialResName;
	/// <summary>
	/// Per-scene copy of the stain material, so that fading its alpha leaves the asset untouched.
	/// </summary>
	private Material mStainMaterial;
	/// <summary>
	/// Per-scene copy of the water material; the shower raises its alpha and the towel lowers it.
	/// </summary>
	private Material mWaterMaterial;
	//the UI of complete list
	private GameUIBathroomCheckListData mBathroomCheckListData;
	//the current particle effetc of big
	private ParticleSystem[] mBigParticles;
	//the index of particle effect of big
	private int mBigIndex;
	//the current particle effect of small
	private ParticleSystem[] mSmallParticles;
	//the index of particle effect of small
	private	int mSmallIndex;
	
	/// <summary>
	/// Becomes true once all five tools are done, and from then on blocks drag start and drag
	/// handling.
	/// </summary>
	private	bool isDisplayAni;

	//the flag of shower for whether it's effect will end
	private bool isShower;

	//the reference of fire work
	public GameObject mFireWorkPrefab;
	#endregion
	/// <summary>
	/// Depth given to a dragged item so it draws above the others; resumeUIDepths restores it on
	/// release.
	/// </summary>
	private int targetUIDepths=11;
	private int resumeUIDepths=6;

	/// <summary>
	/// Name of the animation last started by this class; the value "Standby" is played as the
	/// looping idle of the anim controller.
	/// </summary>
	private string mCurAnimName=string.Empty;
	/// <summary>
	/// Chosen at random as 0 or 1 at each drag start (the int Random.Range excludes its max) and
	/// picks which shower variant animation is queued; release sets it back to -1, so no variant is
	/// queued then.
	/// </summary>
	private int playAnimIndex=-1;
	//the collection for bubbles
	private ArrayList mbubbles=new ArrayList();

	//the animation controller of character
	private GameAnimPlayerController mCharacterAnimPlayerController;

	/// <summary>
	/// Star budget for the brush; GetStarCount subtracts from it each time it hands out stars. The
	/// four fields below are the same kind of budget for the other tools.
	/// </summary>
	public int BrushValue = 16;

	public int PerfumeValue = 16;

	public int ShowersValue = 25;
	
	public int SpongValue = 25;

	public int TowerVaule = 18;

	//the number of leaves to brush off
	private int allLeafNumber=4;

	/// <summary>
	/// Number of tools completed, raised in ResetButtons; 5 means the whole bath is done, and below
	/// 5 prompts may be shown again.
	/// </summary>
	public int showerAllToolCompleteNum {
		get;
		set;
	}

	#region --Public Member Variables--
	/// <summary>
	/// Set when the sponge goal is met. The shower's stain rinse and completion both require it.
	/// </summary>
	public bool SpongeCompleteStatus {
		get;
		set;
	}

	public bool PerfumeCompleteStatus {
		get;
		set;
	}

	/// <summary>
	/// Set once the shower reaches full progress with no bubble open; towel progress does not
	/// advance until this is true.
	/// </summary>
	public bool ShowersCompleteStatus {
	
		get;
		set;
	}
	public bool TowelCompleteStatus {

		get;
		set;
	}
	public bool BrushCompleteStatus {
		get;
		set;
	}
	/// <summary>
	/// Sponge progress, clamped to 0..1 and raised in steps of 0.1. Completion itself depends on
	/// the bubbles, not on this value.
	/// </summary>
	public float SpongeProgressValue {
		get;
		set;
	}

	public float PerfumeProgressValue {
		
		get;
		set;
	}
	
	public float ShowersProgressValue {
		
		get;
		set;
	}
	public float TowelProgressValue {
		
		get;
		set;
	}
	public float BrushProgressValue {
		
		get;
		set;
	}
	public int leafMessionCompleteNum{
		get;
		set;
	}
	#endregion  
	#region --Scene Init--
	
	//Init the scene manager
	protected override void Init () {
		base.Init ();
		
		// Caches the character transforms from the main controller; CreatCharacter and
		// CleanContent use them to swap in the puppy and to restore the character.
		mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
		mCharacterTrans = mGameMainController.SceneCharacterTrans;
		
		mDressController = TallenorDressController.SharedController;
		mData = GameData.SharedData;
	}

	protected override void InitSceneGestureTypes() {
		
		base.InitSceneGestureTypes();
		
		// Adds Tap and Drag to the gesture set from the base; tap reaches ProcessSceneTapAfterBase
		// and drag feeds the tool items.
		mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag;
	}
	//Clean
	protected override void Clean() {
		base.Clean();
	}
	//Init the content of this scene
	protected override void InitContent () {
		base.InitContent();

		mPlayStatus = PlayStatus.None;
	}
	
	//Wait for the scene transition and attach the bubble emitter to the camera
	IEnumerator CreatePuppyProgress() {
		// Polls once per frame until the scene transition is over before touching scene objects.
		while(!mGameMainController.SceneSwitchTransitionFinished) {
			yield return new WaitForEndOfFrame();	
		}
         
        mEmitController = GameObject.FindObjectOfType<BathroomBubbleEmitController>();
        // Reparents the bubble emitter under the main camera's parent so that it moves with the
        // camera rig.
        mEmitController.transform.parent = Camera.main.transform.parent;
		yield break;
	}
	//Clean the content of this scene
	protected override void CleanContent () {
        // Re-enables the collider that CreatCharacter disabled while the puppy was standing in.
        mCharacterTrans.parent.GetComponent<CapsuleCollider>().enabled = true;
        
		if(mTempPuppyRole != null) {
		
			// Points the dress controller back at the scene character first, so the puppy can be
			// cleaned and destroyed without leaving it as the dress target.
			mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
			mDressController.CleanDressCharacter(mTempPuppyRole.transform);
			UnityEngine.Object.Destroy(mTempPuppyRole);
			mTempPuppyRole = null;
		}
        //clean waterParticle
		if(waterParticle!=null)
		{
			UnityEngine.Object.Destroy(waterParticle);
			waterParticle=null;
		}
        
        //clean shake of water
		if(mShakeWaterParticle!=null)
		{
			UnityEngine.Object.Destroy(mShakeWaterParticle);
			mShakeWaterParticle=null;
		}
        //clean shamp particle
		if(mShampooParticle!=null)
		{
			UnityEngine.Object.Destroy(mShampooParticle);
			mShampooParticle=null;
		}
		
		makeupTarget=null;
        // Removes the emitter component, then looks up the remaining emitter in the scene and
        // destroys its whole GameObject.
        UnityEngine.Object.Destroy(mEmitController);
		mEmitController=null;
		// Also destroys the emitter's GameObject found in the scene; the Destroy(mEmitController)
		// above only removed the component.
		UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<BathroomBubbleEmitController>().gameObject);
		mFireWorkPrefab=null;

		base.CleanContent();
	}
	//Init the UI of this scene 
	protected override void InitUI () {
		base.InitUI ();
		
		// Subscribes to every sprite button and drag item under the UI root; CleanUI removes the
		// same handlers, so the two lists have to stay in step.
		GameUISpriteIDButton[] pButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach(GameUISpriteIDButton btn in pButtons) {
			btn.onWidgetClicked += OnSpriteButtonClicked;
			btn.onWidgetPressed += OnSpriteButtonPressed;
			
			//Init the scene icon which will be shown in the bottom left of screen.
			if(btn.buttonId == GameButtonId.Common_Scene_Bathroom) {	
				// Marks the bathroom entry in the scene selector as the current scene.
				mCurSelectSceneBtn = btn.gameObject.GetComponent<GameUISlectSceneButton>();
				mCurSelectSceneBtn.Select = true;
			}
		}
		
		GameUIDragDropItem[] pItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		foreach(GameUIDragDropItem item in pItems) {
			item.onDragDorpItemStart += OnItemDragDorpStart;
		    item.onDragDorpItem += OnItemDragDorp;
            item.onDragDorpItemRelease += OnItemDragDorpRelease;
			
			// The press handler is assigned with "=", so it replaces any press handler the item
			// had before rather than adding to it.
			UIEventListener.Get(item.gameObject).onPress=OnItemPressed;
		}
		

		//the shield of tool
		mUIToolShieldObj=GameObject.Find("Bath_Sprite_ToolShield");
		// The shield stays hidden until the first drag frame; release uses its active state to
		// tell whether a drag really took place.
		mUIToolShieldObj.SetActive(false);
		
		//the list of complete for tool
		mBathroomCheckListData=mUiRootTrans.GetComponentInChildren<GameUIBathroomCheckListData>();
		
		mCheckListObj=GameObject.Find("BathroomUI - Sprite Button (Id) - Checklist");
		
		// Particle pools for completion effects, used round-robin by
		// PlayMessionCompleteParticleEffect (small for leaves, big for tools).
		mBigParticles=GameObject.Find("BigCompleteParticles").GetComponentsInChildren<ParticleSystem>();
		mSmallParticles=GameObject.Find("SmallCompleteParticles").GetComponentsInChildren<ParticleSystem>();
		//the tip controller
		mTipController=mUiRootTrans.GetComponentInChildren<GameBathroomTipController>();

		//the instance of bubbles
		BubbleParent=GameObject.Find("Bubbles");
		if(BubbleParent!=null)
		{
			// Every bubble starts at 0.01 scale and inactive; only the small bubbles are added to
			// mbubbles for the open count.
			foreach(Transform bubble in BubbleParent.transform)
			{
				if(bubble.name=="SamllBubble")
				{
					mbubbles.Add(bubble);
					bubble.transform.localScale=new Vector3(0.01f,0.01f,1f);
					bubble.gameObject.SetActive(false);
				}
				else {
					bubble.transform.localScale=new Vector3(0.01f,0.01f,1f);
					bubble.gameObject.SetActive(false);
				}
			}
		}

		mUiPromptPanel = GameObject.FindWithTag("UIPanel_FeedPrompt");
	}
	//clean the UI
	protected override void CleanUI () {
		GameUISpriteIDButton[] pButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach(GameUISpriteIDButton btn in pButtons) {
			btn.onWidgetClicked -= OnSpriteButtonClicked;
			btn.onWidgetPressed -= OnSpriteButtonPressed;
		}

		GameUIDragDropItem[] pItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		foreach(GameUIDragDropItem item in pItems) {
			item.onDragDorpItemStart -= OnItemDragDorpStart;
			item.onDragDorpItem -= OnItemDragDorp;
            item.onDragDorpItemRelease -= OnItemDragDorpRelease;
		}
		mUIToolShieldObj=null;
		mBathroomCheckListData=null;
		mCheckListObj=null;
		mFinishedParitlce=null;
		base.CleanUI();
	}
	//Process the function when the scene has setting up
	protected override void ProcessWhenSceneInited () {

		base.ProcessWhenSceneInited ();
		
		StartCoroutine(	CreatCharacter());
	}
	//Create character in the scene
	IEnumerator CreatCharacter() {

		// The scene character's parent collider is off for as long as the puppy is shown.
		mCharacterTrans.parent.GetComponent<CapsuleCollider>().enabled = false;
		// Waits one frame before instantiating.
		yield return new WaitForEndOfFrame();
        mTempPuppyRole = UnityEngine.Object.Instantiate(mPuppyPrefab, mCharacterTrans.position, mCharacterTrans.rotation);
			mTempPuppyRole.name = "puppy";
			mTempPuppyRole.transform.parent = mCharacterTrans.parent;
			// Hides the scene character; the puppy instance sits under the same parent.
			mCharacterTrans.gameObject.SetActive(false);
			mTempPuppyRole.transform.localEulerAngles = new Vector3(0f,0f,0f);
		
					
			mDressController.SetDressCharacter(mTempPuppyRole.transform, mData.CharacterRootBoneName);
			
			// Waits until the dress controller reports that every queued style item is loaded,
			// then applies them to the puppy.
			while (!mDressController.AllWillAddedStyleItemsIsReady) {
				yield return new WaitForEndOfFrame();		
			}
			mDressController.UpdateStyleItems(false, false, true);
			// Removes the Rigidbody from the shared parent.
			UnityEngine.Object.Destroy(mTempPuppyRole.transform.parent.GetComponent<Rigidbody>());	
			// Turns the body to 30 degrees on Y and keeps its X and Z angles.
			mTempPuppyRole.transform.Find("character_body_001").localEulerAngles = new Vector3(mTempPuppyRole.transform.Find("character_body_001").localEulerAngles.x, 30f, mTempPuppyRole.transform.Find("character_body_001").localEulerAngles.z);

			mFinishedParitlce = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
		
			//Set up the collider of the body
			foreach(Transform child in mTempPuppyRole.transform){
				if(child.name.Contains("body")){
					makeupTarget = child.gameObject;
					MeshCollider pMeshCollider = makeupTarget.AddComponent<MeshCollider>();
					SkinnedMeshRenderer pMeshRender = makeupTarget.GetComponent<SkinnedMeshRenderer>();
					pMeshCollider.sharedMesh = pMeshRender.sharedMesh;
					GameBathroomColliderData pColliderData = makeupTarget.AddComponent<GameBathroomColliderData>();
					pColliderData.selfBathroomColliderType = BathroomColliderType.Body;
				}
			}
			SkinnedMeshRenderer pBodyMeshRender = makeupTarget.GetComponent<SkinnedMeshRenderer>();
			// Builds three material slots on the body: 0 stain, 1 water, 2 a copy of the original.
			// The renderer first gets a new three-slot array, then that array is read back, filled
			// and assigned again so the change takes effect.
			Material pFirstMaterial = UnityEngine.Object.Instantiate(pBodyMeshRender.material);
			mWaterMaterial = UnityEngine.Object.Instantiate(waterMaterialResName);
			mStainMaterial = UnityEngine.Object.Instantiate(stainMaterialResName);
			pBodyMeshRender.materials = new Material[3];
			Material[] pTempMaterials = pBodyMeshRender.materials;
			pTempMaterials[2] = pFirstMaterial;
			pTempMaterials[1] = mWaterMaterial;
			pTempMaterials[0] = mStainMaterial;
			pBodyMeshRender.materials = pTempMaterials;
			// The water layer starts fully transparent; only the shower makes it visible.
			Color pColor = mWaterMaterial.color;
			pColor.a = 0.0f;
			mWaterMaterial.color = pColor;
			pColor.a = 0.0f;
        //leaf Ribcage
        Transform pTempTrans=GameObject.Find("puppy Head").transform;
        Transform pLeafTrans = GameObject.Find("Leaf_Parent_Ribcage").transform;
        pLeafTrans.parent=pTempTrans;
        pLeafTrans.transform.localPosition = Vector3.zero;
        pLeafTrans.transform.localEulerAngles = Vector3.zero;
        //leaf ArmUpperR
        pTempTrans=GameObject.Find("puppy R UpperArm").transform;
        pLeafTrans = GameObject.Find("Leaf_Parent_Pelvis").transform;
        pLeafTrans.parent=pTempTrans;
        pLeafTrans.transform.localPosition = Vector3.zero;
        pLeafTrans.transform.localEulerAngles = Vector3.zero;

			//leaf head
			pTempTrans=GameObject.Find("puppy Neck1").transform;
			pLeafTrans = GameObject.Find("Leaf_Parent_Head").transform;
			pLeafTrans.parent=pTempTrans;
			pLeafTrans.transform.localPosition = Vector3.zero;
			pLeafTrans.transform.localEulerAngles = Vector3.zero;

			//leaf back
			pTempTrans=GameObject.Find("bizi").transform;
			pLeafTrans = GameObject.Find("Leaf_Parent_Back").transform;
			pLeafTrans.parent=pTempTrans;
			pLeafTrans.transform.localPosition = Vector3.zero;
			pLeafTrans.transform.localEulerAngles = Vector3.zero;
        // Waits another frame before adding the animation controller and starting the idle loop.
        yield return new WaitForEndOfFrame();
        //add CharacterAnimPlayer
		//init CharacterAnimPlayerController
		mCharacterAnimPlayerController = mTempPuppyRole.gameObject.AddComponent<GameAnimPlayerController>();
		mCharacterAnimPlayerController.InitAnimationCompoment(mTempPuppyRole.transform);
		mCharacterAnimPlayerController.PlayCharacterAnimLoop(GameCharacterAnimType.Common_Idle);
		
		yield break;
	}
	//Play
	protected override void PlayStart () {
		base.PlayStart ();

		// From here on AllowUITouch can be true, so the drag and button handlers start to act.
		mPlayStatus = PlayStatus.Play;

		StartCoroutine(CreatePuppyProgress());
	}
	//Play end
	protected override void PlayEnd () {
		mPlayStatus = PlayStatus.None;
		
		base.PlayEnd ();
	}
	//Update every frame in play status
	protected override void PlayUpdate () {
		// While the shower is held over the body, repeats the nozzle sphere cast every frame, so
		// progress keeps going even when no drag event arrives. The nozzle is the point
		// (-135,-150,0) in the item's local space.
		if(isShower==true && mCurSelectItem.mItemId==GameItemId.Bathroom_Showers)
		{
			Vector3 firstpos=mCurSelectItem.transform.TransformPoint(new Vector3(-135, -150, 0));
			Vector3 screenpos=GetUIToScreenPos(mUICamera, firstpos);
			RaycastHit pHit;
			Ray pRay = mMainCamera.ScreenPointToRay(screenpos);	
			
			if(Physics.SphereCast(pRay, 0.2f, out pHit, Mathf.Infinity)) {						
				GameBathroomColliderData target=pHit.transform.GetComponent<GameBathroomColliderData>();
				if(target!=null)
				{
					if(target.selfBathroomColliderType==BathroomColliderType.Body)
					{
						// Plays the shake particle at most once every 2.033 s.
						if(mEffectDuration<Time.time)
						{
							mEffectDuration=Time.time+2.033f;
							mShakeWaterParticle.GetComponent<ParticleSystem>().Play();

						}
						// Sends the hit to GetBathToolHitDataMessage, which uses the shared
						// mOperatDuration gate to step water, stain and shower progress.
						GetBathToolHitDataMessage(mCurSelectItem,pHit.normal, pHit.point);
					}
					else {
						// Hitting anything other than the body ends shower mode until a later drag
						// finds the body again; a cast that hits nothing leaves the mode as it is.
						isShower=false;
					}
				}
				else {
					isShower=false;
				}
			}
		}

		base.PlayUpdate ();
	}
	//Process the back event of scene
	public override bool ProcessBackEvent() {
		
		// The base gets the first chance, then an open checklist is closed. Otherwise the scene
		// switches to the map. Every path returns true, so this scene always consumes the back
		// event.
		if (base.ProcessBackEvent())
			return true;
		
		if (mBathroomCheckListData.IsCheckListShow)
		{
			mBathroomCheckListData.ShowOrHideCureList(false);
			return true;			
		}

		GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
		
		PlayEnd();
		return true;
	}
	#endregion
	#region --Gesture Events--
	
	//Process the event when the dragdorpitem starts draging
	protected void OnItemDragDorpStart(GameUIDragDropItem pItem) {
		// Set before the touch checks, so the item counts as selected even when the rest of the
		// handler is skipped.
		mCurSelectItem = pItem;
		
		if (!AllowUITouch) return;
		if(isDisplayAni==true)
		{
			return;
		}
		StartCoroutine(HidePrompt());
		AllowShowPrompt = false;
		// Picks the shower variant animation for this whole drag.
		playAnimIndex=UnityEngine.Random.Range(0,2);
		switch (pItem.mItemId) {
		
		case GameItemId.Bathroom_Sponge:
			if(mShampooParticle==null)
			{
				// The shampoo particle is created once and parked at y=-100; hits move it onto the
				// body.
				mShampooParticle=GameObject.Instantiate(this.mShampooParticlePerfab,new Vector3(0,-100,0),this.mShampooParticlePerfab.transform.localRotation);
			}
			
			break;
		case GameItemId.Bathroom_Showers:
			// Switches the shower icon to its active sprite; release restores it.
			pItem.GetComponentInChildren<UISprite>().spriteName="puppy_bath_btn_shower_s";
            if (mShakeWaterParticle == null)
            {
				mShakeWaterParticle = GameObject.Instantiate(this.mShakeWaterParticlePerfab, new Vector3(0, 0.01f, 0), this.mShakeWaterParticlePerfab.transform.localRotation);
            }
            // Starts the shower loop sound; PlayTargetEffectAudio does not restart a loop that is
            // already playing.
            PlayTargetEffectAudio(GameAudioClipType.Shower_ShowerWorkAudio, true, false);
			break;
		}
		if(pItem.mItemId==GameItemId.Bathroom_Showers)
		{
			// The shower item raises both its child sprite and its own widget, while the other
			// items raise only their own UISprite; release mirrors this with resumeUIDepths.
			pItem.GetComponentInChildren<UISprite>().depth=targetUIDepths;
			pItem.GetComponent<UIWidget>().depth=targetUIDepths;
			
		}
		else {
			pItem.GetComponent<UISprite>().depth=targetUIDepths;
		}

	}
	
	//Process the event when the dragdorpitem is releasing
	protected void OnItemDragDorpRelease(GameUIDragDropItem pItem) {
		// Cleared first, which also switches off the PlayUpdate shower path through its
		// mCurSelectItem check.
		mCurSelectItem = null;
		
		if (!AllowUITouch) return;
		// A press and release with no accepted drag frame never showed the shield, so the cleanup
		// below is skipped.
		if(!mUIToolShieldObj.activeSelf)
		{
			return;
		}
		// Prompts come back only while fewer than five tools are done.
		if(showerAllToolCompleteNum<5)
		{
			AllowShowPrompt = true;
		}		    
		isShower=false;
		playAnimIndex=-1;
		pItem.ForceResume();

		mUIToolShieldObj.SetActive(false);
		
		switch (pItem.mItemId) {
		
		case GameItemId.Bathroom_Brush:

			// Unless the puppy is already in Standby, plays the tool's end animation and queues
			// Standby to follow it.
			if(this.mCurAnimName!=mData.mCharaterStandby.AnimName)
			{
				this.PlayCharacterAnim(mData.mCharaterShowerEnd);
				StartCoroutine("PlayNextAnimation",mData.mCharaterStandby);
			}
			
			// Passing pIsStop true clears the looping clip instead of playing a sound.
			PlayTargetEffectAudio(GameAudioClipType.Shower_BrushMoveAudio, true, true);
			break;
		case GameItemId.Bathroom_Sponge:
            // Parks the shampoo particle out of view again.
            mShampooParticle.transform.position = Vector3.down * 100f;
			
			if(this.mCurAnimName!=mData.mCharaterStandby.AnimName)
			{
				this.PlayCharacterAnim(mData.mCharaterShowerEnd);
				StartCoroutine("PlayNextAnimation",mData.mCharaterStandby);
			}
			PlayTargetEffectAudio(GameAudioClipType.Shower_ShampooMoveAudio, true, true);
			
			break;
		case GameItemId.Bathroom_Showers:
			pItem.GetComponentInChildren<UISprite>().spriteName="puppy_bath_btn_shower";
			waterParticle.GetComponent<ParticleSystem>().Stop();
			mShakeWaterParticle.GetComponent<ParticleSystem>().Stop();
		
			if(this.mCurAnimName!=mData.mCharaterStandby.AnimName)
			{
				this.PlayCharacterAnim(mData.mCharaterWater);
				StartCoroutine("PlayNextAnimation",mData.mCharaterStandby);
			}
			
			PlayTargetEffectAudio(GameAudioClipType.Shower_ShowerWorkAudio, true, true);
			break;
		case GameItemId.Bathroom_Tower:

			if(this.mCurAnimName!=mData.mCharaterStandby.AnimName)
			{
				this.PlayCharacterAnim(mData.mCharaterShowerEnd);
				StartCoroutine("PlayNextAnimation",mData.mCharaterStandby);
			}
			
			PlayTargetEffectAudio(GameAudioClipType.Shower_TowelWorkAudio, true, true);
			break;
		case GameItemId.Bathroom_Perfume:
			pItem.GetComponentInChildren<ParticleSystem>().Stop();
			// Perfume skips the end animation once all five tools are done, so the end flow's
			// animations are not overridden.
			if(showerAllToolCompleteNum<5)
			{
				if(this.mCurAnimName!=mData.mCharaterStandby.AnimName)
				{
					this.PlayCharacterAnim(mData.mCharaterShowerEnd);
					StartCoroutine("PlayNextAnimation",mData.mCharaterStandby);
				}
			}
			break;
		}
		if(pItem.mItemId==GameItemId.Bathroom_Showers)
		{
			pItem.GetComponentInChildren<UISprite>().depth=resumeUIDepths;
			pItem.GetComponent<UIWidget>().depth=resumeUIDepths;			
		}
		else {
			pItem.GetComponent<UISprite>().depth=resumeUIDepths;
		}

		// The brush has its own tip effect, which is stopped only while the brush is unfinished;
		// every other tool stops the shared tip.
		if(pItem.mItemId==GameItemId.Bathroom_Brush)
		{
			if(!BrushCompleteStatus)
			{
				mTipController.StopBrushTipsEffect();
			}
		}
		else
		{
			mTipController.StopTipEffect();
		}
	}
	private bool isColliderBrush()
	{
		return false;
	}
	private bool isColliderPerfume()
	{
		return false;
	}
	private bool isColliderShowers()
	{
		return false;
	}
	private bool isColliderSponge()
	{
		return false;
	}
	
	//Process the event when the item is draging
	protected void OnItemDragDorp(GameUIDragDropItem pItem) {
		if (!AllowUITouch)
			return;
	
		if (isDisplayAni)
			return;

		// The shield stays visible for the rest of the drag and is the flag that release checks.
		if(!mUIToolShieldObj.activeSelf)
		{
			mUIToolShieldObj.SetActive(true);
			
		}
		// Uses the camera tagged "UI_Root"; if several match, the last one found wins.
		foreach (Camera mcam in Camera.allCameras) {
			if(mcam.tag=="UI_Root")
			{
				this.mUICamera=mcam;
			}
		}
		// Converts the item's UI position to a screen point and then to a main camera ray into the
		// 3D scene.
		Vector3 pNGUIPos = pItem.transform.position;
		Vector3 screenpos=  GetUIToScreenPos(mUICamera, pNGUIPos);
		Ray pRay = mMainCamera.ScreenPointToRay(screenpos);	
		switch(pItem.mItemId) {
			case GameItemId.Bathroom_Brush:

				RaycastHit pHit2;
				if(Physics.Raycast(pRay,out pHit2, Mathf.Infinity)) {						
					GameBathroomColliderData data=pHit2.transform.GetComponent<GameBathroomColliderData>();
					if(data!=null){
						
						// A leaf hit removes that leaf, plays a small burst and counts it. With
						// allLeafNumber 4 the fourth leaf completes the brush. LeafFallEffect
						// disables the leaf's collider, so a leaf cannot be counted twice.
						if(data.selfBathroomColliderType==BathroomColliderType.LeafType)
						{
							if(!BrushCompleteStatus)
							{
								mTipController.StopBrushTipsEffect();
							}
						    mTipController.StopFingerTip();
							LeafFallEffect(data.transform);
							PlayMessionCompleteParticleEffect(0, pItem.transform.position);
                            leafMessionCompleteNum++;
							if(leafMessionCompleteNum==allLeafNumber)
							{
								BrushCompleteStatus=true;
								StartCoroutine(ResetButtons(pItem.transform));
							}
							PlayTargetEffectAudio(GameAudioClipType.Shower_BrushDropAudio, false, false);
						}
						else if(data.selfBathroomColliderType==BathroomColliderType.Body)
						{
							mTipController.StopFingerTip();
							if(mEffectDuration<Time.time)
							{
								// Brush stroke sound at most every 0.456 s.
								mEffectDuration=Time.time+0.456f;
								PlayTargetEffectAudio(GameAudioClipType.Shower_BrushMoveAudio, false, false);
							}
							// Leaves Standby for the shower start animation, then queues the
							// drag's variant unless that variant is already playing.
							if(mCurAnimName==mData.mCharaterStandby.AnimName)
							{
								this.PlayCharacterAnim(mData.mCharaterShowerStart);

							}
							if(playAnimIndex==0)
							{
								if(!mTempPuppyRole.GetComponent<Animation>().IsPlaying(mData.mCharaterShowerFirst.AnimName))
								{
									StartCoroutine("PlayNextAnimation",mData.mCharaterShowerFirst);
								}
							}
							else if(playAnimIndex==1)
							{
								if(!mTempPuppyRole.GetComponent<Animation>().IsPlaying(mData.mCharaterShowerSecond.AnimName))
								{
									StartCoroutine("PlayNextAnimation",mData.mCharaterShowerSecond);
								}
							}
							
						}
						
					}
				}
				
				break;
			case GameItemId.Bathroom_Sponge:
			
				// Grows or opens bubbles near the sponge, compared in UI world coordinates.
				isNearBubble(pItem.transform.position);
			
				RaycastHit pHit1;
				if(Physics.Raycast(pRay,out pHit1, Mathf.Infinity)) {						
					GameBathroomColliderData data=pHit1.transform.GetComponent<GameBathroomColliderData>();
					if(data!=null && data.selfBathroomColliderType==BathroomColliderType.Body){
						mTipController.StopTipEffect();
						if(mEffectDuration<Time.time)
						{
							mEffectDuration=Time.time+0.626f;
							PlayTargetEffectAudio(GameAudioClipType.Shower_ShampooMoveAudio, false, false);
						}
						GetBathToolHitDataMessage(pItem,pHit1.normal, pHit1.point);
						if(mCurAnimName==mData.mCharaterStandby.AnimName)
						{
							this.PlayCharacterAnim(mData.mCharaterShowerStart);
							
						}
						if(playAnimIndex==0)
						{
							if(!mTempPuppyRole.GetComponent<Animation>().IsPlaying(mData.mCharaterShowerFirst.AnimName))
							{
								StartCoroutine("PlayNextAnimation",mData.mCharaterShowerFirst);
							}
						}
						else if(playAnimIndex==1)
						{
							if(!mTempPuppyRole.GetComponent<Animation>().IsPlaying(mData.mCharaterShowerSecond.AnimName))
							{
								StartCoroutine("PlayNextAnimation",mData.mCharaterShowerSecond);
							}
						}					   
					}
				}
                
				break;
			case GameItemId.Bathroom_Showers:
			
				if(waterParticle==null)
				{
					waterParticle=GameObject.Find("Particle_water_003");
				}
				waterParticle.GetComponent<ParticleSystem>().Play();
				// Puts the water stream 1.1 units in front of the main camera at the item's screen
				// point.
				waterParticle.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(screenpos.x,screenpos.y,(1.1f))) ;
				// Casts from the nozzle point rather than from the item centre.
				Vector3 firstpos=pItem.transform.TransformPoint(new Vector3(-135, -150, 0));
				Vector3 firstscreenpos=GetUIToScreenPos(mUICamera, firstpos);
				pRay = mMainCamera.ScreenPointToRay(firstscreenpos);	
					
				RaycastHit pHit3;
				if(Physics.SphereCast(pRay, 0.2f,out pHit3, Mathf.Infinity)) {						
					GameBathroomColliderData data=pHit3.transform.GetComponent<GameBathroomColliderData>();
					if(data!=null && data.selfBathroomColliderType==BathroomColliderType.Body){
						mTipController.StopTipEffect();
						// Turns on the per-frame shower path in PlayUpdate.
						isShower=true;
						if(mCurAnimName==mData.mCharaterStandby.AnimName)
						{
							this.PlayCharacterAnim(mData.mCharaterShowerStart);
						}
						
						if(playAnimIndex==0)
						{
							if(!mTempPuppyRole.GetComponent<Animation>().IsPlaying(mData.mCharaterShowerFirst.AnimName))
							{
								StartCoroutine("PlayNextAnimation",mData.mCharaterShowerFirst);
							}
						}
						else if(playAnimIndex==1)
						{
							if(!mTempPuppyRole.GetComponent<Animation>().IsPlaying(mData.mCharaterShowerSecond.AnimName))
							{
								StartCoroutine("PlayNextAnimation",mData.mCharaterShowerSecond);
							}
						}
					}
				}
				Vector3 firstpos2 = pItem.transform.TransformPoint(new Vector3(-135, -150, 0));
				Vector3 screenpos2 = GetUIToScreenPos(mUICamera, firstpos2);
				// A second cast through the UI camera finds bubbles; a visible bubble shrinks only
				// when no iTween is running on it, so shrinks do not stack.
				Ray pRay2 = mUICamera.ScreenPointToRay(screenpos2);
				RaycastHit pHit2_2;
				if(Physics.SphereCast(pRay2, 0.2f, out pHit2_2, Mathf.Infinity))
				{
				    GameBathroomColliderData data=pHit2_2.transform.GetComponent<GameBathroomColliderData>();

					if(pHit2_2.transform.GetComponent<BathroomBubbleAnimationPlay>()!=null)
					{
						if(pHit2_2.transform.localScale.x>0)
						{
							//shrink the bubble when it is visible
							
							if(pHit2_2.transform.gameObject.GetComponent<iTween>()==null)
							{
								StartCoroutine(pHit2_2.transform.gameObject.GetComponent<BathroomBubbleAnimationPlay>().PlayToSmallAnimation());
							}
						}
					}
				}
				
                
				break;
			case GameItemId.Bathroom_Tower:
				RaycastHit pHit;
				if(Physics.Raycast(pRay,out pHit, Mathf.Infinity)) {						
					GameBathroomColliderData data=pHit.transform.GetComponent<GameBathroomColliderData>();
					if(data!=null && data.selfBathroomColliderType==BathroomColliderType.Body){
						mTipController.StopTipEffect();
						if(mEffectDuration<Time.time)
						{
							mEffectDuration=Time.time+0.626f;
							PlayTargetEffectAudio(GameAudioClipType.Shower_TowelWorkAudio, false, false);
						}
						GetBathToolHitDataMessage(pItem,pHit.normal, pHit.point);
						if(mCurAnimName==mData.mCharaterStandby.AnimName)
						{
							this.PlayCharacterAnim(mData.mCharaterShowerStart);
							
						}
						if(playAnimIndex==0)
						{
							if(!mTempPuppyRole.GetComponent<Animation>().IsPlaying(mData.mCharaterShowerFirst.AnimName))
							{
								StartCoroutine("PlayNextAnimation",mData.mCharaterShowerFirst);
							}
						}
						else if(playAnimIndex==1)
						{
							if(!mTempPuppyRole.GetComponent<Animation>().IsPlaying(mData.mCharaterShowerSecond.AnimName))
							{
								StartCoroutine("PlayNextAnimation",mData.mCharaterShowerSecond);
							}
						}
						
					}
				}
				break;
			case GameItemId.Bathroom_Perfume:
			
				RaycastHit pHit4;
				if(Physics.Raycast(pRay,out pHit4, Mathf.Infinity)) {						
					GameBathroomColliderData data=pHit4.transform.GetComponent<GameBathroomColliderData>();
					if(data!=null && data.selfBathroomColliderType==BathroomColliderType.Body){
						mTipController.StopTipEffect();
						if(mEffectDuration<Time.time)
						{
							
							// Perfume sprays in bursts with a random gap of 0.5 to 0.8 s.
							mEffectDuration=Time.time+UnityEngine.Random.Range(0.5f,0.8f);
							
							pItem.GetComponentInChildren<ParticleSystem>().Play();
							PlayTargetEffectAudio(GameAudioClipType.Shower_PerfumeWorkAudio, false, false);
						}
						
						GetBathToolHitDataMessage(pItem,pHit4.normal, pHit4.point);
					}
				}
				break;

		}
	
	}
	private GameObject InstantiateItemObj(GameObject pObj) {
		GameObject pItemObj = UnityEngine.Object.Instantiate(pObj);
		
		// Places the new object at the world point under the current touch, at depth 0 from the
		// main camera.
		pItemObj.transform.localPosition = TallenorGlobalDefs.GetWorldPos(mMainCamera, UICamera.currentTouch.pos, 0f);
		return pItemObj;
	}

	//	Process the function when click the button
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton) {
		// Starts out as handled; ids not listed here fall through to the base class.
		bool isBtnDealed = true;
		switch (pButton.ButtonId) {
			case GameButtonId.Bathroom_checklist_Open:
				StartCoroutine(HidePrompt());
				
				AllowShowPrompt = false;
				// Opening the checklist hides prompts and blocks new ones until it closes.
				mBathroomCheckListData.ShowOrHideCureList(true);
				break;
				
			case GameButtonId.Bathroom_checklist_Close:
                    
				if(showerAllToolCompleteNum<5)
				{
						AllowShowPrompt = true;

				}
			
				mBathroomCheckListData.ShowOrHideCureList(false);
				break;
            case GameButtonId.Map_PaintGame:
			Dictionary<string,object>p=new Dictionary<string,object>();
						p.Add("Click","Click");
						// Logs a click event under "Bathroom_Click_Painting", then stores the
						// bathroom as the scene to return to from painting.
						TallenorAdRewardController.SharedController.ActivitiesNumberCount("Bathroom_Click_Painting",p);
                GameData.SharedData.targetSceneIdToPainting = GameSceneId.Bathroom;
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.PaintGame);
                PlayEnd();
                break;
			default:
				isBtnDealed = false;
				break;
		}
		
		if (!isBtnDealed) {
			isBtnDealed = base.ProcessButtonClick(pButton);
		}
		return isBtnDealed;
	}
	protected void OnItemPressed(GameObject pObj, bool pIsPress)
	{
		// Stops the item's rotation tween when it is pressed.
		TweenRotation tempRotation=pObj.GetComponent<TweenRotation>();
		if(tempRotation!=null)
		{
			tempRotation.enabled=false;
			tempRotation.transform.Rotate(Vector3.zero);
		}
		GameUIDragDropItem toolItem=pObj.GetComponent<GameUIDragDropItem>();
        if (pIsPress)
        {
			// Pressing starts a finger tip for an unfinished tool; the brush uses its own brush
			// tip. For the other tools the tip effect coroutine starts even when the tool is done.
			if(toolItem.mItemId==GameItemId.Bathroom_Brush)
			{
				if(!BrushCompleteStatus)
				{
					mTipController.startBrushTip();
					mTipController.StartBrushFingerTip(pObj.transform.position);

				}
			}
			else if(toolItem.mItemId==GameItemId.Bathroom_Perfume)
			{
				if(!PerfumeCompleteStatus)
				{
					mTipController.StartFingerTip(pObj.transform.position);
				}
                StartCoroutine(mTipController.StartTipEffect());
			}
			else if(toolItem.mItemId==GameItemId.Bathroom_Showers)
			{
				if(!ShowersCompleteStatus)
				{
					mTipController.StartFingerTip(pObj.transform.position);
				}
                StartCoroutine(mTipController.StartTipEffect());
			}
			else if(toolItem.mItemId==GameItemId.Bathroom_Sponge)
			{
				if(!SpongeCompleteStatus)
				{
					mTipController.StartFingerTip(pObj.transform.position);
				}
                StartCoroutine(mTipController.StartTipEffect());
			}
			else if(toolItem.mItemId==GameItemId.Bathroom_Tower)
			{
				if(!TowelCompleteStatus)
				{
					mTipController.StartFingerTip(pObj.transform.position);
				}
                StartCoroutine(mTipController.StartTipEffect());
			}
		}
        else if (toolItem.mItemId == GameItemId.Bathroom_Brush)
        {
			if(!BrushCompleteStatus)
			{
				mTipController.StopBrushTipsEffect();
			}
		}
        else
        {
            mTipController.StopTipEffect();
        }

	}
	public void GetToolCompleteMessage(GameUIDragDropItem pToolType)
	{
		// Plays the checklist animation and marks this tool's step. The progress is completed
		// count over five, e.g. 3 done gives 0.6.
		mCheckListObj.GetComponent<Animation>().Play();
		mBathroomCheckListData.ActiveCureStepFinishedObj(pToolType);
		float currentPercent=showerAllToolCompleteNum/5.0f;
		mBathroomCheckListData.SetCureProgressValue(currentPercent);
	}
	public void GetBathToolHitDataMessage(GameUIDragDropItem pTargetType,Vector3 pNormalVec,Vector3 pHitPos)
	{
		switch(pTargetType.mItemId)
		{
		case GameItemId.Bathroom_Sponge:
			// Puts the shampoo particle at the hit, turns it to face along the surface normal, and
			// pushes it 0.1 units out along that normal.
			mShampooParticle.transform.position = pHitPos;
			mShampooParticle.transform.forward = pNormalVec;
			Vector3 offset=mShampooParticle.transform.TransformPoint(Vector3.forward*0.1f);
			mShampooParticle.transform.position=offset;
			if(mOperatDuration<Time.time)
			{
				if(!SpongeCompleteStatus)
				{
					Color _color=mStainMaterial.color;
					// Fades the stain by 0.15 per step but never below 0.5. Example: 1.0, 0.85,
					// 0.70, 0.55, then 0.40 is clamped to 0.5, and it stays there.
					if(_color.a>0.5f)
					{
						_color.a-=0.15f;
						_color.a=Mathf.Clamp(_color.a,0.5f,1f);
						mStainMaterial.color=_color;
					}
				}
			
				mOperatDuration=Time.time+0.2f;
				
				SpongeProgressValue+=0.1f;
				SpongeProgressValue=Mathf.Clamp(SpongeProgressValue,0f,1f);
				
				// The sponge is complete only when every tracked small bubble is open; if the list
				// is empty the count is 0 equal to 0, so the first step completes it.
				if(OpenBubbleCount()==mbubbles.Count)
				{
				    if(SpongeCompleteStatus==false)
					{
						StartCoroutine(ResetButtons(pTargetType.transform));
				    }
					SpongeCompleteStatus=true;
				}
			}

			break;
		case GameItemId.Bathroom_Showers:
			if(mShampooParticle!=null)
			{
				// Fades every live shampoo particle's alpha by 0.8 per second of frame time, so
				// the lather rinses away while the water runs.
				int particleCount = mShampooParticle.GetComponentInChildren<ParticleSystem>().particleCount;
				ParticleSystem.Particle[] particle = new ParticleSystem.Particle[particleCount];
				mShampooParticle.GetComponentInChildren<ParticleSystem>().GetParticles(particle);
				for (int i = 0; i < particle.Length; i++) {
					Color32 _col = particle[i].color;
					Color targetCol = (Color)_col;
					targetCol.a -= Time.deltaTime*0.8f;
					targetCol.a = Mathf.Clamp(targetCol.a, 0, 1);
					particle[i].color = (Color32)targetCol;
				}
				mShampooParticle.GetComponentInChildren<ParticleSystem>().SetParticles(particle, particleCount);

			}
			
			if(mOperatDuration<Time.time)
			{
				// Each shower step, at most every 0.27 s, raises the water alpha by 0.1.
				mOperatDuration=Time.time+0.27f;
				Color _color=mWaterMaterial.color;
				
				_color.a+=0.1f;
				_color.a=Mathf.Clamp(_color.a,0f,1f);
				mWaterMaterial.color=_color;
				
				// Once no tracked bubble is open, shrinks every remaining active bubble.
				if(OpenBubbleCount()==0)
				{
					DestoryAllBubble();
				}
        
				// Before the sponge is done, the shower only wets the body and earns no progress.
				if(this.SpongeCompleteStatus==false)
				{
					return;
				}
				Color m_color=mStainMaterial.color;
				// Only stain that the sponge already brought down to 0.5 is rinsed: 0.5, 0.35,
				// 0.2, 0.05, then 0.
				if(m_color.a<=0.5f)
				{
					m_color.a-=0.15f;
					m_color.a=Mathf.Clamp(m_color.a,0,1f);
					mStainMaterial.color=m_color;
				}
				ShowersProgressValue+=0.1f;
				ShowersProgressValue=Mathf.Clamp(ShowersProgressValue,0f,1f);
				if(OpenBubbleCount()==0)
				{
					// Needs full shower progress, at least ten gated steps, and no open bubble.
					if(ShowersCompleteStatus==false&& ShowersProgressValue==1f)
					{
						StartCoroutine(ResetButtons(pTargetType.transform));
						ShowersCompleteStatus=true;
						DestoryAllBubble();
					}
				}
			}
			break;
		case GameItemId.Bathroom_Tower:
			if(mOperatDuration<Time.time)
			{
				mOperatDuration=Time.time+0.2f;
				Color _color=mWaterMaterial.color;
				
				// The towel dries 0.15 water alpha per 0.2 s step, but progress only starts once
				// the shower is complete.
				_color.a-=0.15f;
				_color.a=Mathf.Clamp(_color.a,0f,1f);
				mWaterMaterial.color=_color;
				if(ShowersCompleteStatus==false)
				{
					return;
				}
        
				TowelProgressValue+=0.1f;
				TowelProgressValue=Mathf.Clamp(TowelProgressValue,0f,1f)
					;
				if(TowelProgressValue==1f)
				{
					if(TowelCompleteStatus==false)
					{
						StartCoroutine(ResetButtons(pTargetType.transform));
					}
					TowelCompleteStatus=true;
				}
			}
			break;
		case GameItemId.Bathroom_Perfume:
			if(mOperatDuration<Time.time)
			{
				mOperatDuration=Time.time+0.2f;
				// Perfume completes after ten gated steps of 0.2 s spent on the body.
				PerfumeProgressValue+=0.1f;
				PerfumeProgressValue=Mathf.Clamp(PerfumeProgressValue,0f,1f);
				if(PerfumeProgressValue==1f)
				{
					if(PerfumeCompleteStatus==false)
					{
						StartCoroutine(ResetButtons(pTargetType.transform));
					}
					
					PerfumeCompleteStatus=true;
				}
			}
			break;
		}
	}
	//Move to original point
	IEnumerator ResetButtons(Transform pTrans)
	{
		// Counts the tool as done before the checklist reads the count, then sends the item home
		// and starts its star rewards.
		mFinishedParitlce.Play ();
		PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio, false, false);
		showerAllToolCompleteNum++;
		GetToolCompleteMessage(pTrans.GetComponent<GameUIDragDropItem>());

        MoveToOriginalPoint(pTrans);

		//add star
		StartCoroutine(PlayStar(pTrans.GetComponent<GameUIDragDropItem>().mItemId));
        yield return new WaitForSeconds(0.3f);
		// Marking it completed drops the item from GetGameUIDragDropItems and shows its completion
		// badge.
		pTrans.GetComponent<GameUIDragDropItem>().IsCompleted=true;
		pTrans.parent.Find("CompleteParent").gameObject.SetActive(true);
		PlayMessionCompleteParticleEffect(1, pTrans.position);
		PlayTargetEffectAudio(GameAudioClipType.Shower_ToolFinishedAudio, false, false);
		// On the fifth tool, waits until the base status value reaches 100, logs a completion
		// event named after the scene, locks input and returns any held item. It then waits until
		// the named popups are gone before the end flow starts.
		if(showerAllToolCompleteNum==5)
		{
			while(mCurStatusValue<100)
			{
				yield return new WaitForEndOfFrame();
			}
			Dictionary<string,object>pCompletedEvent=new Dictionary<string,object>();
				pCompletedEvent.Add("Completed","Completed");
				TallenorAdRewardController.SharedController.ActivitiesNumberCount(mData.mSceneName[mGameMainController.CurSceneId]+"_Completed",pCompletedEvent);
			isDisplayAni=true;
			if(mCurSelectItem!=null)
			{
				mUIToolShieldObj.SetActive(true);
				MoveToOriginalPoint(mCurSelectItem.transform);
			}
			AllowShowPrompt = false;
			StartCoroutine(HidePrompt());
			
			while(GameObject.Find("TextureList")!=null || GameObject.Find("Popup - Obj - SelectScene(Clone)")!=null)
			{
				yield return new WaitForEndOfFrame();
			}
			
		StartCoroutine(SwitchToEndFlowMode());
		}
		yield break;
	}
	//move to original point
    public void MoveToOriginalPoint(Transform pTrans)
    {
        // Resets scale, runs the release handler so effects and sounds stop, and tweens the item
        // to local zero over 0.3 s.
        pTrans.localScale = new Vector3(1f, 1f, 1f);
        pTrans.GetComponent<GameUIDragDropItem>().IsCollision = true;
        pTrans.GetComponent<GameUIDragDropItem>().ForceResume();
        OnItemDragDorpRelease(pTrans.GetComponent<GameUIDragDropItem>());
        iTween.MoveTo(pTrans.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
    }
	private void LeafFallEffect(Transform pLeafTrans)
	{
		// Removes the leaf's tip object (named "tip" plus the leaf name), detaches the leaf,
		// disables its collider and throws it with an impulse; it is destroyed after 1 s.
		if(GameObject.Find("tip"+pLeafTrans.name)!=null)
		{
			GameObject.Destroy(GameObject.Find("tip"+pLeafTrans.name));
		}
		pLeafTrans.parent=null;
		pLeafTrans.GetComponent<BoxCollider>().enabled=false;
		Rigidbody pRigidbody=pLeafTrans.gameObject.AddComponent<Rigidbody>();
		pRigidbody.AddForce(pLeafTrans.forward*0.8f,ForceMode.Impulse);
		GameObject.Destroy(pLeafTrans.gameObject,1.0f);
	}
	#endregion
	#region --Proceess Scene State Data Change--
	
	//The flag for allow ui event
	protected override bool AllowUITouch {
		get {
			// Touch needs both the Play status and whatever the base requires.
			return mPlayStatus == PlayStatus.Play && base.AllowUITouch;
		}
	}
	#endregion
	private int GetStarCount(GameItemId pItemId)
	{
		// Asks RandomOneStarValue for a count against this tool's budget. A positive count is
		// taken from the budget and returned; any other result is returned without touching the
		// budget. Unknown ids give 0.
		switch (pItemId) {
		case GameItemId.Bathroom_Brush:
			int _brushStarCount = RandomOneStarValue(BrushValue);
			if(_brushStarCount>0)
			{
				BrushValue -= _brushStarCount;
				return _brushStarCount;
			}
			else 
			{
				return _brushStarCount;
			}
		case GameItemId.Bathroom_Sponge:
			int _spongeStarCount = RandomOneStarValue(SpongValue);
			if(_spongeStarCount>0)
			{
				SpongValue -= _spongeStarCount;
				return _spongeStarCount;
			}
			else 
			{
				return _spongeStarCount;
			}
		case GameItemId.Bathroom_Showers:
			int _showersStarCount = RandomOneStarValue(ShowersValue);
			if(_showersStarCount>0)
			{
				ShowersValue -= _showersStarCount;
				return _showersStarCount;
			}
			else 
			{
				return _showersStarCount;
			}
		case GameItemId.Bathroom_Tower:
			int _towelStarCount = RandomOneStarValue(TowerVaule);
			if(_towelStarCount>0)
			{
				TowerVaule -= _towelStarCount;
				return _towelStarCount;
			}
			else 
			{
				return _towelStarCount;
			}
		case GameItemId.Bathroom_Perfume:
			int _perfumeStarCount = RandomOneStarValue(PerfumeValue);
			if(_perfumeStarCount>0)
			{
				PerfumeValue -= _perfumeStarCount;
				return _perfumeStarCount;
			}
			else 
			{
				return _perfumeStarCount;
			}
		}
		return 0;
	}
	private IEnumerator PlayStar(GameItemId pItem)
	{
		int itemCount = GetStarCount(pItem);
		// Sends one flying star from (0,300) to the status icon per positive count, 0.4 s apart,
		// until GetStarCount returns 0 or less.
		while (itemCount>0) {
			StartCoroutine(this.ItemStatusSingleFinished(new Vector3(0f,300f), GameObject.FindWithTag("Scene_StatusIcon").transform.position,itemCount));
			itemCount = GetStarCount(pItem);
			yield return new WaitForSeconds(0.4f);
		}
		yield break;
	}
	#region --Private Fun--
	//	Switch game to end flow mode
	IEnumerator SwitchToEndFlowMode() {
		
		// Touch is now blocked through AllowUITouch.
		mPlayStatus = PlayStatus.None;
		
		
		yield return new WaitForEndOfFrame();
		
		GameObject pGiftParentObj = GameObject.Find("Center");
		
		this.PlayCharacterAnim(mData.mCharaterSpaHappy);
        PlayAudio(new TallenorRoleIdleAnimAudioData("2.34",false));
		StartCoroutine("PlayNextAnimation",mData.mCharaterStandby);

		// Fireworks go 100 units above the "Center" object; after 4.3 s the gift is added to the
		// data and its effect flies to the home button.
		GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mFireWorkPrefab);
		
		pFireWorkObj.transform.localPosition = Vector3.up * 100f;
		
		
		PlayTargetEffectAudio(GameAudioClipType.FireWork_Audio, false, false);
		
		yield return new WaitForSeconds(4.3f);
		//init the gift
        mData.GiftAdd(1);
		GameObject giftEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mGetGiftPrefab);
		
		giftEffectObj.transform.localPosition = Vector3.zero;
		
		giftEffectObj.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Home").transform;
		
		PlayTargetEffectAudio(GameAudioClipType.common_GetGiftAudio, false, false);
		
		yield return new WaitForSeconds(1f);

		PlayTargetEffectAudio(GameAudioClipType.common_GiftEffectAudio, false, false);
		
		GameGiftEffect giftEffect = giftEffectObj.GetComponent<GameGiftEffect>();
		
		// Leaves for the map only once the gift effect reports that it is hidden.
		while (!giftEffect.IsGiftEffectHide) {
			yield return new WaitForEndOfFrame();
		}

		EnterGameScene(GameSceneId.Map);

		yield break;
	}
	//	Play the sound effect
	public void PlayTargetEffectAudio(GameAudioClipType pTargetType, bool pIsLoop = false, bool pIsStop = false) {
		// Does nothing when music is off, when the type has no clip name, or when the clip cannot
		// be loaded.
		if (!mGameMainController.MusicIsOn) return;
		
		string pAudioClipName = mData.GameSceneAudioClipData(pTargetType);
		if (pAudioClipName == string.Empty) return;
		
		// Adds the AudioSource on first use.
		if (this.GetComponent<AudioSource>() == null) {
			this.gameObject.AddComponent<AudioSource>();
		}
		
		if (pIsStop) {
            GetComponent<AudioSource>().clip = null;
			return;
		}
		
		AudioClip pNewClip = Resources.Load(pAudioClipName, typeof(AudioClip)) as AudioClip;
		if (pNewClip == null) return;
		
		if (pIsLoop) {
			
			// A loop restarts only when its clip differs, so repeated calls with the same type
			// keep it playing.
			if (this.GetComponent<AudioSource>().clip != pNewClip) {
				
				this.GetComponent<AudioSource>().loop = true;
				this.GetComponent<AudioSource>().clip = pNewClip;
				this.GetComponent<AudioSource>().Play();
			}
		} else {
			// One-shots go through NGUITools and do not touch the looping source.
			NGUITools.PlaySound(pNewClip);
		}
	}

	//Process the event when the sprite button is draging start
	protected virtual void OnSpriteButtonDragStart(TallenorUIWidget<TallenorUISpriteButtonData> pButton) {
		if (!AllowUITouch) return;
		Vector2 pTouchPos = UICamera.currentTouch.pos;
		
	}
	//Process the event when the sprite button is draging
	protected virtual void OnSpriteButtonDrag(GameObject[] pObjs, Dictionary<GameObject, string[]> pAnis) {
		if (!AllowUITouch) return;
	}
	//Process the event when the sprite button is releasing
	protected virtual void OnSpriteButtonDragEnd(TallenorUIWidget<TallenorUISpriteButtonData> pButton) {
		if (!AllowUITouch) return;
	}

	//	Play ani start event
	private void PlayAniStartEvent(GameObject pItem, string pAniName) {
		
	}
	//	Play ani finish event
	private void PlayAniFinshEvent(GameObject pItem, string pAniName) {
		
	}
	
	private Vector3 GetUIToScreenPos(Camera pCamera, Vector3 pPos) {
		return pCamera.WorldToScreenPoint(pPos);
	}
	
	/// <summary>
	/// Returns the first object hit by a main camera ray through the screen point, or null when
	/// nothing is hit.
	/// </summary>
	private GameObject GetMainCameraScreenRay(Vector3 pScreenPos) {
		Ray pRay = mMainCamera.ScreenPointToRay(pScreenPos);
		RaycastHit pHit;
		if (Physics.Raycast(pRay, out pHit, Mathf.Infinity)) {
			return pHit.transform.gameObject;
		}
		return null;
	}
	
	private Vector3 GetScreenToUIWorldPos(Vector3 pPos) {
		return mUICamera.ScreenToWorldPoint(pPos);
	}
	//Play the particle effect that mession coplete
	//pGroupIndex is grop targetindex
	//pTargetPosition is the effect position
	public void PlayMessionCompleteParticleEffect(int pGroupIndex, Vector3 pTargetPosition)
	{
		// Round-robin pools: group 0 uses the small particles, group 1 the big ones plus a sound,
		// and any other index does nothing. Example: with 3 small particles the uses go 0,1,2,0.
		// The wrap is checked before each use, so the index stays in range while the array is not
		// empty.
		if (pGroupIndex == 0) {
	        
	        if (mSmallIndex == mSmallParticles.Length) {
	            mSmallIndex = 0;
	        }
	        mSmallParticles[mSmallIndex].transform.position = pTargetPosition;
	        mSmallParticles[mSmallIndex].Play();
	        mSmallIndex++;
	        return;
	    }
	    if (pGroupIndex == 1) {
	        
	        if (mBigIndex == mBigParticles.Length) {
	            mBigIndex = 0;
	        }
	        PlayTargetEffectAudio(GameAudioClipType.Clinic_SingleCompleteAudioClip, false, false);
	        mBigParticles[mBigIndex].transform.position = pTargetPosition;
	        mBigParticles[mBigIndex].Play();
	        mBigIndex++;
	        return;
	    }
	}
	public void PlayCharacterAnim(TallenorRoleIdleAnimData pCharacterAnimType, WrapMode pCharacterAnimWrapMode = WrapMode.Once) {
		// Cancels any queued PlayNextAnimation; this works by name because every start uses the
		// string form. The same name twice is ignored, and "Standby" becomes the controller's idle
		// loop instead of a crossfade.
		StopCoroutine("PlayNextAnimation");
		mCharacterAnimPlayerController.StopLoopAnimAndAudio();
		Animation pCurAnimation = mTempPuppyRole.GetComponent<Animation>();
		
		if(pCurAnimation == null) return;
		string tempAnimation = pCharacterAnimType.AnimName;
		
		if (mCurAnimName != tempAnimation) {
			mCurAnimName = tempAnimation;
			
			if (mCurAnimName == "Standby") {
				mCharacterAnimPlayerController.PlayCharacterAnimLoop(GameCharacterAnimType.Common_Idle);
			}else{
				pCurAnimation[tempAnimation].wrapMode = pCharacterAnimWrapMode;
				pCurAnimation.CrossFade (tempAnimation, 0.1f);
				
			}
		}	
	}
	//Play the given animation after the current one has finished
	IEnumerator PlayNextAnimation(TallenorRoleIdleAnimData mAnimation)
	{
		mCharacterAnimPlayerController.StopLoopAnimAndAudio();
	    // Waits until the current animation stops, then crossfades into the given one, or into the
	    // idle loop for "Standby". PlayCharacterAnim can cancel it while it waits.
	    while (mTempPuppyRole.GetComponent<Animation>().IsPlaying(mCurAnimName)) 
		{
			yield return new WaitForEndOfFrame();
		}
		Animation tempAni=mTempPuppyRole.GetComponent<Animation>();
		if(tempAni == null) {
			yield break;	
		}
		mCurAnimName=mAnimation.AnimName;

		if (mCurAnimName == "Standby") {
			mCharacterAnimPlayerController.PlayCharacterAnimLoop(GameCharacterAnimType.Common_Idle);
		}
		else {
			tempAni.CrossFade(mAnimation.AnimName, 0.1f);
		}
		yield break;
	}
	
	protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture) {

		if (base.ProcessSceneTapAfterBase(pTapGesture)) {
			return true;
		}

		// Casts from the mouse position. Tapped bubbles get a sound and a tap message, and a body
		// tap from Standby plays "interaction01" and then Standby. It returns false, so the tap is
		// not consumed.
		Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit pHit;
		if (Physics.Raycast(pRay, out pHit)) {
            GameObjectLookAtMainCamera tLookAtCamera = pHit.transform.GetComponent<GameObjectLookAtMainCamera>();
            if (tLookAtCamera != null)
            {
				PlayTargetEffectAudio(GameAudioClipType.Shower_TapBubbleAudio, false, false);
				tLookAtCamera.GetTapMessage();
			}
			if(pHit.transform.name=="character_body_001")
			{
				if(mCurAnimName!="interaction01")
				{
					if(mCurAnimName=="Standby")
					{
						mCurAnimName="interaction01";
						mTempPuppyRole.GetComponent<Animation>().CrossFade("interaction01", 0.1f);
						StartCoroutine("PlayNextAnimation",mData.mCharaterStandby);
						PlayTargetEffectAudio(GameAudioClipType.Park_TapHeadAudio, false, false);
					}
				}
			}
		}
		return false;
	}
	#endregion
	public void isNearBubble(Vector3 pItemPosition)
	{
		if(BubbleParent!=null)
		{
			foreach(Transform bubble in BubbleParent.transform)
			{
				// A bubble counts as near within 0.2 units on x and on y; z is ignored.
				if(Mathf.Abs(pItemPosition.x-bubble.position.x)<0.2f )
				{
					if(Mathf.Abs(pItemPosition.y-bubble.position.y)<0.2f )
					{
						// The first near active bubble ends the loop and grows bigger only if it
						// has reached its target scale. Near inactive bubbles found before it are
						// switched on and start their animation.
						if(bubble.gameObject.activeSelf==true)
						{
							if(bubble.gameObject.transform.localScale.x>=bubble.GetComponent<BathroomBubbleAnimationPlay>().targetScale.x)
							{
								StartCoroutine(bubble.GetComponent<BathroomBubbleAnimationPlay>().PlayToBigAnimation());
							}
							break;
						}
						else {
							bubble.gameObject.SetActive(true);
							bubble.GetComponent<BathroomBubbleAnimationPlay>().PlayStartAnimation();	
						}

					}	
				
				}
				
			}
		}
	}
	public int OpenBubbleCount()
	{
		int OpenBubbleCount=0;
		if(mbubbles.Count>0)
		{
			foreach(Transform bubble in mbubbles)
			{
				// A tracked small bubble counts as open once its x scale is above 0.7.
				if(bubble.localScale.x>0.7f)
				{
					OpenBubbleCount++;
				}
			}
		}
		return OpenBubbleCount;
	}
	public void DestoryAllBubble()
	{
		if(BubbleParent!=null)
		{
			
			foreach(Transform bubble in BubbleParent.transform)
			{
				if(bubble.gameObject.activeSelf)
				{
					// Shrinks every active bubble under the parent, not only the tracked small
					// ones.
					StartCoroutine(bubble.GetComponent<BathroomBubbleAnimationPlay>().PlayToSmallAnimation());
				}
			}
		}
	}

	protected override System.Collections.Generic.List<GameUIDragDropItem> GetGameUIDragDropItems() {
		// Returns only the items not yet marked completed; ResetButtons sets that mark.
		GameUIDragDropItem[] pItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		
		
		List<GameUIDragDropItem> _list = new List<GameUIDragDropItem>();
		foreach (GameUIDragDropItem item in pItems) {
			if(item.IsCompleted==false)
			{
				_list.Add(item);
			}
		}
		return  _list;
	}

	#region --Play Status Enum--
	/// <summary>
	/// Play is the only status that lets AllowUITouch pass.
	/// </summary>
	private enum PlayStatus {
		None,
		Play,
		PlayingAni
	}
}
#endregion
