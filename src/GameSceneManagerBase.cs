/*
 * Provides shared behaviour for game scenes built on TallenorSceneManagerBase. UI button events
 * pass through AllowUITouch to ProcessButtonClick or ProcessButtonPress, which subclasses extend,
 * and the back key closes whichever overlay is open. PlayStart starts background music, a
 * coroutine that raises a lock mask for scenes that may not be entered, and one that reports scene
 * entry after the transition. Duration timers named from GameData's scene-name table start on the
 * first PlayUpdate and end in PlayEnd. Store coroutines wait on flags that their managers' finish
 * callbacks clear.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;
using TabTale.Plugins.PSDK;
public abstract class GameSceneManagerBase : TallenorSceneManagerBase {
	/// <summary>
	/// Typed copy of the base controller, filled by the MainController setter only when the
	/// assigned controller is a GameMainController; many methods here dereference it.
	/// </summary>
	protected GameMainController  mGameMainController;
	
	/// <summary>
	/// Current lock mask; non-null makes CheckCreateSceneLockMask skip creating another, and
	/// OnSceneLockMaskProcessFinished clears it.
	/// </summary>
	public GameSceneLockMask  mGameSceneLockMask;
	
	/// <summary>
	/// Resource names passed to Resources.Load when the lock mask, mini store and full store are
	/// instantiated.
	/// </summary>
	protected string  sceneLockMaskObjectPrefabName = "common_scene_lock_mask";
	public string miniStoreObjectPrefabName = "common_mini_store";
	public string mStoreObjectPrefabName = "common_store";

	public GameObject sceneLeftMirrorBackgroundPrefab;
	public GameObject sceneRightMirrorBackgroundPrefab;

	/// <summary>
	/// Reused as a scratch string: it holds the scene's table name plus a _duration_locked or
	/// _duration_unlocked suffix whenever a timer is started or ended.
	/// </summary>
	public string mSceneName;

	private GameMiniStoreManager  mMiniStoreManager;
	/// <summary>
	/// True while the mini-store coroutine runs; it is set before waiting and cleared only by the
	/// mini store's finish callback, so a second request returns at once.
	/// </summary>
	private bool  mMiniStoreIsProcessing;
	/// <summary>
	/// While true, AllowUITouch is false; in the store coroutines shown it is set and reset in the
	/// same frame.
	/// </summary>
	protected bool mStoreEntryIsChecking;

	private GameStoreManager  mStoreManager;
	/// <summary>
	/// True while the full store is open; cleared by the store's onStoreFinished callback and
	/// checked by ProcessBackEvent to forward the back key to the store.
	/// </summary>
	private bool  mStoreIsProcessing;

	public GameSceneId  SceneId { get; set; }
	
	/// <summary>
	/// Computed from ShouldLockScene each time the lock-mask coroutine runs and cleared after a
	/// mini-store purchase; it blocks scene and UI touches and picks the locked or unlocked suffix
	/// for analytics names.
	/// </summary>
	protected bool  mSceneIsLocking;
	
	/// <summary>
	/// Makes PlayUpdate start the duration timer only once per Init.
	/// </summary>
	private bool mRecordedActivitiesTimeCount = false;

	///////////////////////////////////////////////////////////////////////////////////////////////
	public override ITallenorSceneManagerController MainController {
		// If a different controller type is assigned, the previously cached mGameMainController is
		// left as it was.
		set {
			base.MainController = value;
			if(mMainController != null && mMainController is GameMainController) {
				mGameMainController = (GameMainController)mMainController;
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	protected override void Init() {
		base.Init();
		// Resetting these lets a re-initialized scene start a new duration timer and accept UI
		// touches again.
		mRecordedActivitiesTimeCount = false;
		mStoreEntryIsChecking = false;
	}
	
	protected override void Clean() {
		// Spawned children are destroyed before the base cleanup runs.
		CleanDynamicChildObjects();
		
		base.Clean();
	}
	
	protected virtual bool  AllowUITouch {
		// UI buttons are ignored while the scene is locked or a store entry check is running;
		// subclasses may add conditions.
		get { return !mSceneIsLocking && !mStoreEntryIsChecking; }
	}
	
	protected override bool  AllowSceneTouch {
		// Scene touches additionally require the scene to be unlocked, on top of the base rule.
		get { return !mSceneIsLocking && base.AllowSceneTouch; }
	}
	
	protected virtual bool  ShouldLockScene {
		// A scene locks when GameData does not allow entering its SceneId.
		get { return !GameData.SharedData.IsSceneAllowEnter(SceneId); }
	}
	
	protected virtual bool SceneIsLocking
	{
		get { return mSceneIsLocking; }
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	protected virtual void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton) {
		// Only widgets implementing IGameUIButtonIdentifier carry a ButtonId, so other widgets are
		// ignored after the touch check.
		if(!AllowUITouch) { return; }
		
		if(pButton is IGameUIButtonIdentifier) {
			ProcessButtonClick((IGameUIButtonIdentifier)pButton);
		}
	}
	
	protected virtual void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown) {
		if(!AllowUITouch) { return; }
		
		if(pButton is IGameUIButtonIdentifier) {
			ProcessButtonPress((IGameUIButtonIdentifier)pButton, pIsDown);
		}
		//try to keep same with project(so override to this..)
		pButton.Pressed = pIsDown;
	}

	protected virtual void OnSwitchSpriteButtonClicked(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton) {
		if(!AllowUITouch) { return; }
		
		if(pButton is IGameUIButtonIdentifier) {
			ProcessButtonClick((IGameUIButtonIdentifier)pButton);
		}
	}
	
	protected virtual void OnSwitchSpriteButtonPressed(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton, bool pIsDown) {
        Debug.LogWarning("OnSwitchSpriteButtonPressed 1111");
		if(!AllowUITouch) { return; }
        Debug.LogWarning("OnSwitchSpriteButtonPressed 2222");
        // Switch buttons only have their Pressed state updated; no press handler is called for
        // them.
        pButton.Pressed = pIsDown;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	protected virtual bool ProcessButtonClick(IGameUIButtonIdentifier pButton) {
		// Returns true when the id was handled here, so an override can call the base first and
		// handle only ids for which it returns false.
		bool  lProcessed = true;
		
		GameButtonId  lButtonId = pButton.ButtonId;
		
		switch(lButtonId) {
            // Toggles music, then reports the new state under the scene it was clicked in; Main is
            // reported as Cover_Page and every other scene falls back to Map.
            case GameButtonId.Common_Music: {
                mMainController.MusicIsOn = !mMainController.MusicIsOn;

                string lMusic = mMainController.MusicIsOn ? "Sound_On" : "Sound_Off";
                string lFromScene = "Map";

                switch(mGameMainController.CurSceneId) {
                        case GameSceneId.Main:
                            lFromScene = "Cover_Page";
                            break;
                        case GameSceneId.Map:
                            lFromScene = "Map";
                            break;
                }

                Dictionary<string, object> lInSceneDic = new Dictionary<string, object> ();
                lInSceneDic.Add ("Clicks", lMusic);
                    
                // For example, turning music off on the Main scene sends the event Cover_Page with
                // Clicks set to Sound_Off.
                TallenorAdRewardController.SharedController.ActivitiesNumberCount (lFromScene, lInSceneDic);
            }
            break;

			default: {
				lProcessed = false;
			}			
			break;
		}
		
		return lProcessed;
	}
	
	/// <summary>
	/// Handles no ids itself and always returns false; subclasses override it to react to
	/// press-down and release.
	/// </summary>
	protected virtual bool ProcessButtonPress(IGameUIButtonIdentifier pButton, bool pIsPressDown) {
		GameButtonId  lButtonId = pButton.ButtonId;
		
		switch(lButtonId) {
			default: {
			}			
			break;
		}
		
		return false;
	}
	
	protected bool IsUIButtonClick{get;set;}
	
	/// <summary>
	/// Checks overlays in priority order and returns true (back consumed) at the first that
	/// applies: the plugin manager on Android, an unfinished scene transition, an active lock mask,
	/// a tip, the full store, then the mini store. Only when none applies does the base class
	/// handle it.
	/// </summary>
	public override bool ProcessBackEvent(){
		if(Application.platform == RuntimePlatform.Android && PSDKMgr.Instance.OnBackPressed ()) {
			return true;
		}
		
		// Back presses during a scene transition are swallowed rather than passed on.
		if(!mGameMainController.SceneSwitchTransitionFinished) { return true; }
		
		if(mGameSceneLockMask != null && mGameSceneLockMask.SceneLockMaskIsProcessing) {
			mGameSceneLockMask.ProcessBackEvent();
			return true;
		}

		if (mGameMainController.IsTipShow) {
			mGameMainController.Controller.ProgressBackEvent();
			return true;
		}
		
		// The flag alone consumes the back key. The mini-store flag is set before its coroutine
		// waits for other popups, so its manager can still be null at that point.
		if(mStoreIsProcessing) {
			if(mStoreManager != null) {
				mStoreManager.ProcessBackEvent();
			}
			return true;
		}
		
		if(mMiniStoreIsProcessing) {
			if(mMiniStoreManager != null) {
				mMiniStoreManager.ProcessBackEvent();
			}
			return true;
		}
		
		return base.ProcessBackEvent();
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	protected override void PlayStart() {
		base.PlayStart();
		// The background music resource is looked up from GameData by SceneId.
		GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceBySceneID(SceneId), true);			//play music
	
		// StartCoroutine runs each body up to its first yield immediately, so mSceneIsLocking is
		// already set when PlayStart returns; the mask and the entry event themselves wait for the
		// scene transition to finish.
		StartCoroutine(CheckCreateSceneLockMask());
		StartCoroutine(RecordSceneEntryFlurryEvent());
	}
	
	protected override void PlayUpdate() {
		base.PlayUpdate();
		
		// If PlayStart ran first, mSceneIsLocking is already set and the suffix matches the lock
		// state; for example, a table name Park on a locked scene starts Park_duration_locked.
		if (!mRecordedActivitiesTimeCount) {
			mRecordedActivitiesTimeCount = true;
			
			// Scenes without a table entry, or with an empty name, start no timer.
			if (GameData.SharedData.mSceneName.ContainsKey (SceneId)) {
				mSceneName = GameData.SharedData.mSceneName [SceneId];
				if (!string.IsNullOrEmpty (mSceneName)) {
					// scene lock/unlock
					if (mSceneIsLocking == true) {
						mSceneName = mSceneName + "_duration_locked";
					} else {
						mSceneName = mSceneName + "_duration_unlocked";
					}
					Debug.LogWarning ("playUpdate -> " + mSceneName);
					TallenorAdRewardController.SharedController.ActivitiesTimeCountNotWithPara (mSceneName);
				}
			}
		}
	}
	
	protected override void PlayEnd() {
		base.PlayEnd();
		
		// The timer is ended under the current lock state; a mini-store purchase switches timers
		// in OnSceneLockMaskProcessFinished, so the name ended here matches the one running.
		if (GameData.SharedData.mSceneName.ContainsKey (SceneId)) {
			mSceneName = GameData.SharedData.mSceneName [SceneId];
			
			if (mSceneName != string.Empty) {
				// scene lock/unlock
				if (mSceneIsLocking == true) {
					mSceneName = mSceneName + "_duration_locked";
				} else {
					mSceneName = mSceneName + "_duration_unlocked";
				}	
				Debug.LogWarning ("playEnd -> " + mSceneName);
				// onDestroy, end timecount
				TallenorAdRewardController.SharedController.EndActivitiesTimeCountNotWithPara (mSceneName);
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	private IEnumerator RecordSceneEntryFlurryEvent(){
		// Polls each frame until the switch finishes, so PreSceneID and CurSceneId describe the
		// completed switch.
		while(!GameMainController.SharedController.SceneSwitchTransitionFinished) { 
			yield return new WaitForEndOfFrame(); 
		}
		Dictionary <string, object> pEventDic = new Dictionary<string, object>();
		GameSceneId PreScene = GameMainController.SharedController.PreSceneID;
		GameSceneId CurScene = GameMainController.SharedController.CurSceneId;
		
		string pKey = string.Empty;
		string pValue = string.Empty;
		
		// Builds one pair describing where the player came from. Main and Map report From_Other
		// with a fixed label, and PaintGame reports From_Map_Click only when coming from Map.
		// Every other scene reports From_Map_Click with its table name plus _locked or _unlocked,
		// which needs a table entry for SceneId. For example, an unlocked scene named Park gives
		// From_Map_Click=Park_unlocked.
		switch(CurScene){
		case GameSceneId.Main:
			switch(PreScene){
			default:
				pKey = "From_Other";
				pValue = "cover_page";
				pEventDic.Add(pKey, pValue);
				break;
			}
			break;
		
		case GameSceneId.Map:
			switch(PreScene){
			default:
				pKey = "From_Other";
				pValue = "map";
				pEventDic.Add(pKey, pValue);
				break;
			}
			break;
			
		case GameSceneId.PaintGame:
			switch(PreScene){
			case GameSceneId.Map:
				pKey = "From_Map_Click";
				pValue = "Paint_unlocked";
				pEventDic.Add(pKey, pValue);
				break;
			default:
				pKey = "From_Other";
				pValue = "Paint_unlocked";
				pEventDic.Add(pKey, pValue);
				break;
			}
			break;
		default:
			pKey = "From_Map_Click";
			string lockState = mSceneIsLocking ? "_locked" : "_unlocked";
			pValue = GameData.SharedData.mSceneName[SceneId] + lockState;
			pEventDic.Add(pKey, pValue);
			break;
		}
		if(string.IsNullOrEmpty(pKey)) {
			yield break;
		}
		
		// The session number is added as a string and the dictionary is sent as the Scene_Entry
		// event.
		pEventDic.Add("Session_Number", GameData.SharedData.SessionNumber.ToString());
		TallenorAdRewardController.SharedController.ActivitiesNumberCount("Scene_Entry", pEventDic);
		yield break;
	}
	
	/// <summary>
	/// Builds the same from/label pair as the scene-entry event, adds game duration and session
	/// number, and sends it as App_Closed.
	/// </summary>
	private void RecordAppClosedFlurryEvent(){
		Dictionary<string, object> pEventDic = new Dictionary<string, object>();
		GameSceneId PreScene = GameMainController.SharedController.PreSceneID;
		GameSceneId CurScene = GameMainController.SharedController.CurSceneId;
		string pKey = string.Empty;
		string pValue = string.Empty;
		switch(CurScene){
		case GameSceneId.Main:
			switch(PreScene){
			default:
				pKey = "From_Other";
				pValue = "cover_page";
				pEventDic.Add(pKey, pValue);
				break;
			}
			break;
		
		case GameSceneId.Map:
			switch(PreScene){
			default:
				pKey = "From_Other";
				pValue = "map";
				pEventDic.Add(pKey, pValue);
				break;
			}
			break;
			
		case GameSceneId.PaintGame:
			switch(PreScene){
			case GameSceneId.Map:
				pKey = "From_Map_Click";
				pValue = "Paint_unlocked";
				pEventDic.Add(pKey, pValue);
				break;
			default:
				pKey = "From_Other";
				pValue = "Paint_unlocked";
				pEventDic.Add(pKey, pValue);
				break;
			}
			break;
			
		default:
			pKey = "From_Map_Click";
			string lockState = mSceneIsLocking ? "_locked" : "_unlocked";
			pValue = GameData.SharedData.mSceneName[SceneId] + lockState;
			pEventDic.Add(pKey, pValue);
			break;
		}
		if(string.IsNullOrEmpty(pKey)) {
			return;
		}
		
		pEventDic.Add("Game_Duration", GameData.SharedData.GameDuration.ToString());
		pEventDic.Add("Session_Number", GameData.SharedData.SessionNumber.ToString());
		
		TallenorAdRewardController.SharedController.ActivitiesNumberCount("App_Closed", pEventDic);
	}
	
	/// <summary>
	/// Every loss of focus sends App_Closed, so one session can send it several times; quitting
	/// also sends it through OnApplicationQuit.
	/// </summary>
	void OnApplicationFocus(bool focus) {
		if (!focus) {
			RecordAppClosedFlurryEvent();
		}
	}
	
	void OnApplicationQuit() {
		RecordAppClosedFlurryEvent();					
	}
	
	/// <summary>
	/// Store return paths pass false for bAutoShowMiniStore, so a recreated mask does not pop the
	/// mini store again.
	/// </summary>
	private IEnumerator CheckCreateSceneLockMask(bool bAutoShowMiniStore = true) {
		// The lock state is refreshed on every call, even when a mask already exists or the scene
		// is now unlocked, for example after a purchase in the full store.
		mSceneIsLocking = ShouldLockScene;
		if(!mSceneIsLocking) {
			yield break;
		}
		
		// An existing mask is kept, so only one is created at a time.
		if(mGameSceneLockMask != null) {
			yield break;
		}
		
		while(!mGameMainController.SceneSwitchTransitionFinished) {
			yield return new WaitForEndOfFrame();
		}
		
		GameObject  lSceneLockMaskObject = Instantiate(Resources.Load(sceneLockMaskObjectPrefabName)) as GameObject;
		
		if(lSceneLockMaskObject != null) {
			mGameSceneLockMask = lSceneLockMaskObject.GetComponent<GameSceneLockMask>();
			mGameSceneLockMask.OwenerSceneId = SceneId;
			// The mask reports back through this event with the button that closed it.
			mGameSceneLockMask.onSceneLockMaskProcessFinished += OnSceneLockMaskProcessFinished;
			mGameSceneLockMask.AutoShowMiniStore = bAutoShowMiniStore;				//show grant Mini Store When lock Mask show.
		}
	}
	
	protected virtual void OnSceneLockMaskProcessFinished(GameButtonId pButtonId) {
		// Dropping the reference first lets a later CheckCreateSceneLockMask create a new mask.
		mGameSceneLockMask = null;
		mGameMainController.RequestCleanAssets();
		
		switch(pButtonId) {
		case GameButtonId.Map_Home:
			break;
		case GameButtonId.Common_Map: {
			Debug.Log("-----------------test------------click map button");		
			SdkManager.Instance.OnInMainSceneShowBigBanner();
			EnterGameScene(GameSceneId.Map);
		}
		break;
		case GameButtonId.Common_Store: {
			// The store coroutine runs on the controller's current scene manager rather than on
			// this object.
			GameMainController.SharedController.mCurrSceneManager.StartCoroutine(GameMainController.SharedController.mCurrSceneManager.UpdateProductInfosAndEnterStore());					//pop store
			GameMainController.ActivitiesNumberCount ("Got_to_Store", "Source", GameMainController.SharedController.CurSceneName + "_Mini_Store_Got_to_Store");

		}			
		break;
		// After a purchase the scene unlocks, the locked duration timer ends and an unlocked one
		// starts; this path indexes the scene-name table directly, so SceneId needs an entry.
		case GameButtonId.Store_Mini_BuySucceed: {
			mSceneIsLocking = false;
			OnStoreSuccessful();
			
			// scene unlock 
			mSceneName = GameData.SharedData.mSceneName [SceneId];
			if (mSceneName != string.Empty) {
				
				// scene lock/unlock
				mSceneName = GameData.SharedData.mSceneName [SceneId] + "_duration_locked";
				TallenorAdRewardController.SharedController.EndActivitiesTimeCountNotWithPara (mSceneName);
				
				mSceneName = GameData.SharedData.mSceneName [SceneId] + "_duration_unlocked";
				TallenorAdRewardController.SharedController.ActivitiesTimeCountNotWithPara (mSceneName);
			}
		}
		break;
		}
	}
	
	/// <summary>
	/// Tells the controller which scene comes next, then runs PlayEnd so this scene's timer is
	/// ended; EnterGameSceneWithAnimation performs the same steps and subclasses may override
	/// either.
	/// </summary>
	public virtual void EnterGameScene(GameSceneId pSceneId) {
		GameMainController.SharedController.WillSwitchNextScene(pSceneId);
		PlayEnd();
	}
	
	public virtual void EnterGameSceneWithAnimation(GameSceneId pSceneId) {
		GameMainController.SharedController.WillSwitchNextScene(pSceneId);
		PlayEnd();
	}
	
	/// <summary>
	/// Spawns pPrefab under pParent and records it so CleanDynamicChildObjects can destroy it. A
	/// null prefab logs an error and returns null; an object without T is still tracked and yields
	/// a null component.
	/// </summary>
	protected T AddDynamicChildObject<T>(GameObject pParent, GameObject pPrefab) where T : Component {
		if(pPrefab == null) {
			Debug.LogError("Dynamic Object Prefab is null");
			return null;
		}
		
		if(mDynamicGenerateObjects == null) {
			mDynamicGenerateObjects = new List<GameObject>();
		}
		
		GameObject lGeneratedObj = TallenorGlobalDefs.AddChild(pParent, null, pPrefab);
		mDynamicGenerateObjects.Add(lGeneratedObj);
		
		return lGeneratedObj.GetComponent<T>();
	}
	
	/// <summary>
	/// Destroys only objects spawned through AddDynamicChildObject; null or untracked objects are
	/// left alone.
	/// </summary>
	protected void RemoveDynamicChildObject(GameObject pObject) {
		if(pObject == null) {
			return;
		}
		
		if(mDynamicGenerateObjects == null) {
			return;
		}
		
		if(!mDynamicGenerateObjects.Contains(pObject)) {
			return;
		}
		
		mDynamicGenerateObjects.Remove(pObject);
		Destroy(pObject);
	}
	
	protected void CleanDynamicChildObjects() {
		if(mDynamicGenerateObjects == null) {
			return;
		}
		
		// Unity defers Destroy to the end of the frame, so the list can be cleared straight after
		// the loop.
		foreach(GameObject lObject in mDynamicGenerateObjects) {
			Destroy(lObject);
		}
		
		mDynamicGenerateObjects.Clear();
	}
	
	/// <summary>
	/// Created lazily on first spawn; null means nothing has been spawned since it was last
	/// created.
	/// </summary>
	private List<GameObject>  mDynamicGenerateObjects;
	
	/// <summary>
	/// Plays the clip named by pAudioData on this object's AudioSource, adding a source with
	/// playOnAwake off if none exists; nothing plays while music is off.
	/// </summary>
	public void PlayAudio(TallenorRoleIdleAnimAudioData pAudioData) {

		if (!TallenorGlobalDefs.Settings_MusicIsOn) { return; }

		if(GetComponent<AudioSource>() == null) {
			gameObject.AddComponent<AudioSource>();
			GetComponent<AudioSource>().playOnAwake = false;
		}
		if(GetComponent<AudioSource>() == null || pAudioData == null || !GetComponent<AudioSource>().enabled) {
			return;
		}
		if(string.IsNullOrEmpty(pAudioData.AudioResourceName)) { return; }
		
		// When the requested clip is already assigned, a looping source with a looping request
		// returns and keeps playing; every other combination falls through and reloads the clip.
		if(GetComponent<AudioSource>().clip != null &&  GetComponent<AudioSource>().clip.name == pAudioData.AudioResourceName) {
			if(GetComponent<AudioSource>().loop){
				if(pAudioData.AudioIsLoop){
					return ;
				}else{
					GetComponent<AudioSource>().loop = false;
				}	
			}else{
				GetComponent<AudioSource>().loop = true;
				if(!GetComponent<AudioSource>().isPlaying){
					GetComponent<AudioSource>().Play();
				}
			}
		}

		// The old clip is unloaded before the new one loads, so each source holds one resource
		// clip at a time.
		if(GetComponent<AudioSource>().clip != null) {
			Resources.UnloadAsset(GetComponent<AudioSource>().clip);
			GetComponent<AudioSource>().clip = null;
		}
		
		AudioClip lClip = Resources.Load(pAudioData.AudioResourceName, typeof(AudioClip)) as AudioClip;
		// A clip that fails to load leaves the source with no clip.
		if(lClip == null) { return; }
		
		GetComponent<AudioSource>().clip = lClip;
		GetComponent<AudioSource>().loop = pAudioData.AudioIsLoop;
		GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Stops and unloads the clip only when the source is playing and its clip name matches
	/// pAudioData; otherwise nothing changes.
	/// </summary>
	public void StopAudio(TallenorRoleIdleAnimAudioData pAudioData) {

		if (GetComponent<AudioSource> () == null || pAudioData == null) { return; }

		if (!GetComponent<AudioSource> ().isPlaying) {
			return;
		}

		if (string.IsNullOrEmpty (pAudioData.AudioResourceName)) { return; }

		if (GetComponent<AudioSource> ().clip.name == pAudioData.AudioResourceName) {	
			GetComponent<AudioSource> ().Stop ();
			Resources.UnloadAsset (GetComponent<AudioSource> ().clip);
			GetComponent<AudioSource> ().clip = null;
			return;
		}
	}


	/// <summary>
	/// Creates a mirror background half under the background root from the left or right prefab and
	/// returns its UITexture, or null if any step fails.
	/// </summary>
	protected UITexture GenerateMirrorBackgroundUiTexture(Vector3 pScale, int pDepth = 0, bool pLeft = true, string pTextureResName = null) {
		GameObject  lSceneMirrorBackgroundPrefab = pLeft ? sceneLeftMirrorBackgroundPrefab : sceneRightMirrorBackgroundPrefab;
		
		if(lSceneMirrorBackgroundPrefab == null) { return null; }
		
		GameObject  lSceneMirrorBackgroundObj = TallenorGlobalDefs.AddChild(mBackgroundRootTrans.gameObject, lSceneMirrorBackgroundPrefab);
		if(!lSceneMirrorBackgroundObj) { return null; }
		
		// The right half is flipped by negating x, and x is halved; pScale (4,2,1) gives
		// localScale (2,2,1) on the left and (-2,2,1) on the right.
		pScale.x *= pLeft ? 1 : -1;
		lSceneMirrorBackgroundObj.transform.localScale = new Vector3(pScale.x / 2f, pScale.y, pScale.z);					//compatible for Mirror Problem
		
		UITexture  lBackgroundTexture = lSceneMirrorBackgroundObj.GetComponent<UITexture>();
		if(!lBackgroundTexture) { return null; }
		
		lBackgroundTexture.mainTexture = null;
		
		lBackgroundTexture.depth = pDepth;
		
		// A 2 by 2 widget scaled by pScale.x/2 spans pScale.x horizontally.
		lBackgroundTexture.width = 2;
		lBackgroundTexture.height = 2;
		
		if(!string.IsNullOrEmpty(pTextureResName)) {
			Texture  lTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(pTextureResName);
			if(lTexture != null) {
				lBackgroundTexture.mainTexture = lTexture;
				TallenorGlobalDefs.NormalizeUITextureUVRect(lBackgroundTexture, false);				//reset uv
	            // The texture shifts by half of pScale.x: with x 4 the left half moves to -2, and
	            // the right half, where x became -4, moves to +2.
	            float offsetX = pScale.x / 1f * -0.5f;
				lBackgroundTexture.transform.localPosition = new Vector3(offsetX, 0, 0);
			}
		}
		
		return lBackgroundTexture;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	public IEnumerator UpdateProductInfosAndShowMiniStore(GameStoreProductId pProductId = GameStoreProductId.Unlock_All, System.Action pFailureAction = null) {
		// The entry-check flag is cleared in the same frame, so it never blocks UI touches here.
		mStoreEntryIsChecking = true;
		bool canEntered = true;
		mStoreEntryIsChecking = false;
		if(canEntered) {
		if(mMiniStoreIsProcessing) { yield break; }
		mMiniStoreIsProcessing = true;
		
		// Popups are serialized through ScreenPopupIsShowing; this call claims it and releases it
		// after the store closes.
		while(mGameMainController.ScreenPopupIsShowing) { 
			yield return new WaitForEndOfFrame(); 
		}
		mGameMainController.ScreenPopupIsShowing = true;
		mGameMainController.MainScreenMask.ColliderEnabled = true;
		Vector3  lOriginMainScreenMaskPosition = mGameMainController.MainScreenMask.transform.localPosition;
		// The mask's position is saved, moved to the origin at z 0.01 while the store is open, and
		// restored afterwards.
		mGameMainController.MainScreenMask.transform.localPosition = new Vector3(0, 0, 0.01f);
		
		mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);
		
		GameMiniStoreManager.FinishedState  lCloseState = GameMiniStoreManager.FinishedState.None;
		
		GameObject  lMiniStoreObject = Instantiate(Resources.Load(miniStoreObjectPrefabName)) as GameObject;
		if(lMiniStoreObject != null) {
			mMiniStoreManager = lMiniStoreObject.GetComponent<GameMiniStoreManager>();
			mMiniStoreManager.singleStoreProductId = pProductId;
			// The callback records how the store closed and ends the wait loop below.
			mMiniStoreManager.onMiniStoreFinished += (GameMiniStoreManager.FinishedState pState) => {
				lCloseState = pState;
				mMiniStoreIsProcessing = false;
			};
		}
		
		while(mMiniStoreIsProcessing) {
			yield return new WaitForEndOfFrame();
		}
		
		mGameMainController.ScreenFadeMask(Color.clear, 0.3f);
		
		mGameMainController.ScreenPopupIsShowing = false;
		mGameMainController.MainScreenMask.ColliderEnabled = false;
		mGameMainController.MainScreenMask.transform.localPosition = lOriginMainScreenMaskPosition;
		
		// Runs after the popup flag and mask have been released.
		OnMiniStoreFinished(lCloseState);
		
		Destroy(lMiniStoreObject);
		mMiniStoreManager = null;
		} else {
			if (pFailureAction != null) {
				pFailureAction();
			}
		}
		// RefreshRvEvent subscribers are invoked at the end, unless the coroutine returned early
		// because a mini store was already open.
		if (TallenorAdRewardController.SharedController.RefreshRvEvent != null)
		{
			TallenorAdRewardController.SharedController.RefreshRvEvent();
		}
		
	}
	
	/// <summary>
	/// Opens the full store, shows the screen mask and sets ScreenPopupIsShowing, then waits for
	/// onStoreFinished. It destroys the store and re-runs the lock check without the mini store, so
	/// a purchase made there can unlock the scene.
	/// </summary>
	public IEnumerator UpdateProductInfosAndEnterStore(System.Action pFailureAction = null) {
		mStoreEntryIsChecking = true;
		mGameMainController.ShowScreenMask(true);
		bool canEntered = false;
		canEntered = true;
		mStoreEntryIsChecking = false;
		
		if (canEntered) {
			mStoreIsProcessing = true;
			mGameMainController.ScreenPopupIsShowing = true;
			GameObject  storeManagerObj = Instantiate(Resources.Load(mStoreObjectPrefabName)) as GameObject;
			mStoreManager = storeManagerObj.GetComponent<GameStoreManager>();
			if(mStoreManager) {
				mStoreManager.onStoreFinished += ()=>{ 
					mStoreIsProcessing = false;
				};
			}
			while(mStoreIsProcessing) { yield return new WaitForEndOfFrame(); }
			Destroy(storeManagerObj);
			mStoreManager = null;
		} else {
			if(pFailureAction != null) {
				pFailureAction();
			}
		}
		mGameMainController.ShowScreenMask(false);
		
		StartCoroutine(CheckCreateSceneLockMask(false));
	}
	
	/// <summary>
	/// Routes the mini store's close state. EnterStore opens the full store on the current scene
	/// manager and logs the source, EnterMap switches to Map, and ShowHomePop casts the current
	/// manager to GameStatusSceneManagerBase. BuySuccessful runs OnStoreSuccessful, and None does
	/// nothing.
	/// </summary>
	public virtual void OnMiniStoreFinished(GameMiniStoreManager.FinishedState pState) {
		switch(pState) {
		case GameMiniStoreManager.FinishedState.EnterStore:
			GameMainController.SharedController.mCurrSceneManager.StartCoroutine(GameMainController.SharedController.mCurrSceneManager.UpdateProductInfosAndEnterStore());					//pop store
			GameMainController.ActivitiesNumberCount ("Got_to_Store", "Source", GameMainController.SharedController.CurSceneName + "_Mini_Store_Got_to_Store");

			break;

		case GameMiniStoreManager.FinishedState.EnterMap:
			EnterGameScene(GameSceneId.Map);
			break;
		case GameMiniStoreManager.FinishedState.ShowHomePop:{
			GameStatusSceneManagerBase lManager = (GameStatusSceneManagerBase)GameMainController.SharedController.mCurrSceneManager;
			lManager.showHomePopup(null);
			}
			break;
			
		case GameMiniStoreManager.FinishedState.BuySuccessful:
			OnStoreSuccessful();
			break;
		}
	}
	
	/// <summary>
	/// Overridable hook after a purchase; the base only notifies RefreshRvEvent subscribers.
	/// </summary>
	public virtual void OnStoreSuccessful() {
		if (TallenorAdRewardController.SharedController.RefreshRvEvent != null)
		{
			TallenorAdRewardController.SharedController.RefreshRvEvent();
		}
	}
	
	/// <summary>
	/// Re-checks the lock after the store closes without popping the mini store again.
	/// </summary>
	public virtual void OnStoreFinished() {
		StartCoroutine(CheckCreateSceneLockMask(false));
	}
	///////////////////////////////////////////////////////////////////////////////////////////////
	
	protected IEnumerator EnterNextSceneOnTip(GameSceneId pTargetSceneId){
		switch(pTargetSceneId){
		case GameSceneId.Dress:
			mGameMainController.tipLabel = Localization.Get ("txt_novice_teach_tip01");
			break;
		case GameSceneId.Feed:
			mGameMainController.tipLabel = Localization.Get ("txt_tip_goFeed");
			Dictionary <string, object> pEventDic_feed = new Dictionary <string, object>();
			pEventDic_feed.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Popup_RaceClick_to_Feeding", pEventDic_feed);
			break;
		case GameSceneId.Bedroom:
			mGameMainController.tipLabel = Localization.Get("txt_tip_goBedroom");
			Dictionary <string, object> pEventDic_bedroom = new Dictionary <string, object>();
			pEventDic_bedroom.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_BedRoom", pEventDic_bedroom);
			break;
		case GameSceneId.Bathroom:
			mGameMainController.tipLabel = Localization.Get("txt_tip_goSpa");
			Dictionary <string, object> pEventDic_bathroom = new Dictionary <string, object>();
			pEventDic_bathroom.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_Shower", pEventDic_bathroom);
			break;
		case GameSceneId.Clinic:
			mGameMainController.tipLabel = Localization.Get("txt_tip_goClinic");
			Dictionary <string, object> pEventDic_clinic = new Dictionary <string, object>();
			pEventDic_clinic.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_Doctor", pEventDic_clinic);
			break;
		case GameSceneId.Race:
			mGameMainController.tipLabel = Localization.Get ("txt_tip_goRace");
			Dictionary <string, object> pEventDic_race = new Dictionary <string, object>();
			pEventDic_race.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_FeedingEnd_to_Race", pEventDic_race);
			break;
		}
		
		mGameMainController.TipTargetId = pTargetSceneId;
		// Waits for the show coroutine, then polls IsTipShow because the tip stays open until the
		// player answers.
		yield return StartCoroutine(mGameMainController.ShowOrHideTip(true, true, null));
		while (mGameMainController.IsTipShow) {
			yield return new WaitForEndOfFrame();
		}
		
		string mButtonName = "Close";
		// ShouldGoNewScene, read after the tip closes, decides both the scene switch and whether
		// Go or Close is logged.
		if (mGameMainController.ShouldGoNewScene) {
			mButtonName = "Go";
			mGameMainController.ShowOrHideAppShelf (false);
			EnterGameSceneWithAnimation (pTargetSceneId);
		}
		
		// record
		switch(pTargetSceneId){
		case GameSceneId.Feed:
			Dictionary <string, object> pEventDic_feed = new Dictionary <string, object>();
			pEventDic_feed.Add("Clicks", mButtonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Popup_RaceClick_to_Feeding", pEventDic_feed);
			break;
		case GameSceneId.Bedroom:
			Dictionary <string, object> pEventDic_bedroom = new Dictionary <string, object>();
			pEventDic_bedroom.Add("Clicks", mButtonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_BedRoom", pEventDic_bedroom);
			break;
		case GameSceneId.Bathroom:
			Dictionary <string, object> pEventDic_bathroom = new Dictionary <string, object>();
			pEventDic_bathroom.Add("Clicks", mButtonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_Shower", pEventDic_bathroom);
			break;
		case GameSceneId.Clinic:
			Dictionary <string, object> pEventDic_clinic = new Dictionary <string, object>();
			pEventDic_clinic.Add("Clicks", mButtonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_Doctor", pEventDic_clinic);
			break;
		case GameSceneId.Race:
			Dictionary <string, object> pEventDic_race = new Dictionary <string, object>();
			pEventDic_race.Add("Clicks", mButtonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_FeedingEnd_to_Race", pEventDic_race);
			break;
		}
		
		
	}
	/// <summary>
	/// Enables the main mask collider to block input and fades to half-transparent black over 0.3;
	/// HideDarkMask reverses both.
	/// </summary>
	public void ShowDarkMask(){
		mGameMainController.MainScreenMask.ColliderEnabled = true;
		mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);
		
	}
	public void HideDarkMask(){
		mGameMainController.MainScreenMask.ColliderEnabled = false;
		mGameMainController.ScreenFadeMask(Color.clear, 0.3f);
	}
}
