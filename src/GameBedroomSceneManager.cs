/*
 * Runs the bedroom scene, where the player drags UI item icons onto the 3D character or props and
 * each accepted drop plays a scripted sequence. The drag handlers hit-test the pointer against
 * colliders that CreatePuppyProgress looks up after the scene transition. On a hit they lock input
 * through mIsDrag and hand off to ItemCollided, which spawns the prop, drives character animation,
 * audio and tweens, restores the icon and awards stars through PlayStar. SwitchToEndFlowMode,
 * started from InitUI, waits for the status value to reach 100, then plays the firework and gift
 * effects and returns to the map. mPlayStatus gates UI touch: PlayStart sets Play, while PlayEnd
 * and the end flow clear it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameBedroomSceneManager : GameStatusSceneManagerBase
{
	/// <summary>
	/// Gates AllowUITouch: only Play lets drag handlers run. PlayStart sets Play, each finished
	/// item sequence sets it again, and PlayEnd and SwitchToEndFlowMode set None.
	/// </summary>
	private PlayStatus mPlayStatus;
	/// <summary>
	/// Set to Stand in PlayStart and to None in PlayEnd; nothing else in this class reads it.
	/// </summary>
	private PuppyStatus mCurPuppyStatus;
	/// <summary>
	/// Prefabs for the 3D props that ItemCollided creates, one per draggable item; the Nipple
	/// prefab is used by the TableIamp item.
	/// </summary>
	public GameObject mBedRoomRadioItemObj;
	public GameObject mBedRoomNippleItemObj;
	public GameObject mBedRoomClockItemObj;
	public GameObject mBedRoomBlanketsItemObj;
	public GameObject mBedRoomCubsItemObj;
	/// <summary>
	/// Assigned in the Inspector but replaced in InitUI by a lookup by name. It is shown while an
	/// item is being dragged and hidden on release or when a sequence ends.
	/// </summary>
	public GameObject mUIToolShieldObj;
	/// <summary>
	/// Textures swapped onto the TableIamp mesh by setIampLightEffect, which picks one from
	/// mIsIampLight.
	/// </summary>
	public Texture mLightOn;
	public Texture mLightOff;
	public GameObject mGetGiftPrefab;

	// Local
	GameObject mRadioItemObj;
	/// <summary>
	/// Found by tag in InitUI rather than spawned; ProcessScenePress toggles its light state when
	/// it is pressed.
	/// </summary>
	GameObject mTableIampItemObj;
	/// <summary>
	/// Spawned props. Each is non-null only while its sequence runs, and ItemCollided refuses a
	/// second drop of the same item until it is cleared.
	/// </summary>
	GameObject mClockItemObj;
	GameObject mBlanketsItemObj;
	GameObject mCubsItemObj;
	GameObject mNippleItemObj;

	private GameObject mIconTarget;
	/// <summary>
	/// Input lock shared by the drag handlers, the tap handler and ItemCollided. While true, drag,
	/// drop, release and tap input is ignored.
	/// </summary>
	private bool mIsDrag;
	// Set when a drag start has run the unlock check, so the press release does not run it again.
	private bool mIsDragStarted;
	/// <summary>
	/// Starts true, so InitUI shows the lit texture and hides the mask on entry.
	/// </summary>
	private bool mIsIampLight = true;
	/// <summary>
	/// NGUI sprite depths. A dragged icon is raised to 11 so it draws above its neighbours, then
	/// put back to 6 on a hit or a release.
	/// </summary>
	private int targetUIDepths = 11;
	private int resumeUIDepths = 6;
	private GameAnimPlayerController mCharacterAnimationController;
	/// <summary>
	/// Filled by CreatePuppyProgress. They stay null until that coroutine finishes, and the
	/// IsDragNear methods need them.
	/// </summary>
	private Collider mBedroomPuppyCollider;
	private Collider mBedroomRadioCollider;
	private Collider mBedroomClockCollider;
	private GameObject mMaskObj;
	private GameTipController mTipController;
	public GameObject mFireWorkPrefab;
	private ParticleSystem mFinishedParitlce;
	/// <summary>
	/// Keeps a second character tap from restarting PlayTapAnimation while one is already playing.
	/// </summary>
	private bool isPlayTapingAnimation = false;

	/// <summary>
	/// Star pools per item; GetStarCount subtracts each award from the matching field. As public
	/// fields they are serialized, so Inspector values override these defaults.
	/// </summary>
	public int RadioValue = 16;
	public int BlanketsValue = 18;
	public int ClockValue = 16;
	public int CubsValue = 25;
	public int TableVaule = 25;
	
	
	/// <summary>
	/// Adds the UI and Content flags to whatever element types the base class registers.
	/// </summary>
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		
		mOwnedSceneElementTypes |= TallenorSceneManagerBase.SceneElementType.UI | TallenorSceneManagerBase.SceneElementType.Content;
	}
	
	/// <summary>
	/// Caches the character transforms, dress controller and shared game data after base
	/// initialisation. Later methods use these fields without checking for null.
	/// </summary>
	protected override void Init ()
	{
		base.Init ();
		mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
		mCharacterTrans = mGameMainController.SceneCharacterTrans;
		mDressController = TallenorDressController.SharedController;
		mData = GameData.SharedData;
	}
	
	protected override void Clean ()
	{
		base.Clean ();
	}
	
	/// <summary>
	/// Resets the character's rotation and makes sure it carries a GameAnimPlayerController, adding
	/// one if missing. CleanContent destroys that component again when the scene's content is torn
	/// down.
	/// </summary>
	protected override void InitContent ()
	{
		base.InitContent ();
		mCharacterTrans.localEulerAngles = new Vector3(0f,-0f,0f);
		
		mCharacterAnimationController = mCharacterTrans.GetComponent<GameAnimPlayerController>();
		if (mCharacterAnimationController == null)
		{
			mCharacterAnimationController = mCharacterTrans.gameObject.AddComponent<GameAnimPlayerController>();
		}
		
		mCharacterAnimationController.InitAnimationCompoment(mCharacterTrans);
	}

	/// <summary>
	/// Polls once per frame until the scene switch transition reports finished, then looks up the
	/// collision objects and finish particle by name. PlayStart starts it, so the drop hit tests
	/// only work once it has completed.
	/// </summary>
	IEnumerator CreatePuppyProgress(){
		while (!mGameMainController.SceneSwitchTransitionFinished)
		{
			yield return new WaitForEndOfFrame();
		}
		GameObject mBedroomPuppyCollision = GameObject.Find("Collision_Puppy_Obj");
		mBedroomPuppyCollider = mBedroomPuppyCollision.GetComponent<Collider>();

		GameObject mBedroomRadioCollision = GameObject.Find("Collision_Radio_Obj");
		mBedroomRadioCollider = mBedroomRadioCollision.GetComponent<Collider>();

		GameObject mBedroomClockCollision = GameObject.Find("Collision_Clock_Obj");
		mBedroomClockCollider = mBedroomClockCollision.GetComponent<Collider>();

		mFinishedParitlce = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();

		//解决Puppy阴影边缘突出瑕疵
		if (mCharacterTrans != null)
		{
			TallenorSceneObjectShadow shadow = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
			if (shadow != null)
			{
				// Only the height of the shadow child changes; x and z keep their current local
				// values.
				shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x, 0.009f, shadow.transform.localPosition.z);
			}
		}
	}
	
	/// <summary>
	/// Undoes InitContent: removes the animation controller and any AudioSource on the character,
	/// and drops the effect references before the base cleanup runs.
	/// </summary>
	protected override void CleanContent ()
	{
		if (mCharacterAnimationController != null)
		{
			Destroy(mCharacterAnimationController);
		}
		if(mCharacterTrans.GetComponent<AudioSource>() != null)
		{
			Destroy(mCharacterTrans.GetComponent<AudioSource>());
		}
		mFireWorkPrefab = null;
		mFinishedParitlce = null;
		
		base.CleanContent ();
	}
	
	/// <summary>
	/// Looks up the scene UI objects, hooks the click, press and drag events of every button and
	/// drag item, and starts the end-flow watcher.
	/// </summary>
	protected override void InitUI ()
	{
		base.InitUI ();
		
		mIconTarget = GameObject.FindWithTag("BedRoom_Icon_Target");
		mTableIampItemObj = GameObject.FindWithTag("Bedroom_TableIamp");
		mMaskObj = GameObject.Find("UI - Texture - Mask");
		// Called after mMaskObj is found, because setIampLightEffect toggles the mask.
		setIampLightEffect();
		
		GameUISpriteIDButton[] tButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton tButton in tButtons)
		{
			tButton.onWidgetClicked += OnSpriteButtonClicked;
			tButton.onWidgetPressed += OnSpriteButtonPressed;
			// Marks the bedroom scene button as the selected one in the scene switcher.
			if (tButton.buttonId == GameButtonId.Common_Scene_Bedroom)
			{
				mCurSelectSceneBtn = tButton.gameObject.GetComponent<GameUISlectSceneButton>();
				mCurSelectSceneBtn.Select = true;
			}
		}
		
		GameUIDragDropItem[] tItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		foreach (GameUIDragDropItem tItem in tItems)
		{
			tItem.onDragDorpItemStart += OnItemDragDorpStart;
			tItem.onDragDorpItem += OnItemDragDorp;
			tItem.onDragDorpItemRelease += OnItemDragDorpRelease;
			
			// Custom Start
			UIEventListener.Get(tItem.gameObject).onPress = OnItemPressed;
			// Custom End
		}
		
		// Custom Start
		mTipController = mUiRootTrans.GetComponentInChildren<GameTipController>();
		
		mUIToolShieldObj = GameObject.Find("Bedroom_Sprite_ToolShield");
		mUIToolShieldObj.SetActive(false);

		// Started here rather than in PlayStart, so the completion watcher runs for as long as the
		// UI exists.
		StartCoroutine(SwitchToEndFlowMode());
		mUiPromptPanel = GameObject.FindWithTag("UIPanel_FeedPrompt");
		
		// Custom End
	}
	
	/// <summary>
	/// Removes the event handlers that InitUI added to the buttons and drag items before base
	/// cleanup.
	/// </summary>
	protected override void CleanUI ()
	{
		GameUISpriteIDButton[] tButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton tButton in tButtons)
		{
			tButton.onWidgetClicked -= OnSpriteButtonClicked;
			tButton.onWidgetPressed -= OnSpriteButtonPressed;
			if (tButton.buttonId == GameButtonId.Common_Scene_Bedroom)
			{
				mCurSelectSceneBtn = tButton.gameObject.GetComponent<GameUISlectSceneButton>();
				mCurSelectSceneBtn.Select = true;
			}
		}
		
		GameUIDragDropItem[] tItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		foreach (GameUIDragDropItem tItem in tItems)
		{
			tItem.onDragDorpItemStart -= OnItemDragDorpStart;
			tItem.onDragDorpItem -= OnItemDragDorp;
			tItem.onDragDorpItemRelease -= OnItemDragDorpRelease;
		}
		
		mUIToolShieldObj = null;
		
		base.CleanUI ();
	}
	
	/// <summary>
	/// Subscribes to reward-video refreshes so lock icons update. It then enters Play, starts the
	/// idle lie loop, refreshes button states and begins collider setup.
	/// </summary>
	protected override void PlayStart ()
	{
		base.PlayStart ();
		TallenorAdRewardController tTallenorRewardController = TallenorAdRewardController.SharedController;
		tTallenorRewardController.RefreshRvEvent += UpdateButtonState;
		
		mPlayStatus = PlayStatus.Play;
		
		// The idle loop, LieBy, Lie, LieBy, is reused to return the character to rest after every
		// item sequence and after a tap.
		mCharacterAnimationController.PlayCharacterAnimListLoop( new GameCharacterAnimType[] {
			GameCharacterAnimType.Bedroom_LieBy,
			GameCharacterAnimType.Bedroom_Lie,
			GameCharacterAnimType.Bedroom_LieBy} );
		
		mCurPuppyStatus = PuppyStatus.Stand;
		UpdateButtonState();

		StartCoroutine(CreatePuppyProgress());
	}
	
	/// <summary>
	/// Must pair with PlayStart's subscription, so the reward controller does not call
	/// UpdateButtonState after the scene ends.
	/// </summary>
	protected override void PlayEnd ()
	{
		TallenorAdRewardController tTallenorRewardController = TallenorAdRewardController.SharedController;
		tTallenorRewardController.RefreshRvEvent -= UpdateButtonState;
		mPlayStatus = PlayStatus.None;
		mCurPuppyStatus = PuppyStatus.None;
		
		base.PlayEnd ();
	}
	
	/// <summary>
	/// If the base class does not consume the back event, this switches to the map and ends play.
	/// It always reports the event as handled.
	/// </summary>
	public override bool ProcessBackEvent ()
	{
		if (base.ProcessBackEvent()) return true;
		GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
		PlayEnd();
		return true;
	}
	
	// Custom Function Start

	private bool IsDragNearCharacter()
	{
		Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);   
		RaycastHit tHit;
		if (mBedroomPuppyCollider.Raycast(tRay,out tHit,100))
		{
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Same ray test as IsDragNearCharacter, but against the radio collision object.
	/// </summary>
	private bool IsDragNearRadio()
	{
		Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);   
		RaycastHit tHit;
		if (mBedroomRadioCollider.Raycast(tRay,out tHit,100))
		{
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Same ray test as IsDragNearCharacter, but against the clock collision object.
	/// </summary>
	private bool IsDragNearClock() {
		Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);   
		RaycastHit tHit;
		if (mBedroomClockCollider.Raycast(tRay,out tHit,100))
		{
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Converts a world position into the UI camera's space via screen coordinates, flies the
	/// selected icon there over 0.5 s, then hides it at 0.6 s.
	/// </summary>
	IEnumerator IconTargetEffect(Vector3 pPosition)
	{
		Camera uiCamera = NGUITools.FindCameraForLayer(mUiRootTrans.gameObject.layer);
		Vector3 tScreenPos = mMainCamera.WorldToScreenPoint(pPosition);
		Vector3 tPos = uiCamera.ScreenToWorldPoint(tScreenPos);
		iTween.MoveTo(mCurSelectItem.gameObject, iTween.Hash ( "position" , tPos , 
		                                                      "islocal", false ,
		                                                      "time" , 0.5f, 
		                                                      "easetype", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds(0.6f);
		mCurSelectItem.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Scripted reaction to a dropped item, run as a coroutine. Each case spawns its prop only when
	/// it has none, plays the timed animation chain, then removes the prop and restores the icon.
	/// It then reopens input, plays the finish particles and sound, and starts PlayStar. If the
	/// prop still exists, the drop is rejected and the icon is freed.
	/// </summary>
	IEnumerator ItemCollided(){
		AllowShowPrompt = false;
		StartCoroutine(HidePrompt());
		
		mTipController.StopTipEffect();

		mCharacterAnimationController.StopLoopAnimAndAudio();
		
		Camera uiCamera = NGUITools.FindCameraForLayer(mUiRootTrans.gameObject.layer);
		
		// mCurSelectItem was set by OnItemDragDorp just before this coroutine started. It is read
		// again at the end of each branch, so it must not change while a sequence runs.
		switch (mCurSelectItem.mItemId) {
		// Radio
		case GameItemId.Bedroom_Radio:
			if (mRadioItemObj == null){
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Item_Down);
				
				mCurSelectItem.transform.localScale = Vector3.zero;
				// The prop starts at the icon's screen position, taken through the UI camera, so
				// it appears to grow out of the dropped icon.
				mRadioItemObj = InstantiateItemObj(mBedRoomRadioItemObj,uiCamera.WorldToScreenPoint(mCurSelectItem.transform.position));
				
				iTween.MoveTo(mRadioItemObj,iTween.Hash ( "position" , new Vector3(0.38f,-0.17f,0.38f) , 
				                                          "islocal", true ,
				                                          "time" , 0.5f, 
				                                          "easetype", iTween.EaseType.easeOutQuad));
				iTween.RotateTo(mRadioItemObj , iTween.Hash("rotation" , new Vector3(0,-20,0),
				                                            "islocal", true ,
				                                            "time" , 0.5f, 
				                                            "easetype", iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(0.5f);
				
				mRadioItemObj.GetComponent<Animation>().Play("bedroom_radio_001");
				
				mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Bedroom_Radio),true);
				
				// The character goes from lie to sleep and cycles sleep; the two waits below give
				// it 5 s of sleep before waking.
				mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Bedroom_LieToSleep,GameCharacterAnimType.Bedroom_Sleep,true,AnimListPlayMode.OneByOneCycle);
				
				yield return new WaitForSeconds(1f);
				yield return new WaitForSeconds(4f);
				
				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_SleepToLie);
				
				// Busy-waits frame by frame until the named clip stops, so the next animation
				// starts only when the transition is over.
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("sleep_lie")){
					yield return new WaitForEndOfFrame();
				}
				
				mCharacterAnimationController.PlayCharacterAnimListLoop( new GameCharacterAnimType[] {
				GameCharacterAnimType.Bedroom_LieBy,
				GameCharacterAnimType.Bedroom_Lie,
				GameCharacterAnimType.Bedroom_LieBy} );
				
				// Restores the scene's own music in place of the radio track started earlier.
				mGameMainController.PlayBgMusic(mData.BgMusicResourceBySceneID(SceneId),true);
				
				// Slides the prop out to x = -1.5 over 1 s; the 1.1 s wait lets the tween finish
				// before Destroy.
				iTween.MoveTo(mRadioItemObj,iTween.Hash ( "position" , new Vector3(-1.5f,-0.17f,0.38f) , 
				                                          "islocal", true ,
				                                          "time" , 1, 
				                                          "easetype", iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(1.1f);
				
				Destroy(mRadioItemObj);
				mRadioItemObj = null;
				
				// The icon returns to its slot at zero scale and pops back to full size over 0.2
				// s.
				mCurSelectItem.transform.localPosition = Vector3.zero;
				mCurSelectItem.transform.localScale = Vector3.zero;
				
				iTween.ScaleTo(mCurSelectItem.gameObject,iTween.Hash( 	"scale"		,	Vector3.one,
				                                                      	"time"		,	0.2f, 
				                                                      	"easetype"	,	iTween.EaseType.easeOutBack));
				
				mCurSelectItem.IsCompleted = true;
				// Shows the completed marker that is a sibling of the icon under its parent.
				mCurSelectItem.transform.parent.Find("CompleteParent").gameObject.SetActive(true);
				
				mIsDrag = false;
				// Clearing mIsDrag and calling ForceResume reopens drag input for every item.
				mCurSelectItem.ForceResume();
				
				mPlayStatus = PlayStatus.Play;

				if(mUIToolShieldObj.activeSelf){
					mUIToolShieldObj.SetActive(false);
				}

				mFinishedParitlce.Play();
				PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio);
				
				StartCoroutine(PlayStar(mCurSelectItem.mItemId));
				
			}else{
				// Rejection path: a prop of this kind is already present, so the icon is released
				// and can move again.
				mCurSelectItem.IsCollision = false;
				mCurSelectItem.IsCanMove = true;
				mIsDrag = false;
				mCurSelectItem.ForceResume();
			}
			break;

		// Iamp
		case GameItemId.Bedroom_TableIamp:
			// This item never moves a prop into place; it plays five character clips in order,
			// each paired with a clip on the spawned prop.
			if (mNippleItemObj == null){
				
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_TableIamp_Click);
				
				mCurSelectItem.transform.localScale = Vector3.zero;

				mNippleItemObj = Instantiate(mBedRoomNippleItemObj);
				
				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_Nipple);
				mNippleItemObj.GetComponent<Animation>().Play("Take 001");
				// Each wait polls the character clip that the preceding PlayCharacterAnim starts;
				// the prop clip is not awaited.
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("sleepnipple")){
					yield return new WaitForEndOfFrame();
				}

				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_LieToSleep);
				mNippleItemObj.GetComponent<Animation>().Play("Take 003");
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("lie_sleep")){
					yield return new WaitForEndOfFrame();
				}

				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_Sleep);
				mNippleItemObj.GetComponent<Animation>().Play("Take 005");
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("sleep")){
					yield return new WaitForEndOfFrame();
				}

				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_SleepToLie);
				mNippleItemObj.GetComponent<Animation>().Play("Take 004");
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("sleep_lie")){
					yield return new WaitForEndOfFrame();
				}

				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_Nipple01);
				mNippleItemObj.GetComponent<Animation>().Play("Take 002");
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("sleepnipple0")){
					yield return new WaitForEndOfFrame();
				}

				mCharacterAnimationController.PlayCharacterAnimListLoop( new GameCharacterAnimType[] {
				GameCharacterAnimType.Bedroom_LieBy,
				GameCharacterAnimType.Bedroom_Lie,
				GameCharacterAnimType.Bedroom_LieBy} );

				// This prop is destroyed but the field keeps its reference.
				Destroy(mNippleItemObj);

				yield return new WaitForSeconds(0.2f);

				mCurSelectItem.transform.localPosition = Vector3.zero;
				mCurSelectItem.transform.localScale = Vector3.zero;
				
				iTween.ScaleTo(mCurSelectItem.gameObject,iTween.Hash( 	"scale"		,	Vector3.one,
				                                                      	"time"		,	0.2f, 
				                                                      	"easetype"	,	iTween.EaseType.easeOutBack));
				
				mCurSelectItem.transform.parent.Find("CompleteParent").gameObject.SetActive(true);
				
				mIsDrag = false;
				mCurSelectItem.ForceResume();
				
				mPlayStatus = PlayStatus.Play;
				
				if(mUIToolShieldObj.activeSelf){
					mUIToolShieldObj.SetActive(false);
				}
				
				mFinishedParitlce.Play();
				PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio);
				
				StartCoroutine(PlayStar(mCurSelectItem.mItemId));
			}else{
				mCurSelectItem.IsCollision = false;
				mIsDrag = false;
				mCurSelectItem.ForceResume();
			}
			break;

		// Clock
		case GameItemId.Bedroom_Clock:
			if (mClockItemObj == null){
				
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Item_Down);
				
				mCurSelectItem.transform.localScale = Vector3.zero;
				mClockItemObj = InstantiateItemObj(mBedRoomClockItemObj,uiCamera.WorldToScreenPoint(mCurSelectItem.transform.position));
				
				iTween.MoveTo(mClockItemObj,iTween.Hash ( "position" , new Vector3(0.61f,0.19f,0.13f) , 
				                                          "islocal", true ,
				                                          "time" , 0.5f, 
				                                          "easetype", iTween.EaseType.easeOutQuad));
				iTween.RotateTo(mClockItemObj , iTween.Hash("rotation" , new Vector3(0,-22,0),
				                                            "islocal", true ,
				                                            "time" , 0.5f, 
				                                            "easetype", iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(0.5f);
				
				
				// Same 5 s sleep as the radio, after which the clock clip and sound wake the
				// character.
				mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Bedroom_LieToSleep,GameCharacterAnimType.Bedroom_Sleep,true,AnimListPlayMode.OneByOneCycle);
				
				yield return new WaitForSeconds(1f);
				yield return new WaitForSeconds(4f);

				mClockItemObj.GetComponent<Animation>().Play("bedroom_clockw_0010");
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Clock_Sound);
				yield return new WaitForSeconds(1f);

				// The sleep-to-wake clip is awaited before the idle loop resumes.
				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_SleepToWake);
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("sleepwake")){
					yield return new WaitForEndOfFrame();
				}
				
				mCharacterAnimationController.PlayCharacterAnimListLoop( new GameCharacterAnimType[] {
				GameCharacterAnimType.Bedroom_LieBy,
				GameCharacterAnimType.Bedroom_Lie,
				GameCharacterAnimType.Bedroom_LieBy} );
				
				iTween.MoveTo(mClockItemObj,iTween.Hash ( "position" , new Vector3(-1.5f,0.19f,0.13f) , 
				                                          "islocal", true ,
				                                          "time" , 1, 
				                                          "easetype", iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(1.1f);
				
				Destroy(mClockItemObj);
				mClockItemObj = null;
				
				mCurSelectItem.transform.localPosition = Vector3.zero;
				mCurSelectItem.transform.localScale = Vector3.zero;
				
				iTween.ScaleTo(mCurSelectItem.gameObject,iTween.Hash( 	"scale"		,	Vector3.one,
				                                                      	"time"		,	0.2f, 
				                                                      	"easetype"	,	iTween.EaseType.easeOutBack));
				
				mCurSelectItem.transform.parent.Find("CompleteParent").gameObject.SetActive(true);
				
				mIsDrag = false;
				mCurSelectItem.ForceResume();
				
				mPlayStatus = PlayStatus.Play;
				
				if(mUIToolShieldObj.activeSelf){
					mUIToolShieldObj.SetActive(false);
				}
				
				mFinishedParitlce.Play();
				PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio);
				
				StartCoroutine(PlayStar(mCurSelectItem.mItemId));
				
			}else{
				mCurSelectItem.IsCollision = false;
				mIsDrag = false;
				mCurSelectItem.ForceResume();
			}
			break;

		// Blankets
		case GameItemId.Bedroom_Blankets:
			if (mBlanketsItemObj == null){
				
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Item_Down);
				
				mCurSelectItem.transform.localScale = Vector3.zero;
				mBlanketsItemObj = InstantiateItemObj(mBedRoomBlanketsItemObj,uiCamera.WorldToScreenPoint(mCurSelectItem.transform.position));
				
				// The blanket prop moves to the origin of its parent and takes its parent's
				// rotation.
				iTween.MoveTo(mBlanketsItemObj,iTween.Hash ( "position" , new Vector3(0,0f,0) , 
				                                             "islocal", true ,
				                                             "time" , 0.5f, 
				                                             "easetype", iTween.EaseType.easeOutQuad));
				iTween.RotateTo(mBlanketsItemObj , iTween.Hash("rotation" , new Vector3(0,0,0),
				                                                "islocal", true ,
				                                                "time" , 0.5f, 
				                                                "easetype", iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(0.5f);
				
				mBlanketsItemObj.GetComponent<Animation>().Play("bedroom_quilt_001");
				// Waits until every clip on the blanket prop has stopped before the character
				// starts to sleep.
				while(mBlanketsItemObj.GetComponent<Animation>().isPlaying){
					yield return new WaitForEndOfFrame();
				}
				
				mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Bedroom_LieToSleep,GameCharacterAnimType.Bedroom_Sleep,true,AnimListPlayMode.OneByOneCycle);
				
				yield return new WaitForSeconds(1f);
				yield return new WaitForSeconds(4f);
				
				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_SleepToLie);
				
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("sleep_lie")){
					yield return new WaitForEndOfFrame();
				}
				
				mCharacterAnimationController.PlayCharacterAnimListLoop( new GameCharacterAnimType[] {
				GameCharacterAnimType.Bedroom_LieBy,
				GameCharacterAnimType.Bedroom_Lie,
				GameCharacterAnimType.Bedroom_LieBy} );
				
				iTween.MoveTo(mBlanketsItemObj,iTween.Hash ( "position" , new Vector3(-1.5f,0f,0f) , 
				                                             "islocal", true ,
				                                             "time" , 1, 
				                                             "easetype", iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(1.1f);
				
				Destroy(mBlanketsItemObj);
				mBlanketsItemObj = null;
				
				mCurSelectItem.transform.localPosition = Vector3.zero;
				mCurSelectItem.transform.localScale = Vector3.zero;
				
				iTween.ScaleTo(mCurSelectItem.gameObject,iTween.Hash( 	"scale"		,	Vector3.one,
				                                                      	"time"		,	0.2f, 
				                                                      	"easetype"	,	iTween.EaseType.easeOutBack));
				
				mCurSelectItem.transform.parent.Find("CompleteParent").gameObject.SetActive(true);
				
				mIsDrag = false;
				mCurSelectItem.ForceResume();
				
				mPlayStatus = PlayStatus.Play;
				
				if(mUIToolShieldObj.activeSelf){
					mUIToolShieldObj.SetActive(false);
				}
				
				mFinishedParitlce.Play();
				PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio);
				
				StartCoroutine(PlayStar(mCurSelectItem.mItemId));
				
			}else{
				mCurSelectItem.IsCollision = false;
				mCurSelectItem.IsCanMove = true;
				mIsDrag = false;
				mCurSelectItem.ForceResume();
			}
			break;
		// Cubs
		case GameItemId.Bedroom_Cubs:
			if (mCubsItemObj == null){
				
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Bear_Click);
				
				mCurSelectItem.transform.localScale = Vector3.zero;
				mCubsItemObj = InstantiateItemObj(mBedRoomCubsItemObj,uiCamera.WorldToScreenPoint(mCurSelectItem.transform.position));
				
				iTween.MoveTo(mCubsItemObj,iTween.Hash ( "position" , new Vector3(-0.12f,0.09f,0.22f) , 
				                                         "islocal", true ,
				                                         "time" , 0.5f, 
				                                         "easetype", iTween.EaseType.easeOutQuad));
				iTween.RotateTo(mCubsItemObj , iTween.Hash("rotation" , new Vector3(-35f,-35f,-19f),
				                                           "islocal", true ,
				                                           "time" , 0.5f, 
				                                           "easetype", iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(0.5f);
				
				// The Cubs clip is queued ahead of Lie; the loop below waits until the bear clip
				// stops before the sleep sequence.
				mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Bedroom_Cubs,GameCharacterAnimType.Bedroom_Lie,true,AnimListPlayMode.OneByOneCycle);
				
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("bear")){
					yield return new WaitForEndOfFrame();
				}
				
				mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Bedroom_LieToSleep,GameCharacterAnimType.Bedroom_Sleep,true,AnimListPlayMode.OneByOneCycle);
				
				yield return new WaitForSeconds(1f);
				yield return new WaitForSeconds(4f);
				
				mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Bedroom_SleepToLie);
				
				while(mCharacterAnimationController.GetComponent<Animation>().IsPlaying("sleep_lie")){
					yield return new WaitForEndOfFrame();
				}
				
				mCharacterAnimationController.PlayCharacterAnimListLoop( new GameCharacterAnimType[] {
				GameCharacterAnimType.Bedroom_LieBy,
				GameCharacterAnimType.Bedroom_Lie,
				GameCharacterAnimType.Bedroom_LieBy} );
				
				
				iTween.MoveTo(mCubsItemObj,iTween.Hash ( "position" , new Vector3(-1.5f,0.09f,0.22f) , 
				                                         "islocal", true ,
				                                         "time" , 1, 
				                                         "easetype", iTween.EaseType.easeOutQuad));
				
				yield return new WaitForSeconds(1.1f);
				
				Destroy(mCubsItemObj);
				mCubsItemObj = null;
				
				mCurSelectItem.transform.localPosition = Vector3.zero;
				mCurSelectItem.transform.localScale = Vector3.zero;
				
				iTween.ScaleTo(mCurSelectItem.gameObject,iTween.Hash( 	"scale"		,	Vector3.one,
				                                                      	"time"		,	0.2f, 
				                                                      	"easetype"	,	iTween.EaseType.easeOutBack));
				
				mCurSelectItem.transform.parent.Find("CompleteParent").gameObject.SetActive(true);
				
				mIsDrag = false;
				mCurSelectItem.ForceResume();
				
				mPlayStatus = PlayStatus.Play;
				
				if(mUIToolShieldObj.activeSelf){
					mUIToolShieldObj.SetActive(false);
				}
				
				mFinishedParitlce.Play();
				PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio);
				
				StartCoroutine(PlayStar(mCurSelectItem.mItemId));
				
			}else{
				mCurSelectItem.IsCollision = false;
				mIsDrag = false;
				mCurSelectItem.ForceResume();
			}
			break;
		}
		// This runs only after the chosen branch has finished. Below 100 the prompt is allowed
		// again; at 100 SwitchToEndFlowMode takes over and keeps prompts off.
		if(mCurStatusValue < 100){
			AllowShowPrompt = true;
		}
	}

	/// <summary>
	/// Completion flow. It polls until mCurStatusValue reaches at least 100, then waits until the
	/// character's lie clip is playing, so an item sequence has returned to idle. It then reports
	/// completion, grants one gift, clears the temporary unlocks and blocks UI touch. A firework
	/// and the gift effect follow, and once the gift effect hides, the map is entered.
	/// </summary>
	IEnumerator SwitchToEndFlowMode()
	{
		while (mCurStatusValue < 100)
		{
			yield return new WaitForEndOfFrame();
		}

		while (!mCharacterAnimationController.GetComponent<Animation>().IsPlaying("lie"))
		{
			yield return new WaitForEndOfFrame();
		}
		
		AllowShowPrompt = false;
		StartCoroutine(HidePrompt());
		
		Dictionary<string,object> tCompletedEvent = new Dictionary<string,object>();
		tCompletedEvent.Add("Completed","Completed");
		// The event name is the current scene's entry in mSceneName with _Completed appended.
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(mData.mSceneName[mGameMainController.CurSceneId] +"_Completed",tCompletedEvent);
		
		mData.GiftAdd(1);
		mData.ClearTempReleaseConsume();
		
		// Setting None makes AllowUITouch false, so no further drags start during the reward
		// effects.
		mPlayStatus = PlayStatus.None;
		
		yield return new WaitForEndOfFrame();

		GameObject tGiftParentObj = GameObject.Find("GiftPanel");

		// Firework
		GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(tGiftParentObj,null,mFireWorkPrefab);
		// The firework is placed 100 units above the centre of the object named GiftPanel.
		pFireWorkObj.transform.localPosition = Vector3.up * 100;
		PlayTargetEffectAudio(GameAudioClipType.FireWork_Audio);
		
		yield return new WaitForSeconds(2f);
		
		// 获取礼物展示
		GameObject giftEffectObj = TallenorGlobalDefs.AddChild(tGiftParentObj,null,mGetGiftPrefab);
		giftEffectObj.transform.localPosition = Vector3.zero;
		// Gives the gift effect the home button's transform as its UiCategoryButtonTrans.
		giftEffectObj.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Home").transform;
		PlayTargetEffectAudio(GameAudioClipType.common_GetGiftAudio);
		
		yield return new WaitForSeconds(1f);
		PlayTargetEffectAudio(GameAudioClipType.common_GiftEffectAudio);
		
		GameGiftEffect giftEffect = giftEffectObj.GetComponent<GameGiftEffect>();
		while (!giftEffect.IsGiftEffectHide)
		{
			yield return new WaitForEndOfFrame();
		}

		EnterGameScene(GameSceneId.Map);
	}

	/// <summary>
	/// NGUI press handler for every drag item. On press it stops any idle rotation tween, enlarges
	/// the icon and, for unlocked items, shows the finger tip at a fixed UI position for that item.
	/// On release it resets the scale and, for a plain tap, runs the unlock check.
	/// </summary>
	protected void OnItemPressed (GameObject pObj, bool pIsPress)
	{
		TweenRotation tweenRotation = pObj.GetComponent<TweenRotation>();
		if(tweenRotation != null)
		{
			tweenRotation.enabled = false;
			tweenRotation.transform.Rotate(Vector3.zero);
		}

		GameUIDragDropItem item = pObj.GetComponent<GameUIDragDropItem>();

		if (pIsPress)
		{			
			// Locked items are enlarged too; they return before any tip is shown.
			item.transform.localScale = Vector3.one * 1.1f;

			//检查是否解锁
			GameFeedButtonData data = item.gameObject.GetComponent<GameFeedButtonData>();
			if(data.isLock){
				return;
			}
			
			switch (item.mItemId) {
			case GameItemId.Bedroom_Radio:
				// Tip positions are fixed UI-space offsets, one per item, with no lookup.
				mTipController.setTipPosition(new Vector3(-253,-299,0));
				break;
			case GameItemId.Bedroom_TableIamp:
				mTipController.setTipPosition(new Vector3(-38.8f,-63,0));
				break;
			case GameItemId.Bedroom_Clock:
				mTipController.setTipPosition(new Vector3(-355,-70,0));
				break;
			case GameItemId.Bedroom_Blankets:
				mTipController.setTipPosition(new Vector3(95,-91,0));
				break;
			case GameItemId.Bedroom_Cubs:
				mTipController.setTipPosition(new Vector3(97,-162,0));
				break;
			}

			StartCoroutine(mTipController.StartTipEffect());
			mTipController.StartFingerTip(pObj.transform.position);
			return;
		}
		else
		{
			// While a sequence holds mIsDrag, the icon keeps its scale; the sequence resets the
			// icon itself.
			if (!mIsDrag)
			{
				item.transform.localScale = Vector3.one;
				//点击解锁按钮
				if (!mIsDragStarted) isButtonEnable(item);
			}
			// Cleared on every release so the next press starts fresh.
			mIsDragStarted = false;
			mTipController.StopTipEffect();
		}
	}

	/// <summary>
	/// A drag start runs the unlock check. mIsDragStarted is set before the check so that the
	/// matching release does not run it a second time. Locked items are stopped by isButtonEnable;
	/// unlocked ones show the shield and are raised to the drag depth.
	/// </summary>
	protected void OnItemDragDorpStart (GameUIDragDropItem pItem)
	{
		if (!AllowUITouch) return;
		
		if (mIsDrag) return;

		//检查是否解锁
		mIsDragStarted = true;
		if(!isButtonEnable(pItem)){
			return;
		}

		mUIToolShieldObj.SetActive(true);
		pItem.GetComponent<UISprite>().depth = targetUIDepths;
	}
	
	/// <summary>
	/// Called as the item is dragged. Any active prompt is hidden on each call. The radio and clock
	/// accept drops only over their own colliders; TableIamp, Blankets and Cubs accept drops over
	/// the character. The first hit locks input, records the item and starts ItemCollided.
	/// </summary>
	protected void OnItemDragDorp (GameUIDragDropItem pItem)
	{
		if (!AllowUITouch) return;
		
		if (mIsDrag) return;
		
		StartCoroutine(HidePrompt());
		AllowShowPrompt = false;
		
		switch (pItem.mItemId) {
		case GameItemId.Bedroom_Radio:
			if (IsDragNearRadio())
			{
				mIsDrag = true;
				mCurSelectItem = pItem;
				mCurSelectItem.IsCollision = true;
				
				pItem.GetComponent<UISprite>().depth = resumeUIDepths;
				
				StartCoroutine(ItemCollided());
			}			
			break;
		case GameItemId.Bedroom_TableIamp:
			if (IsDragNearCharacter())
			{
				mIsDrag = true;
				mCurSelectItem = pItem;
				mCurSelectItem.IsCollision = true;
				
				pItem.GetComponent<UISprite>().depth = resumeUIDepths;
				
				StartCoroutine(ItemCollided());
			}
			break;
		case GameItemId.Bedroom_Clock:
			if (IsDragNearClock())
			{
				mIsDrag = true;
				mCurSelectItem = pItem;
				mCurSelectItem.IsCollision = true;
				
				pItem.GetComponent<UISprite>().depth = resumeUIDepths;
				
				StartCoroutine(ItemCollided());
			}
			break;
		case GameItemId.Bedroom_Blankets:
			if (IsDragNearCharacter())
			{
				mIsDrag = true;
				mCurSelectItem = pItem;
				mCurSelectItem.IsCollision = true;
				
				pItem.GetComponent<UISprite>().depth = resumeUIDepths;
				
				StartCoroutine(ItemCollided());
			}
			break;
		case GameItemId.Bedroom_Cubs:
			if (IsDragNearCharacter())
			{
				mIsDrag = true;
				mCurSelectItem = pItem;
				mCurSelectItem.IsCollision = true;
				
				pItem.GetComponent<UISprite>().depth = resumeUIDepths;
				
				StartCoroutine(ItemCollided());
			}
			break;
		}
	}
	
	/// <summary>
	/// Ignored while a sequence holds mIsDrag, because ItemCollided restores the icon itself.
	/// Otherwise it restores the depth, hides the shield and stops the tip.
	/// </summary>
	protected void OnItemDragDorpRelease (GameUIDragDropItem pItem)
	{
		if (!AllowUITouch) return;
		
		if (mIsDrag) return;

		pItem.GetComponent<UISprite>().depth = resumeUIDepths;
		if(mUIToolShieldObj.activeSelf){
			mUIToolShieldObj.SetActive(false);
		}

		mTipController.StopTipEffect();
	}
	
	#region GameUIButton

	/// <summary>
	/// Handles only the paint-game button here: it logs a click event, records the bedroom as the
	/// scene to return to, and switches to the paint game. Any other button falls through to the
	/// base class.
	/// </summary>
	protected override bool ProcessButtonClick (IGameUIButtonIdentifier pButton)
	{
		bool bProcessed = true;
		
		switch (pButton.ButtonId)
		{
		case GameButtonId.Map_PaintGame:
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("Click", "Click");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Bedroom_Click_Painting", dic);
			
			//进入saveForLaterPaint游戏页面
			GameData.SharedData.targetSceneIdToPainting = GameSceneId.Bedroom;
			GameMainController.SharedController.WillSwitchNextScene(GameSceneId.PaintGame);
			PlayEnd();
			break;
		default:
			bProcessed = false;
			break;
		}
		
		if (!bProcessed)
		{
			bProcessed = base.ProcessButtonClick (pButton);
		}
		
		return bProcessed;
	}

	/// <summary>
	/// UI touch needs both the Play state and the base class's own conditions.
	/// </summary>
	protected override bool AllowUITouch
	{
		get { return mPlayStatus == PlayStatus.Play && base.AllowUITouch; }
	}
	
	/// <summary>
	/// Only checks AllowUITouch.
	/// </summary>
	protected virtual void OnSpriteButtonDragStart (TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if (!AllowUITouch) return;
		
		Vector2 tTouchPos = UICamera.currentTouch.pos;
	}
	
	protected virtual void OnSpriteButtonDrag (GameObject[] pObjs, Dictionary<GameObject, string[]> pAnis)
	{
		if (!AllowUITouch) return;
	}
	
	protected virtual void OnSpriteButtonDragEnd (TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if (!AllowUITouch) return;
	}
	
	#endregion GameUIButton
	
	#region GameScene
	
	/// <summary>
	/// Adds Tap, Down and Up to the gesture types the base class accepts; tap and press handling
	/// below rely on them.
	/// </summary>
	protected override void InitSceneGestureTypes ()
	{
		base.InitSceneGestureTypes ();
		
		mValidGestureTypes |= RenreRia.SceneManagement.TallenorGestureType.Tap |
			RenreRia.SceneManagement.TallenorGestureType.Down |
			RenreRia.SceneManagement.TallenorGestureType.Up;
	}

	protected override void InitSceneGestureMaps()
	{
		base.InitSceneGestureMaps ();
		
		// Registers TwoFingerDrag under the Pinch key in mInferiorityGestureMaps, on top of the
		// base class's entries.
		mInferiorityGestureMaps.Add(RenreRia.SceneManagement.TallenorGestureType.Pinch, new RenreRia.SceneManagement.TallenorGestureType[]{RenreRia.SceneManagement.TallenorGestureType.TwoFingerDrag});
	}

	
	protected override bool AllowSceneTouch
	{
		get { return base.AllowSceneTouch; }
	}
	
	
	/// <summary>
	/// Applies mIsIampLight. Lit uses mLightOn and hides the mask; unlit uses mLightOff and shows
	/// it. The flag is also copied to the object's BedroomIampLight. Returns early when the object
	/// was not found, but expects the mask and both components to exist otherwise.
	/// </summary>
	private void setIampLightEffect(){
		
		if (mTableIampItemObj == null) return;
		MeshRenderer meshRenderer = mTableIampItemObj.GetComponent<MeshRenderer>();
		BedroomIampLight tableIamp = mTableIampItemObj.GetComponent<BedroomIampLight>();
		if(mIsIampLight){
			// Renderer.material gives this renderer its own material instance, so the swap affects
			// only this mesh.
			meshRenderer.material.mainTexture = mLightOn;
			mMaskObj.SetActive(false);
		}else{
			meshRenderer.material.mainTexture = mLightOff;
			mMaskObj.SetActive(true);
		}

		tableIamp.IsLight = mIsIampLight;
	}
	
	/// <summary>
	/// Scene press handler. One ray from the pointer is tested against each spawned prop and the
	/// TableIamp object. Each hit plays a sound and an extra clip, or toggles the light, so
	/// overlapping colliders can each react to one press. It returns true whenever scene touch is
	/// allowed.
	/// </summary>
	protected override bool ProcessScenePress (FingerDownEvent pDownEvent)
	{
		if (!AllowSceneTouch) return false;
		
		Ray tRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		//radio
		if(mRadioItemObj != null){
			Collider radioCollider = mRadioItemObj.GetComponent<Collider>();
			RaycastHit radioHit;
			if (radioCollider.Raycast(tRay,out radioHit,100))
			{
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Item_Down);
				StartCoroutine(playRadioClickAni());
			}
		}

		//tableIamp
		if(mTableIampItemObj != null){
			Collider collider = mTableIampItemObj.GetComponent<Collider>();
			RaycastHit hit;
			if (collider.Raycast(tRay,out hit,100))
			{
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_TableIamp_Click);
				// Each hit flips the light state, so two presses return it to where it started.
				mIsIampLight = !mIsIampLight;
				setIampLightEffect();
			}
		}

		//clock
		if(mClockItemObj != null){
			Collider clokeCollider = mClockItemObj.GetComponent<Collider>();
			RaycastHit clokeHit;
			if (clokeCollider.Raycast(tRay,out clokeHit,100))
			{
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Item_Down);
				mClockItemObj.GetComponent<Animation>().Play("bedroom_clockw_001");
			}
		}

		//Blankets
		if(mBlanketsItemObj != null){
			Collider BlanketsCollider = mBlanketsItemObj.GetComponent<Collider>();
			RaycastHit BlanketsHit;
			if (BlanketsCollider.Raycast(tRay,out BlanketsHit,100))
			{
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Item_Down);
				mBlanketsItemObj.GetComponent<Animation>().Play("bedroom_quilt_0010");
			}
		}

		//cubs
		if(mCubsItemObj != null){
			Collider cubsCollider = mCubsItemObj.GetComponent<Collider>();
			RaycastHit cubsHit;
			if (cubsCollider.Raycast(tRay,out cubsHit,100))
			{
				PlayTargetEffectAudio(GameAudioClipType.Bedroom_Bear_Click);
				mCubsItemObj.GetComponent<Animation>().Play("bedroom_toybear_001");
			}
		}
		
		return true;
	}

	/// <summary>
	/// Plays the radio's click clip for its full length, then goes back to the looping radio clip
	/// if the prop has not been destroyed in the meantime.
	/// </summary>
	IEnumerator playRadioClickAni(){
		if (mRadioItemObj == null) {
			Debug.LogError("playRadioClickAni -- mRadioItemObj is null !!!");
		}

		mRadioItemObj.GetComponent<Animation>().Play("bedroom_radio_0010");
		AnimationClip clip = mRadioItemObj.GetComponent<Animation>().GetClip("bedroom_radio_0010");
		yield return new WaitForSeconds(clip.length);
		if(mRadioItemObj != null){
			mRadioItemObj.GetComponent<Animation>().Play("bedroom_radio_001");
		}
	}
					
	#region Star
		/// <summary>
		/// Draws one award from the pool of the given item through RandomOneStarValue and subtracts
		/// a positive result from that pool. For example, with RadioValue at 16 and a draw of 5, it
		/// returns 5 and leaves 11. Zero or negative draws are returned without changing the pool,
		/// and unknown items return 0.
		/// </summary>
		private int GetStarCount (GameItemId pItemId)
		{
		switch (pItemId)
		{
			case GameItemId.Bedroom_Radio:
				int RadioValue1 =  RandomOneStarValue(RadioValue);
				if (RadioValue1 > 0)
				{
					RadioValue -= RadioValue1;
					return RadioValue1;
				}
				else
					return RadioValue1;
			case GameItemId.Bedroom_TableIamp:
				int TableVaule1 =  RandomOneStarValue(TableVaule);
				if (TableVaule1 > 0)
				{
					TableVaule -= TableVaule1;
					return TableVaule1;
				}
				else
				return TableVaule1;
			case GameItemId.Bedroom_Clock:
				int ClockValue1 =  RandomOneStarValue(ClockValue);
				if (ClockValue1 > 0)
				{
					ClockValue -= ClockValue1;
					return ClockValue1;
				}
				else
					return ClockValue1;
			case GameItemId.Bedroom_Blankets:
				int BlanketsValue1 =  RandomOneStarValue(BlanketsValue);
				if (BlanketsValue1 > 0)
				{
					BlanketsValue -= BlanketsValue1;
					return BlanketsValue1;
				}
				else
				return BlanketsValue1;
			case GameItemId.Bedroom_Cubs:
				int CubsValue1 =  RandomOneStarValue(CubsValue);
				if (CubsValue1 > 0)
				{
					CubsValue -= CubsValue1;
					return CubsValue1;
				}
				else
				return CubsValue1;

			default:
				return 0;
			}
		}
		/// <summary>
		/// Keeps drawing awards for the item and starts one star flight per positive draw, 0.4 s
		/// apart. It stops at the first draw that is not positive.
		/// </summary>
		private IEnumerator PlayStar (GameItemId pItem)
		{
			int itemCount = GetStarCount(pItem);
			while (itemCount > 0)
			{
				// Each star flies from a fixed point 300 units up toward the object tagged
				// Scene_StatusIcon and carries that draw's count.
				StartCoroutine(ItemStatusSingleFinished(new Vector3(0, 300f), GameObject.FindWithTag("Scene_StatusIcon").transform.position, itemCount));
				itemCount = GetStarCount(pItem);
				yield return new WaitForSeconds(0.4f);
			}
		}

	#endregion

	/// <summary>
	/// Looks up a clip name for the sound type and returns if it is empty or does not load from
	/// Resources. Looping sounds use an AudioSource on this object, added on first use; one-shot
	/// sounds go through NGUITools.PlaySound.
	/// </summary>
	public void PlayTargetEffectAudio(GameAudioClipType pTargetType, bool pIsLoop = false, bool pIsStop = false)
	{
		string tClipName = mData.GameSceneAudioClipData(pTargetType);
		if (tClipName == string.Empty) return;

		if(GetComponent<AudioSource>() == null){
			gameObject.AddComponent<AudioSource>();
		}
		
		// The stop request only clears the clip on the source; it returns before any load.
		if (pIsStop)
		{
			GetComponent<AudioSource>().clip = null;
			return;
		}
		
		AudioClip tClip =  Resources.Load(tClipName, typeof(AudioClip)) as AudioClip;
		if (tClip == null) return;
		
		if (pIsLoop)
		{
			// A repeat request for the clip already assigned is ignored, so the loop is not
			// restarted.
			if (GetComponent<AudioSource>().clip != tClip)
			{
				GetComponent<AudioSource>().loop = true;
				GetComponent<AudioSource>().clip = tClip;
				GetComponent<AudioSource>().Play();
			}
		}
		else
		{
			NGUITools.PlaySound(tClip);
		}
	}

	/// <summary>
	/// After the base class declines the tap, this raycasts the whole scene from the main camera. A
	/// hit on the object tagged Scene_Character_Root plays the tap reaction, but only when no
	/// sequence or earlier tap is running. The method always returns false here.
	/// </summary>
	protected override bool ProcessSceneTapAfterBase (TapGesture pTapGesture)
	{
		if (base.ProcessSceneTapAfterBase (pTapGesture)) return true;

		Ray ray = mMainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		//点击puppy身体
		if ((Physics.Raycast(ray, out hit)) && (hit.transform.tag == "Scene_Character_Root") && !mIsDrag && !isPlayTapingAnimation )
		{
			mCharacterAnimationController.StopLoopAnimAndAudio();
			// Setting mIsDrag also blocks item drags until PlayTapAnimation clears it one second
			// later.
			mIsDrag = true;
			isPlayTapingAnimation = true;
			StartCoroutine(PlayTapAnimation());
		}

		return false;
	}

	/// <summary>
	/// Cross-fades the character into the lie_click clip over 0.1 s and plays the tap sound. After
	/// a fixed second it releases both locks and restarts the idle loop.
	/// </summary>
	IEnumerator PlayTapAnimation()
	{
		mCharacterTrans.GetComponent<Animation>().CrossFade("lie_click",0.1f);

		PlayTargetEffectAudio(GameAudioClipType.Park_TapHeadAudio);
		yield return new WaitForSeconds(1f);
		mIsDrag = false;
		isPlayTapingAnimation = false;
		
		mCharacterAnimationController.PlayCharacterAnimListLoop( new GameCharacterAnimType[] {
		GameCharacterAnimType.Bedroom_LieBy,
		GameCharacterAnimType.Bedroom_Lie,
		GameCharacterAnimType.Bedroom_LieBy} );

	}

	/// <summary>
	/// After a purchase, refreshes every item's lock state so newly bought items can be dragged.
	/// </summary>
	public override void OnStoreSuccessful ()
	{
		UpdateButtonState();
	}

	/// <summary>
	/// Refreshes each drag item's lock data and sets IsCanMove back to true on every item, locked
	/// ones included. Locked items are stopped again by isButtonEnable when a drag starts.
	/// </summary>
	void UpdateButtonState(){
		GameUIDragDropItem[] tItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		foreach (GameUIDragDropItem tItem in tItems)
		{
			GameFeedButtonData pFeedData = tItem.gameObject.GetComponent<GameFeedButtonData>();
			pFeedData.updateStatus();

			tItem.IsCanMove = true;
		}
	}

	/// <summary>
	/// Determines whether this button can be used.
	/// 如果该按钮未解锁，则重启copy，屏蔽拖动
	/// </summary>
	/// <returns><c>true</c> if this instance is button enable the specified pItem; otherwise, <c>false</c>.</returns>
	/// <param name="pItem">P item.</param>
	bool isButtonEnable(GameUIDragDropItem pItem){
		//如果该按钮未解锁，则重启copy，屏蔽拖动
		GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
		// The result is fixed here, before any unlock flow runs. An item unlocked by a reward ad
		// during this call still returns false, so the player has to drag it again.
		bool isLock = pFeedData.isLock;
		if(isLock){
			
			// Cancels the current drag and freezes the icon until the unlock flow or a state
			// refresh frees it.
			pItem.StopDraging();
			pItem.IsCanMove = false;
			
			if(pFeedData.isGetFreeState){ //免费
				Dictionary<string,object> getFreeDic = new Dictionary<string,object>();
				getFreeDic.Add(mData.mSceneName[GameSceneId.Bedroom],pFeedData.name);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Available_Clicked",getFreeDic);
				
				GameUnlockItemController unlockCpmtroller = pItem.GetComponent<GameUnlockItemController>();
				// The callback runs when the ad flow ends: on success the item is released
				// temporarily, and in every case the buttons are refreshed and the icon can move
				// again.
				StartCoroutine(unlockCpmtroller.ShowRewardAdsUnlockItem((bool pResult) =>{
					if (pResult)
					{
						pFeedData.TempReleas();
					}
					
					UpdateButtonState();
					pItem.IsCanMove = true;
					
				}));
			}else if(pFeedData.isLcokState){ //需要购买
				Dictionary<string,object> lockDic = new Dictionary<string,object>();
				lockDic.Add(mData.mSceneName[GameSceneId.Bedroom],pFeedData.name);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Not_Available_Clicked",lockDic);
				// Opens the mini store for the product that unlocks scene items and logs where the
				// store visit came from.
				StartCoroutine(UpdateProductInfosAndShowMiniStore (GameStoreProductId.SceneLimitation_Food_Dresses));
				
				GameMainController.ActivitiesNumberCount("Got_to_Store","Source",mData.mSceneName[SceneId] +"_"+ pItem.name);
			}
		} 

		return !isLock;
	}
	/// <summary>
	/// Returns the scene's drag items whose IsCompleted flag is not set, in the order NGUI's child
	/// search finds them.
	/// </summary>
	protected override System.Collections.Generic.List<GameUIDragDropItem> GetGameUIDragDropItems ()
	{
		GameUIDragDropItem[] tItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		List<GameUIDragDropItem> tResultList = new List<GameUIDragDropItem> ();
		foreach (GameUIDragDropItem tItem in tItems) {
			if(!tItem.IsCompleted){
				tResultList.Add (tItem);
			}
		}
		return tResultList;
	}
	
	#endregion GameScene

	#region EnumType
	
	/// <summary>
	/// Play lets UI touch through; None blocks it.
	/// </summary>
	private enum PlayStatus {
		None = 0,

		Play,
		PlayingAni,
	}

	/// <summary>
	/// Only Stand and None are ever assigned in this class.
	/// </summary>
	private enum PuppyStatus {
		None = 0,
		
		Stand,
		Lie,
		Sleep,
	};
	#endregion EnumType
}
