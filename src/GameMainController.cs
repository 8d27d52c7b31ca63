/*
 * Runs the game's lifecycle from one persistent MonoBehaviour: Awake keeps a single shared
 * instance, Start collects scene-graph references, and the first Update in the Init state builds
 * the scene table, gesture recognizers and data services, then activates the Main scene directly.
 * Later scene changes are requested with WillSwitchNextScene and begin when the current scene
 * manager reports its exit. That report starts the SceneSwitchTransition coroutine, which shows a
 * loading overlay and waits on flags set by the scene-manager callbacks. It then keeps or destroys
 * the old manager and activates the next one through ActivateWillEnteredScene. The same shared
 * fields also serve background music, screen masking, tutorial tips, store entry and the rebinding
 * of skinned models onto a character skeleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;
using RenreRia.SceneManagement;
using System;
using System.Linq;

[AddComponentMenu("Game/Main Controller")]
public class GameMainController : MonoBehaviour, ITallenorSceneManagerController
{
    /// <summary>
    /// Update only acts on Init; on the first frame the state moves from Init to Prepare and then,
    /// in the same frame, to Play through PrepareGamePlay. Non is the default value before Start
    /// runs.
    /// </summary>
    private enum GameStatus
    {
        Non,
        Init,
        Prepare,
        SwitchScene,
        Play
    }

    // static refrence of this class
    private static GameMainController mSharedController;

    // game status
    private GameStatus mGameStatus;
    /// <summary>
    /// Assigned in InitDataConfigurations on the first Update, so it is still null if the app is
    /// paused before then, which OnApplicationPause checks for.
    /// </summary>
    private GameData mData;
    private GamePluginManager mPluginManager;
    private TallenorDressController mDressController;
    /// <summary>
    /// Stays false until the first scene transition prepares the dress data and basic dress, then
    /// stays true so that work runs only once per run.
    /// </summary>
    private bool mBasicDressStartPrepared = false;
    // game music control variables
    private string mCurrBgMusicName;
    /// <summary>
    /// Holds the last music info that started a new clip; ResumeBgMusic replays it.
    /// </summary>
    private GameBgMusicContentInfo mGameBgMusinContentInfo;

    // game quit process indicator
    private bool mGameQuitIsProcessing = false;

    // brefs to layers
    private Transform mScreenRootTrans;
    private Transform mUIRootTrans;
    private Transform mSceneRootTrans;

    /// <summary>
    /// Public, but InitGlobalRefences overwrites it at start with the "SceneContentRoot" child of
    /// the scene root, so any value set in the inspector is replaced.
    /// </summary>
    public Transform mSceneContentRootTrans;
    private Transform mSceneCharacterMainBoneTrans;
    private Transform mSceneBackgroundRootTrans;
    private Transform mSceneCharacterRootTrans;
    private Transform mSceneMainCharacterTrans;
    private Camera mSceneMainCamera;
    private ParticleSystem mSceneMainCharacterSuitEffect;
    
    private GameGesturePanel mGesturePanel;
    // trasition mask
    private TallenorUIScreenMask mScreenMask;

    private TapRecognizer mTapRecognizer;
    private DragRecognizer mDragRecognizer;
    private DragRecognizer mTwoFingerDragRecognizer;
    private PinchRecognizer mPinchRecognizer;
    private SwipeRecognizer mSwipeRecognizer;
    private LongPressRecognizer mPressRecognizer;
    private FingerDownDetector mFingeDown;
    private FingerUpDetector mFingeUp;
	// scene mManager datas in-game
	private Dictionary<GameSceneId, GameSceneData> mSceneManagerDatas;
	/// <summary>
	/// Managers of scenes kept inactive after exit, keyed by id; ActivateWillEnteredScene
	/// reactivates and removes them, and truncating the visit path destroys them.
	/// </summary>
	private Dictionary<GameSceneId, GameSceneManagerBase> mRetainedSceneManagers;
	/// <summary>
	/// Ordered path of visited scene ids: new scenes are appended, WillReturnPrevScene pops the
	/// last one, and revisiting an earlier id cuts off everything after it.
	/// </summary>
	private List<GameSceneId> mPassedSceneIds;
	/// <summary>
	/// Target of the next switch; OnSceneWillExit reads it to pick the retain flag, and
	/// ActivateWillEnteredScene loads the scene it names.
	/// </summary>
	private GameSceneId mWillEnteredSceneId;
	public GameSceneManagerBase mCurrSceneManager;
    /// <summary>
    /// These track requested ids as WillSwitchNextScene records them, separately from the SceneId
    /// of the live manager.
    /// </summary>
    private GameSceneId mCurSceneID = GameSceneId.Non,mPreSceneID;
	/// <summary>
	/// While false, WillSwitchNextScene may allow the rate popup once mEnterSceneCount reaches 2.
	/// </summary>
	public bool mHaveShowedRateUs = false;


	/// <summary>
	/// Counts switches made away from any scene other than Main, Map and Store, capped at 3.
	/// </summary>
	private int mEnterSceneCount = 0;

    // scene transition
    private bool mSceneTransitionIsPlaying = false;
    /// <summary>
    /// The five flags below are raised by the scene-manager callbacks and polled, then cleared, by
    /// SceneSwitchTransition, so a stale true value would let the coroutine skip a wait.
    /// </summary>
    private bool mOldSceneDidExit = false;
    private bool mOldSceneCleanEnd = false;
    private bool mNewSceneWillEnter = false;
    private bool mNewSceneDidEnter = false;
    /// <summary>
    /// Starts true, so the transition only blocks on it after CopyDressStartPrepared has been set
    /// to false.
    /// </summary>
    private bool mCopyDressStartPrepared = true;
    private bool mTransitionIsRunning = false;

    //更多应用位置
    private GameObject mNewMoreAppObj;

    //每60秒进行一次记录游戏时长过度
    private float mGameTime;


    /// <summary>
    /// Reset to 0 at the start of each transition; the loading bar itself is driven by
    /// transitionNum.
    /// </summary>
    private int mCurTransitionNum;  //设置加载场景进度条参数
	/// <summary>
	/// Both are looked up again in each transition's overlay and written by transitionNum; they are
	/// unset before the first transition.
	/// </summary>
	private UISlider slider;
	private UILabel mLabel;


    public Transform model;

    /// <summary>
    /// Holds the scene that was current before the last WillSwitchNextScene call.
    /// </summary>
    public GameSceneId PreSceneID
    {
        get { return mPreSceneID; }
    }
    #region Unity Methods
    /// <summary>
    /// Keeps one shared instance: a later copy destroys only this component and leaves its
    /// GameObject alive.
    /// </summary>
    void Awake()
    {
        if (mSharedController)
        {
            Destroy(this);
            return;
        }

        // Keeps the controller across scene loads, so the scene managers created as its children
        // persist with it.
        DontDestroyOnLoad(this);
        mSharedController = this;
		// Assumes an AudioSource on the same GameObject; the background music methods all use this
		// source.
		this.GetComponent<AudioSource>().volume = 0.7f;
    }


    // Use this for initialization
    void Start()
    {
        // Must run before the mask lines below because it assigns mScreenMask; the opaque white
        // mask with its collider on covers the screen and blocks input until PrepareGamePlay fades
        // it.
        InitGlobalRefences();
        mScreenMask.MaskColor = Color.white;
        mScreenMask.ColliderEnabled = true;

        mGameStatus = GameStatus.Init;

        // Baseline for the once-a-minute play-time counter in Update.
        mGameTime = Time.time;
    }


    /// <summary>
    /// Saves the record when the app goes to the background and clears local notifications when it
    /// returns; both guard against services that do not exist before the first Update.
    /// </summary>
    void OnApplicationPause(bool pPause)
    {
        if (pPause)
        {
            if (mData != null)
            {
                mData.SaveRecord();
            }
        }
        else
        {
            if (mPluginManager != null)
            {
                mPluginManager.CleanLocalNotifications();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only Init does work here. The order matters: InitSceneDatas creates the dictionaries
        // ActivateWillEnteredScene uses, InitGestureRecognizers needs the gesture panel found in
        // Start, and InitDataConfigurations sets mData.
        switch (mGameStatus)
        {
            case GameStatus.Init:
                InitSceneDatas();	//初始化每个场景管理类
                InitGestureRecognizers();  // 初始化手势
                InitDataConfigurations(); //初始化游戏设置状态数据


                // The first scene is activated directly, without SceneSwitchTransition, so no
                // loading overlay or ad is shown for Main.
                mWillEnteredSceneId = GameSceneId.Main;
				mCurSceneID = GameSceneId.Main;

                ActivateWillEnteredScene(); //开启第一个场景
                mGameStatus = GameStatus.Prepare;

                // Moves the state on to Play in this same frame, so the Prepare state lasts only
                // between these two lines.
                PrepareGamePlay("Main");  //准备进行游戏

                break;

        }

        //如果触摸到了返回键
        if (mPluginManager != null && mPluginManager.BackKeyIsTouched)
        {
            // Handed to the current scene only while the game is in Play; see ProcessBackKeyEvent.
            ProcessBackKeyEvent();
        }

        //游戏运行的总时间，每60秒记录一次
        if (Time.time - mGameTime > 60)
        {
            mGameTime = Time.time;
            mData.GameDuration++;
        }
    }
    #endregion


    #region Getters
    /// <summary>
    /// Shareds the controller.
    /// </summary>
    /// <value>The shared controller.</value>
    static public GameMainController SharedController
    {
        get { return mSharedController; }
    }

	/// <summary>
	/// Gets the scene identifier.
	/// </summary>
	/// <value>The scene identifier.</value>
	public GameSceneId CurSceneId
	{
		// Reads the live manager, which SceneSwitchTransition sets to null between retiring the
		// old scene and activating the new one, so a call in that window throws.
		get
		{
			return mCurrSceneManager.SceneId;
		}
	}

    #region Childrend Controller
	/// <summary>
	/// Gets the screen root trans.
	/// </summary>
	/// <value>The screen root trans.</value>
	public Transform ScreenRootTrans
	{
		get { return mScreenRootTrans; }
	}

	/// <summary>
	/// Gets the scene root trans.
	/// </summary>
	/// <value>The scene root trans.</value>
	public Transform SceneRootTrans
	{
		get { return mSceneRootTrans; }
	}

	/// <summary>
	/// Gets the scene character root trans.
	/// </summary>
	/// <value>The scene character root trans.</value>
	public Transform SceneCharacterRootTrans
	{
		get { return mSceneCharacterRootTrans; }
	}

	/// <summary>
	/// Gets the scene character main bone trans.
	/// </summary>
	/// <value>The scene character main bone trans.</value>
	public Transform SceneCharacterMainBoneTrans
	{
		get { return mSceneCharacterMainBoneTrans; }
	}

	/// <summary>
	/// Gets the scene character trans.
	/// </summary>
	/// <value>The scene character trans.</value>
	public Transform SceneCharacterTrans
	{
		get { return mSceneMainCharacterTrans; }
	}

	/// <summary>
	/// Gets the main mScreen mask.
	/// </summary>
	/// <value>The main mScreen mask.</value>
	public TallenorUIScreenMask MainScreenMask
	{
		get { return mScreenMask; }
	}

    /// <summary>
    /// Gets the size of the ui.
    /// </summary>
    /// <value>The size of the ui.</value>
    public Vector2 UISize
    {
        // The scale maps screen pixels to the UI root's virtual height: x is taken from
        // Screen.height and y from Screen.width. For example, an activeHeight of 640 on a
        // 1080x1920 screen gives a scale of 1/3, so x is 640 and y is 360.
        get
        {

            Vector2 size = new Vector2();
            UIRoot root = mUIRootTrans.GetComponentInParent<UIRoot>();
            float scale = (float)root.activeHeight / Screen.height;
            size.x = Mathf.CeilToInt(Screen.height * scale);
            size.y = Mathf.CeilToInt(Screen.width * scale);
            return size;
        }
    }
    #endregion

	/// <summary>
	/// Gets the scene content scale max ratio.
	/// </summary>
	/// <value>The scene content scale max ratio.</value>
	public float SceneContentScaleMaxRatio
	{
        // Fixed value of 2.
        get { return 2.0f; }
	}

    /// <summary>
    /// Gets the path of the screenshot.
    /// </summary>
    /// <value>The path of the screenshot.</value>
    public string ScreenshotPath
    {
        get
        {
            // Builds a file in the platform's temporary cache folder, using the platform's default
            // image format as the extension.
            return Application.temporaryCachePath + "/Zenmenia." + TallenorPlatformSpecialSettings.DefaultImageFormat;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="GameMainController"/> screen popup is showing.
    /// </summary>
    /// <value><c>true</c> if screen popup is showing; otherwise, <c>false</c>.</value>
    public bool ScreenPopupIsShowing
    {
        // Set by ShowScreenMask(bool) to match whether the popup mask is up.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="GameMainController"/> scene switch transition finished.
    /// </summary>
    /// <value><c>true</c> if scene switch transition finished; otherwise, <c>false</c>.</value>
    public bool SceneSwitchTransitionFinished
    {
        // Starts true in InitGlobalRefences; SceneSwitchTransition sets it false on entry and true
        // only after its final cleanup.
        get;
        set;
    }
    /// <summary>
    /// Gets the scene main camera.
    /// </summary>
    /// <value>The scene main camera.</value>
    public Camera SceneMainCamera
    {
        get { return mSceneMainCamera; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is low end device.
    /// </summary>
    /// <value><c>true</c> if this instance is low end device; otherwise, <c>false</c>.</value>
    public bool IsLowEndDevice
    {
        get;
        set;
    }

    /// <summary>
    /// Copied from the platform settings in InitGlobalRefences, as is IsLowEndDevice.
    /// </summary>
    public bool IsHeighEndDevice
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is enter race.
    /// </summary>
    /// <value><c>true</c> if this instance is enter race; otherwise, <c>false</c>.</value>
    public bool IsEnterRace
    {
        get;
        set;
    }
    /// <summary>
    /// 在mini游戏里新手引导的标识
    /// </summary>
    public bool HaveUsedMiniGameTip
    {
        get
        {
            // True as soon as the key exists in PlayerPrefs, whatever value it holds.
            return PlayerPrefs.HasKey("haveUsedTip");
        }
    }

    /// <summary>
    /// 人物头发全局颜色配置
    /// </summary>
    public float RoleHairColorValue
    {
        get;
        set;
    }
    #endregion

    /// <summary>
    /// Prepares the game play.
    /// </summary>
    /// <param name="pLocation">P location.</param>
    private void PrepareGamePlay(string pLocation)
    {
        // fade out mMask
        mScreenMask.StartFadeMask(new Color(1, 1, 1, 0), 1);
        // The collider goes off at once, so input works during the one-second fade to transparent.
        mScreenMask.ColliderEnabled = false;

        // Play lets scene managers start playing and exiting; see the IsReadyFor properties.
        mGameStatus = GameStatus.Play;
    }

    #region Initializations
    /// <summary>
    /// Inits the global refences.
    /// </summary>
    void InitGlobalRefences()
    {
        // The tagged objects must exist in the loaded scene; if one is missing, reading .transform
        // throws.
        mScreenRootTrans = GameObject.FindWithTag("Screen_Root").transform;
        mUIRootTrans = GameObject.FindWithTag("UI_Root").transform;
        mSceneRootTrans = GameObject.FindWithTag("Scene_Root").transform;

        // Find takes paths relative to the parent, so these names must match the hierarchy
        // exactly.
        mSceneContentRootTrans = mSceneRootTrans.Find("SceneContentRoot");
        mSceneBackgroundRootTrans = mSceneContentRootTrans.Find("Background Root");
        mSceneCharacterRootTrans = mSceneContentRootTrans.Find("Character Root");


        // The character must carry an Animation component; the pelvis bone sits at "puppy/puppy
        // Pelvis" below the character itself.
        mSceneMainCharacterTrans = mSceneCharacterRootTrans.Find("puppy");
        mSceneMainCharacterTrans.GetComponent<Animation>().playAutomatically = true;
        mSceneCharacterMainBoneTrans = mSceneMainCharacterTrans.Find("puppy/puppy Pelvis");
        mSceneMainCamera = Camera.main;
        // The suit particle system is handed to the dress controller later, in
        // InitDataConfigurations.
        mSceneMainCharacterSuitEffect = mSceneCharacterRootTrans.Find("Particle System - Suit Effect").GetComponent<ParticleSystem>();
        mGesturePanel = GameObject.FindWithTag("UIPanel_GestureIcon").GetComponent<GameGesturePanel>();
        IsLowEndDevice = TallenorPlatformSpecialSettings.IsLowEndDevice;
        IsHeighEndDevice = TallenorPlatformSpecialSettings.IsHighEndDevice;

        // No transition has run yet, so the flag starts out finished.
        SceneSwitchTransitionFinished = true;


        // The more-apps shelf and its button are optional; the click handler is attached only when
        // the button exists, and ShowOrHideAppShelf does nothing without the shelf.
        mNewMoreAppObj = GameObject.FindWithTag("MoreApps_AppShelf");
        GameObject tempTexture_MoreApp = GameObject.Find("Texture_MoreApp");
        if (tempTexture_MoreApp != null)
        {
            UIEventListener.Get(tempTexture_MoreApp).onClick = OnAppShelfButtonClicked;
        }


        // get global refence of masks and panels
        mScreenMask = mScreenRootTrans.GetComponentInChildren<TallenorUIScreenMask>();


		// The three UI and scene roots outlive scene loads, just as this controller does.
		DontDestroyOnLoad(mScreenRootTrans.root);
        DontDestroyOnLoad(mUIRootTrans.root);
        DontDestroyOnLoad(mSceneRootTrans.root);
	}

	/// <summary>
	/// Inits the gesture recognizers.
	/// </summary>
	void InitGestureRecognizers()
	{
        // Clears the gesture prompt icons by passing no gesture types.
        mGesturePanel.ResetShowedGestureTypes(null);

		// A FingerGestures component must exist under this object; every recognizer is added to
		// its GameObject and reaches scene managers through the interface properties below.
		FingerGestures tFingerGestures = GetComponentInChildren<FingerGestures>();
		GameObject tGestureObj = tFingerGestures.gameObject;

		// Each recognizer turns off SendMessage and is marked exclusive; the second DragRecognizer
		// differs only in requiring two fingers.
		mTapRecognizer = tGestureObj.AddComponent<TapRecognizer>();
        mTapRecognizer.UseSendMessage = false;
        mTapRecognizer.IsExclusive = true;

		mDragRecognizer = tGestureObj.AddComponent<DragRecognizer>();
        mDragRecognizer.UseSendMessage = false;
        mDragRecognizer.IsExclusive = true;

		mTwoFingerDragRecognizer = tGestureObj.AddComponent<DragRecognizer>();
		mTwoFingerDragRecognizer.RequiredFingerCount = 2;
        mTwoFingerDragRecognizer.UseSendMessage = false;
        mTwoFingerDragRecognizer.IsExclusive = true;

		mPinchRecognizer = tGestureObj.AddComponent<PinchRecognizer>();
        mPinchRecognizer.UseSendMessage = false;
        mPinchRecognizer.IsExclusive = true;

		mSwipeRecognizer = tGestureObj.AddComponent<SwipeRecognizer>();
        mSwipeRecognizer.UseSendMessage = false;
        mSwipeRecognizer.IsExclusive = true;

		mPressRecognizer = tGestureObj.AddComponent<LongPressRecognizer>();
        mPressRecognizer.UseSendMessage = false;
        mPressRecognizer.IsExclusive = true;

        mFingeDown = tGestureObj.AddComponent<FingerDownDetector>();
		// -- the use of FingerUpDetector and FingerDownDetector is forbidden, because they will overwrite the SendMessage function of FingerGestures and break-down it's execute flow

		mFingeUp = tGestureObj.AddComponent<FingerUpDetector>();

	}

	/// <summary>
	/// Inits the data configurations.
	/// </summary>
	void InitDataConfigurations()
	{
        // init musci control variables
        TallenorGlobalDefs.Settings_MusicIsOn = true;
        // Clears the popup and quit flags, so a fresh init never starts in a popup or quit state.
        ScreenPopupIsShowing = false;
        mGameQuitIsProcessing = false;

        // get datas center
        mData = GameData.SharedData;	// 数据存储
        // Init must run before the next lines read RecordVersionIsChanged and set up
        // notifications.
        mData.Init();

        mPluginManager = GamePluginManager.ShareManager;
        mPluginManager.Init();


        mPluginManager.InitLocalNotifications(mData.RecordVersionIsChanged);
        TallenorAdRewardController.SharedController.InitAdReward();

        // get controllers
        mDressController = TallenorDressController.SharedController;		// 人物换装控制器
        // Gives the dress controller the suit effect found in InitGlobalRefences, so this must
        // follow Start.
        mDressController.MainCharacterSuitEffect = mSceneMainCharacterSuitEffect;
        // Makes the first scene transition load the dress data.
        mBasicDressStartPrepared = false;
	}

    // get all scenes' manager
	/// <summary>
	/// Inits the scene datas.
	/// </summary>
	void InitSceneDatas()
	{
		// Maps each scene id to the Resources name of its manager prefab. Add throws on a
		// duplicate id. Every entry passes false for the additive flag, which OnSceneWillExit
		// copies into IsSceneRetained.
		mSceneManagerDatas = new Dictionary<GameSceneId, GameSceneData>();

		GameSceneData tSceneData = new GameSceneData(GameSceneId.Main, "scene_manager_main", false);
		mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

		tSceneData = new GameSceneData(GameSceneId.Map, "scene_manager_map", false);
		mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

		tSceneData = new GameSceneData(GameSceneId.Dress, "scene_manager_dress", false);
		mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

		tSceneData = new GameSceneData(GameSceneId.Photo, "scene_manager_photo", false);
		mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

		tSceneData = new GameSceneData(GameSceneId.Feed, "scene_manager_feed", false);
		mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

		tSceneData = new GameSceneData(GameSceneId.Bedroom, "scene_manager_bedroom", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

		tSceneData = new GameSceneData(GameSceneId.Bathroom, "scene_manager_bathroom", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

		tSceneData = new GameSceneData(GameSceneId.Clinic, "scene_manager_clinic", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

		tSceneData = new GameSceneData(GameSceneId.Park, "scene_manager_park", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

        tSceneData = new GameSceneData(GameSceneId.Race, "scene_manager_race", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

        tSceneData = new GameSceneData(GameSceneId.Store, "scene_manager_store", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

        tSceneData = new GameSceneData(GameSceneId.PaintGame, "scene_manager_paintgame", false);
        mSceneManagerDatas.Add(tSceneData.sceneId, tSceneData);

        // The retained managers and the visit path start empty, so Update's first activation
        // appends Main and loads it from Resources.
        mRetainedSceneManagers = new Dictionary<GameSceneId, GameSceneManagerBase>();
        mPassedSceneIds = new List<GameSceneId>();

        mWillEnteredSceneId = GameSceneId.Non;
		mCurrSceneManager = null;

	}

    /// <summary>
    /// 开启下一个场景 
    /// </summary>
    /// <param name="pSceneId">P scene identifier.</param>
    public void WillSwitchNextScene(GameSceneId pSceneId)
	{
		// Only records ids here; the switch itself starts when the current manager reports
		// OnSceneWillExit, which reads mWillEnteredSceneId.
		mWillEnteredSceneId =  pSceneId;
        // The previous id is kept while the current id is still Non, so it is only replaced once a
        // real scene has been recorded.
        if (mCurSceneID != GameSceneId.Non)
        {
            mPreSceneID = mCurSceneID;
        }
        mCurSceneID = pSceneId;

        // Counts switches made from activity scenes, up to 3. For example, going from Dress to Map
        // raises the count from 0 to 1.
        if (mPreSceneID != GameSceneId.Main && mPreSceneID != GameSceneId.Map && mPreSceneID != GameSceneId.Store && mPreSceneID != GameSceneId.Non
            && mEnterSceneCount < 3)
        {
            mEnterSceneCount++;
        }
        // Decides on the rate popup when Map is entered: coming back from Race allows it unless
        // this is the first game launch; otherwise it needs at least two counted switches and
        // mHaveShowedRateUs false. Any other case turns it off.
        if (mCurSceneID == GameSceneId.Map)
        {
            if (!mData.IsFirstOpenGame && mPreSceneID == GameSceneId.Race)
            {
                GameData.SharedData.CanShowRetausPopup = true;
            }
            else if (mEnterSceneCount >= 2 && !mHaveShowedRateUs 
                )
            {
                GameData.SharedData.CanShowRetausPopup = true;
            }
            else
            {
                GameData.SharedData.CanShowRetausPopup = false;
            }
        }
	}

    /// <summary>
    /// 返回前一个场景
    /// </summary>
    public void WillReturnPrevScene()
	{
		// Pops the current scene and targets the new last entry. For example, [Main, Map, Dress]
		// becomes [Main, Map] and targets Map, which ActivateWillEnteredScene then finds as the
		// last entry and leaves in place.
		if( mPassedSceneIds.Count > 1)
		{
			mPassedSceneIds.RemoveAt(mPassedSceneIds.Count - 1);
			WillSwitchNextScene(mPassedSceneIds[mPassedSceneIds.Count - 1]);
		}
		else
		{
			// With one entry or none, the path is cleared and Map is targeted, so the activation
			// appends Map as the only entry.
			mPassedSceneIds.Clear();
			WillSwitchNextScene(GameSceneId.Map);
		}
	}

	/// <summary>
	/// Activates the will entered scene.
	/// </summary>
	private void ActivateWillEnteredScene()
	{
		// Keeps mPassedSceneIds as the path from the root scene to the one being entered: a new id
		// is appended, and an id already on the path cuts off everything after it.
		int tReEnteredSceneIndex = mPassedSceneIds.IndexOf(mWillEnteredSceneId);
		if( tReEnteredSceneIndex < 0)	//构建树形结构
		{
			mPassedSceneIds.Add(mWillEnteredSceneId);
		}
		else if ( tReEnteredSceneIndex < ( mPassedSceneIds.Count - 1) )
		{
			// Walks back from the end and destroys the retained managers of the scenes being cut
			// off. For example, re-entering Map in [Main, Map, Dress, Photo] handles Photo and
			// Dress, and RemoveRange(2, 2) leaves [Main, Map].
			for(int tIndex = mPassedSceneIds.Count - 1; tIndex > tReEnteredSceneIndex; tIndex--)
			{
			    GameSceneId tRemovedSceneId = mPassedSceneIds[tIndex];
				if(mRetainedSceneManagers.ContainsKey(tRemovedSceneId))
				{
					GameSceneManagerBase tSceneManagerInRetainedList = mRetainedSceneManagers[tRemovedSceneId];
					mRetainedSceneManagers.Remove(tRemovedSceneId);
					Destroy(tSceneManagerInRetainedList.gameObject);
				}
			}
			mPassedSceneIds.RemoveRange(tReEnteredSceneIndex + 1, mPassedSceneIds.Count - tReEnteredSceneIndex - 1);
		}

        // Cleared before the new manager can report, so the coroutine waits for this scene's
        // callbacks and not an earlier scene's.
        mNewSceneWillEnter = false;
        mNewSceneDidEnter = false;
		// A retained manager is reused in place and leaves the retained dictionary while it is
		// live; the coroutine adds it back only if it is retained again on exit. This branch
		// leaves mWillEnteredSceneId set, whereas the creation branch resets it to Non.
		if(mRetainedSceneManagers.ContainsKey(mWillEnteredSceneId))	//已经存在,原地复用
		{
            mCurrSceneManager = mRetainedSceneManagers[mWillEnteredSceneId];
            mRetainedSceneManagers.Remove(mWillEnteredSceneId);
			mCurrSceneManager.gameObject.SetActive(true);
            Debug.Log(Time.frameCount + " activate existed scene :" + mCurrSceneManager.SceneId);
		}
		else	//第一进入，加载Prefab,去掉依附，然后创建
		{
			// The indexer throws if the id has no entry, Non included.
			string tSceneMangerAssetName = mSceneManagerDatas[mWillEnteredSceneId].managerNameInResources;
			GameObject tSceneMangerPrefeb = Resources.Load<GameObject>(tSceneMangerAssetName);

            // The manager is created as a child of this persistent GameObject; if the prefab does
            // not load, nothing is created.
            GameObject tSceneManagerObj = tSceneMangerPrefeb == null ? null : TallenorGlobalDefs.AddChild(this.gameObject, tSceneMangerAssetName, tSceneMangerPrefeb);
			
			// With no object, mCurrSceneManager keeps whatever value it had and no new scene
			// starts.
			if(tSceneManagerObj == null)
			{
				return;
			}

			mCurrSceneManager = tSceneManagerObj.GetComponent<GameSceneManagerBase>();
			// Links the manager back to this controller so it can report through the interface
			// callbacks.
			mCurrSceneManager.MainController = this;
			mCurrSceneManager.SceneId = mWillEnteredSceneId;
		    mWillEnteredSceneId = GameSceneId.Non;
            Debug.Log(Time.frameCount + " create new scene :" + mCurrSceneManager.SceneId); 
        }
	}

    #endregion

    #region Implemetation of delegated ITallenorSceneManagerController
    void ITallenorSceneManagerController.OnSceneWillEnter(TallenorSceneManagerBase pSceneManager)
    {
        // Set for any reporting manager; SceneSwitchTransition waits on it after activating the
        // new scene.
        mNewSceneWillEnter = true;
    }

    void ITallenorSceneManagerController.OnSceneDidEnter(TallenorSceneManagerBase pSceneManager)
    {
        mNewSceneDidEnter = true;
    }

    void ITallenorSceneManagerController.OnSceneWillExit(TallenorSceneManagerBase pSceneManager)
    {
        // Only the live manager's exit starts a transition; reports from other managers are
        // ignored here.
        if (pSceneManager != mCurrSceneManager)
        {
            return;
        }

       // A Non target has no entry, so the manager's retain flag is left as it was.
       if(mSceneManagerDatas.ContainsKey(mWillEnteredSceneId))
        {
            mCurrSceneManager.IsSceneRetained = mSceneManagerDatas[mWillEnteredSceneId].isAdditive;
        }

       // Clears leftover exit flags before the coroutine starts waiting on them.
       mOldSceneDidExit = false;
       mOldSceneCleanEnd = false;
	   StartCoroutine(SceneSwitchTransition());
   }

    void ITallenorSceneManagerController.OnSceneDidExit(TallenorSceneManagerBase pSceneManager)
    {
        // Every exiting manager is deactivated. One that is no longer current is destroyed right
        // away, while the current one is left for SceneSwitchTransition to keep or destroy.
        pSceneManager.gameObject.SetActive(false);
        if (pSceneManager != mCurrSceneManager)
        {
			Destroy(pSceneManager.gameObject);
        }
        else
        {
            mOldSceneDidExit = true;
        }
    }

    void ITallenorSceneManagerController.OnSceneCleanEnd(TallenorSceneManagerBase pSceneManager)
    {
        // Read once by SceneSwitchTransition before it activates the next scene.
        mOldSceneCleanEnd = true;
    }

    /// <summary>
    /// Gets the scene gesture tap recognizer.
    /// </summary>
    /// <value>The scene gesture recognizer.</value>
    TapRecognizer ITallenorSceneManagerController.GestureTapRecognizer
    {
        get { return mTapRecognizer; }
    }
	/// <summary>
	/// Gets the scene gesture drag recognizer.
	/// </summary>
	/// <value>The scene gesture recognizer.</value>
	DragRecognizer ITallenorSceneManagerController.GestureDragRecognizer
	{
		get { return mDragRecognizer; }
	}

	/// <summary>
	/// Gets the scene gesture pinch recognizer.
	/// </summary>
	/// <value>The scene gesture recognizer.</value>
	PinchRecognizer ITallenorSceneManagerController.GesturePinchRecognizer
	{
		get { return mPinchRecognizer; }
	}

	/// <summary>
	/// Gets the scene gesture swip recognizer.
	/// </summary>
	/// <value>The scene gesture recognizer.</value>
	SwipeRecognizer ITallenorSceneManagerController.GestureSwipeRecognizer
	{
		get { return mSwipeRecognizer; }
	}

	/// <summary>
	/// Gets the scene gesture two finger drag recognizer.
	/// </summary>
	/// <value>The scene gesture recognizer.</value>
	DragRecognizer ITallenorSceneManagerController.GestureTwoFingerDragRecognizer
	{
		get { return mTwoFingerDragRecognizer; }
	}

	/// <summary>
	/// Gets the scene gesture finger down recognizer.
	/// </summary>
	/// <value>The scene gesture recognizer.</value>
	FingerDownDetector ITallenorSceneManagerController.GestureFingerDownRecognizer
	{
		get { return mFingeDown; }
	}
	/// <summary>
	/// Gets the scene gesture finger up recognizer.
	/// </summary>
	/// <value>The scene gesture recognizer.</value>
	FingerUpDetector ITallenorSceneManagerController.GestureFingerUpRecognizer
	{
		get { return mFingeUp; }
	}

    /// <summary>
    /// Gets the scene content root.
    /// </summary>
    /// <value>The scene content root.</value>
    Transform ITallenorSceneManagerController.SceneContentRootTrans
    {
        get { return mSceneContentRootTrans; }
    }

    /// <summary>
    /// Gets the background root trans.
    /// </summary>
    /// <value>The background root trans.</value>
    Transform ITallenorSceneManagerController.SceneBackgroundRootTrans
    {
        get { return mSceneBackgroundRootTrans; }
    }

    /// <summary>
    /// Gets the scene screen root trans.
    /// </summary>
    /// <value>The scene screen root trans.</value>
    Transform ITallenorSceneManagerController.SceneUIRootTrans
    {
        get { return mUIRootTrans; }
    }

    bool ITallenorSceneManagerController.IsReadyForSceneInit
    {
        // Scene init is allowed as soon as the game reaches Prepare, which happens on the first
        // Update.
        get { return mGameStatus == GameStatus.Play || mGameStatus == GameStatus.Prepare; }
    }

    bool ITallenorSceneManagerController.IsReadyForScenePlay
    {
        // Play and exit are held back while a transition's timed loading-bar segments run, since
        // mSceneTransitionIsPlaying is true only during those two 1.1-second waits.
        get { return mGameStatus == GameStatus.Play && !mSceneTransitionIsPlaying; }
    }

    bool ITallenorSceneManagerController.IsReadyForSceneExit
    {
        get { return mGameStatus == GameStatus.Play && !mSceneTransitionIsPlaying; }
    }
    #endregion

    #region Game music control
    /// <summary>
    /// 背景是否播放音乐
    /// </summary>
    /// <value><c>true</c> if music is on; otherwise, <c>false</c>.</value>
    public bool MusicIsOn
    {
        set
        {
            // Does nothing if the value is unchanged, so the side effects below run only on a real
            // change.
            if (TallenorGlobalDefs.Settings_MusicIsOn == value)
            {
                return;
            }
            TallenorGlobalDefs.Settings_MusicIsOn = value;

            if (mDressController != null)
            {
                mDressController.DressSoundEffectDisabled = !TallenorGlobalDefs.Settings_MusicIsOn;
            }


            if (GetComponent<AudioSource>() != null)
            {
                if (TallenorGlobalDefs.Settings_MusicIsOn)
                {
                    GetComponent<AudioSource>().Play();
                }
                else
                {
                    GetComponent<AudioSource>().Stop();
                }
            }

            if (mCurrSceneManager != null)
            {
                mCurrSceneManager.SwitchSceneSound(TallenorGlobalDefs.Settings_MusicIsOn);
            }

            if (mScreenRootTrans != null)
            {
                // The true argument includes inactive UI objects, so click sounds on hidden panels
                // follow the setting as well.
                UIPlaySound[] tClickSoundDatas = mScreenRootTrans.GetComponentsInChildren<UIPlaySound>(true);
                if (tClickSoundDatas != null)
                {
                    foreach (UIPlaySound tClickSoundData in tClickSoundDatas)
                    {
                        tClickSoundData.enabled = TallenorGlobalDefs.Settings_MusicIsOn;
                    }
                }
            }
        }

        get
        {
            return TallenorGlobalDefs.Settings_MusicIsOn;
        }
    }
    #endregion

    //改变场景进度条百分比
    private void transitionNum(int pCurNum)
    {
		// Called by name from iTween's onupdate with the tweened value. For example, 73 sets the
		// slider to 0.73 and the label to "73%". It relies on slider and mLabel from the current
		// overlay.
		slider.value = pCurNum/100f;
		mLabel.text = pCurNum + "%";
    }

	#region Loading Coroutines

    /// <summary>
    /// Scenes the switch transition.
    /// </summary>
    /// <returns>The switch transition.</returns>
    IEnumerator SceneSwitchTransition()
    {
        // Runs in fixed order: show the loading overlay and tween the bar partway; wait for the
        // old scene to exit, then keep or destroy it; prepare the dress data once; activate the
        // new scene and wait for its will-enter; maybe show an ad; finish the bar, remove the
        // overlay, and wait for did-enter.
        SceneSwitchTransitionFinished = false;

        GameObject transitionObj = null;
        mSceneTransitionIsPlaying = true;
		
		//加载场景loading界面
        transitionObj = Instantiate(Resources.Load("UI Root (2D) - Transition")) as GameObject;
        DontDestroyOnLoad(transitionObj);

		//找到slider 和 label
		slider = transitionObj.GetComponentInChildren<UISlider>(); 
		mLabel = transitionObj.GetComponentInChildren<UILabel>();

		//loading的参数变化，用随机即真实。
		mCurTransitionNum = 0;
		// Integer Random.Range excludes the upper bound, so the first bar stop is between 50 and
		// 89. The 1.1-second wait lets the one-second tween finish.
		int mRanTransitionNum = UnityEngine.Random.Range(50,90);

		iTween.ValueTo(this.gameObject,iTween.Hash("from", 0, "to", mRanTransitionNum, "time", 1f, "onupdate", "transitionNum"));

		yield return new WaitForSeconds(1.1f);

        // From here IsReadyForSceneExit becomes true, which lets the old manager finish exiting.
        mSceneTransitionIsPlaying = false;

        // wait for scene exit
        while (!mOldSceneDidExit)
        {
            yield return new WaitForEndOfFrame();
        }
        mOldSceneDidExit = false;

        // A retained manager is stored inactive under its id, and Add throws if that id is already
        // retained; any other manager is destroyed.
        if (mCurrSceneManager.IsSceneRetained)
        {
            mRetainedSceneManagers.Add(mCurrSceneManager.SceneId, mCurrSceneManager);
        }
        else
        {
            Destroy(mCurrSceneManager.gameObject);
        }

        // From here until ActivateWillEnteredScene there is no current manager, so CurSceneId
        // would throw.
        mCurrSceneManager = null;

        if (mPluginManager.ShouldCleanAssetsAfterSceneExited)
        {
            yield return StartCoroutine(TallenorGlobalDefs.CleanUnusedAssets());
        }

        //换装控制器在第一次使用时加载
        if (!mBasicDressStartPrepared)
        {
            mBasicDressStartPrepared = true;
            mDressController.PrepareDressDatas();
            while (!mDressController.AllsDressDataPrepareIsReady)
            {
                yield return new WaitForEndOfFrame();
            }

            mDressController.SetDressCharacter(mSceneMainCharacterTrans,
                                                mData.CharacterRootBoneName);
            mDressController.PrepareBasicDress();

            while (!mDressController.AllBasicDressPrepareIsReady)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Clears the mask and the gesture icons before the new scene appears.
        mScreenMask.MaskColor = Color.clear;
        mGesturePanel.ResetShowedGestureTypes(null);

        // Waits a single frame at most, not until the cleanup report arrives.
        if (!mOldSceneCleanEnd)
        {
            yield return new WaitForEndOfFrame();
        }

        mOldSceneCleanEnd = false;

        // activate will entered scene and  wait for new scene will-enter
        ActivateWillEnteredScene();

        while (!mNewSceneWillEnter)
        {
            yield return new WaitForEndOfFrame();
        }

        mNewSceneWillEnter = false;
        // Blocks here only if something has set CopyDressStartPrepared to false.
        while (!mCopyDressStartPrepared)
        {
            yield return new WaitForEndOfFrame();
        }

		// A transition ad may show only when entering one of these scenes; Main, Map and Store
		// skip it. The wait ends when the ad controller sets isSceneTransitionLocationEnd.
		switch(mCurrSceneManager.SceneId)
		{
			case GameSceneId.Dress:
				case GameSceneId.Photo:
                case GameSceneId.Bathroom:
                case GameSceneId.Bedroom:
                case GameSceneId.Clinic:
                case GameSceneId.Feed:
                case GameSceneId.Race:
                case GameSceneId.Park:
                case GameSceneId.PaintGame:
				//在进入新场景之前，广告控制器会依据广告位的开关状态来开启广告。
				if (!mData.AdsIsRemoved && TallenorAdRewardController.SharedController.ShowSceneTransitionLocation())
				{
					//加载广告界面（场景过渡期间）
					TallenorAdRewardController.SharedController.isSceneTransitionLocationEnd = false;
					while (!TallenorAdRewardController.SharedController.isSceneTransitionLocationEnd)
					{
						yield return new WaitForEndOfFrame();
					}
				}
				break;
		}

        // Blocks scene play and exit again while the bar tweens to 100 percent.
        mSceneTransitionIsPlaying = true;

		//改变加载场景进度条
		iTween.ValueTo(this.gameObject,iTween.Hash("from", mRanTransitionNum, "to", 100, "time", 1f, "onupdate", "transitionNum"));

		yield return new WaitForSeconds(1.1f);

		Destroy (transitionObj);
		transitionObj = null;

		mSceneTransitionIsPlaying = false;

		// Waits out any level load still in progress before waiting for the new scene's did-enter.
		while (Application.isLoadingLevel)
		{
			yield return new WaitForEndOfFrame();
		}

		while (!mNewSceneDidEnter)
		{
			yield return new WaitForEndOfFrame();
		}

		mNewSceneDidEnter = false;

       	// Frees assets left over from the old scene before reporting the switch finished.
       	yield return StartCoroutine(TallenorGlobalDefs.CleanUnusedAssets());

        SceneSwitchTransitionFinished = true;

        yield break;
    }

    /// <summary>
    /// Sets a value indicating whether this <see cref="GameMainController"/> copy dress start prepared.
    /// </summary>
    /// <value><c>true</c> if copy dress start prepared; otherwise, <c>false</c>.</value>
    public bool CopyDressStartPrepared
    {
        set
        {
            // Setting it false before a transition reaches the dress wait holds the new scene
            // there until it is set true again.
            mCopyDressStartPrepared = value;
        }
    }

	#endregion

    /// <summary>
    /// Requests the clean assets.
    /// </summary>
    public void RequestCleanAssets()
    {
        // Coroutines cannot start on an inactive object, so the request is skipped while this
        // object is inactive.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(TallenorGlobalDefs.CleanUnusedAssets());
        }
    }


    /// <summary>
    /// Screens the fade mask.
    /// 颜色淡入淡出效果
    /// </summary>
    /// <param name="pToColor">P to color.</param>
    /// <param name="pDuration">P duration.</param>
    public void ScreenFadeMask(Color pToColor, float pDuration)
    {
        // Used by all the mask helpers; the fade goes from the mask's current color to pToColor
        // over pDuration seconds.
        mScreenMask.StartFadeMask(pToColor, pDuration);
    }

    /// <summary>
    /// Shows the screen mask.
    /// </summary>
    public void ShowScreenMask()
    {
        // Blocks input and fades to half-transparent black over 0.3 seconds; unlike
        // ShowScreenMask(true), it leaves the depth, position and ScreenPopupIsShowing alone.
        MainScreenMask.ColliderEnabled = true;
        ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);
    }

    /// <summary>
    /// Hides the screen mask.
    /// </summary>
    public void HideScreenMask()
    {
        MainScreenMask.ColliderEnabled = false;
        // ShowScreenMask(false) also turns the collider off, fades the mask to clear, resets its
        // depth and position, and clears ScreenPopupIsShowing.
        ShowScreenMask(false);
    }

	#region Model Operation Methods
	
	/// <summary>
	/// Loads the game object model.
	/// </summary>
	/// <param name="pGo">P go.</param>
	/// <param name="pModelResName">P model res name.</param>
	public void LoadGameObjectModel(GameObject pGo, string pModelResName)
	{
		// Attaches a model's skinned meshes to the skeleton under pGo: each renderer's bones are
		// swapped, by name, for pGo's transforms, then the renderer is moved under pGo and the
		// rest of the loaded instance is destroyed. Null or empty input, or a model with no
		// skinned meshes, leaves pGo unchanged.
		if (pGo == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(pModelResName))
		{
			return;
		}

		GameObject tModelObj = Instantiate(Resources.Load(pModelResName, typeof(GameObject))) as GameObject;
		if (tModelObj == null)
		{
			return;
		}

		SkinnedMeshRenderer[] tSmrs = tModelObj.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (tSmrs == null || tSmrs.Length <= 0)
		{
			return;
		}

		// Collected before any renderer is moved, so renderers attached in this call are never
		// matched as bones.
		Transform[] tNodes = pGo.GetComponentsInChildren<Transform>();
		List<Transform> tBonePool = new List<Transform>(tNodes.Length);
	
		for (int tIndex = 0; tIndex < tSmrs.Length; tIndex++)
		{
			SkinnedMeshRenderer tSmr = tSmrs[tIndex];
			Transform[] tResTransArray = tSmr.bones;

            for (int i = 0; i < tResTransArray.Length; i++)
            {
                Transform tResTrans = tResTransArray[i];
                for (int j = 0; j < tNodes.Length; j++)
                {
                    Transform tTargetTrans = tNodes[j];

                    // Takes the first transform with the same name that carries no
                    // SkinnedMeshRenderer, using Unity's object-to-bool test. A bone with no match
                    // adds nothing, so the new array is shorter than the original.
                    if (tTargetTrans.name == tResTrans.name &&
                        tTargetTrans.GetComponent<SkinnedMeshRenderer>() == false)
                    {
                        tBonePool.Add(tTargetTrans);
                        break;
                    }
                }
            }

			// The pool is cleared after each renderer so bones from one mesh do not leak into the
			// next.
			tSmr.bones = tBonePool.ToArray();
			tBonePool.Clear();
			
			tSmr.transform.parent = pGo.transform;
			tSmr.gameObject.layer = pGo.layer;
			// Keeps the mesh rendering even when its bounds go off screen.
			tSmr.updateWhenOffscreen = true;
		}
		
		// The renderers were moved out first, so destroying the leftover instance removes only the
		// unused part of the model.
		Destroy(tModelObj);
	}
	
	/// <summary>
	/// Unloads the game object model.
	/// </summary>
	/// <param name="pGo">P go.</param>
	public void UnloadGameObjectModel(GameObject pGo)
	{
		if (pGo == null)
		{
			return;
		}
		
		// Destroys every GameObject under pGo that has a SkinnedMeshRenderer, which includes pGo
		// itself if it has one.
		SkinnedMeshRenderer[] tSmrs = pGo.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (tSmrs == null || tSmrs.Length <= 0)
		{
			return;
		}
		
		foreach (SkinnedMeshRenderer tSmr in tSmrs)
		{
			Destroy(tSmr.gameObject);
		}
	}
    #endregion

    #region Background Musci
    /// <summary>
    /// 静音
    /// </summary>
    /// <param name="isMute"></param>
    public void MuteBgMusic(bool isMute = false)
    {
        if (GetComponent<AudioSource>() == null)
        {
            return;
        }

        // Calling with no argument unmutes.
        GetComponent<AudioSource>().mute = isMute;
    }

    /// <summary>
    /// Plays the background music.
    /// </summary>
    /// <param name="pGameBgMusicContentInfo">P background music name.</param>
    /// <param name="pIsLooped">If set to <c>true</c> p is looped.</param>
    public void PlayBgMusic(GameBgMusicContentInfo pGameBgMusicContentInfo, bool pIsLooped = true)
    {
        // Needs an AudioSource, a music name and an enabled source; the volume from the info is
        // applied on every call that gets past these checks.
        if (GetComponent<AudioSource>() == null ||
           string.IsNullOrEmpty(pGameBgMusicContentInfo.BgMusicName))
        {
            return;
        }

        if (!GetComponent<AudioSource>().enabled)
        {
            return;
        }

        GetComponent<AudioSource>().volume = pGameBgMusicContentInfo.BgMusicVolum;

        // A new name unloads the old clip, records the info and loads the new clip by its
        // Resources path, playing it only when music is on. The name is recorded even if the clip
        // fails to load, so a repeat call with that name takes the else branch.
        if (mCurrBgMusicName != pGameBgMusicContentInfo.BgMusicName)
        {
            if (GetComponent<AudioSource>().clip != null)
            {
                Resources.UnloadAsset(GetComponent<AudioSource>().clip);
                GetComponent<AudioSource>().clip = null;
            }
            mGameBgMusinContentInfo = pGameBgMusicContentInfo;
            mCurrBgMusicName = pGameBgMusicContentInfo.BgMusicName;

            AudioClip tBgAudioClip = Resources.Load(mCurrBgMusicName, typeof(AudioClip)) as AudioClip;
            if (tBgAudioClip != null)
            {
                GetComponent<AudioSource>().loop = pIsLooped;
                GetComponent<AudioSource>().clip = tBgAudioClip;
                if (MusicIsOn)
                {
                    GetComponent<AudioSource>().Play();
                }
            }
        }
        else
        {
           // Same name: a looping clip asked to loop is resumed if it stopped. A looping clip
           // asked not to loop just stops looping. A non-looping clip is switched to looping and
           // resumed whatever pIsLooped says.
           if (GetComponent<AudioSource>().loop && pIsLooped)
           {
				if (!GetComponent<AudioSource>().isPlaying && MusicIsOn)
                {
                    GetComponent<AudioSource>().Play();
                }
                return;
            }
            else if (GetComponent<AudioSource>().loop)
            {
                GetComponent<AudioSource>().loop = false;
            }
            else
            {
                GetComponent<AudioSource>().loop = true;
				if (!GetComponent<AudioSource>().isPlaying && MusicIsOn)
                {
                    GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    /// <summary>
    /// stops  the background music.
    /// </summary>
    public void StopBgMusic()
    {
        if (GetComponent<AudioSource>() == null)
        {
            return;
        }

        GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// 停留歌曲
    /// </summary>
    public void PauseBgMusic()
    {
        if (GetComponent<AudioSource>() == null)
        {
            return;
        }

        GetComponent<AudioSource>().Pause();
    }

    /// <summary>
    /// 开始播放当前歌曲
    /// </summary>
    public void ResumeBgMusic()
    {
        // Replays the stored info with looping on; its name matches the current one, so
        // PlayBgMusic takes the same-name branch.
        PlayBgMusic(mGameBgMusinContentInfo);
    }

    /// <summary>
    /// 获取播放的音乐的名称
    /// </summary>
    public GameBgMusicContentInfo BgMusicName
    {
        get { return mGameBgMusinContentInfo; }
    }

    /// <summary>
    /// Backgrounds the music is playing.
    /// </summary>
    /// <returns><c>true</c>, if music is playing was backgrounded, <c>false</c> otherwise.</returns>
    public bool BgMusicIsPlaying(GameBgMusicContentInfo pBgMusicName)
    {
        // True only when the loaded clip's asset name equals the given name and the source is
        // playing.
        if (GetComponent<AudioSource>() == null || GetComponent<AudioSource>().clip == null ||
         (GetComponent<AudioSource>().clip).name != pBgMusicName.BgMusicName)
        {
            return false;
        }

        return GetComponent<AudioSource>().isPlaying;
    }
    #endregion

    #region Gesture Prompt Control

    /// <summary>
    /// Gestures the prompt reset icons.
    /// 手势提示 with2mark
    /// </summary>
    /// <param name="pSceneId">P scene identifier.</param>
    /// <param name="pGestureTypes">P gesture types.</param>
    public void GesturePromptResetIcons(GameSceneId pSceneId, params TallenorGestureType[] pGestureTypes)
    {
        // Replaces gestures already recorded as used in this scene with None, editing the caller's
        // array in place. For example, [Tap, Swipe] with Tap already used becomes [None, Swipe].
        if (pGestureTypes != null)
        {
            for (int tGestureTypeIndex = 0; tGestureTypeIndex < pGestureTypes.Length; tGestureTypeIndex++ )
            {
                if(mData.GestureIconIsUsed(pSceneId, pGestureTypes[tGestureTypeIndex]))
                {
                    pGestureTypes[tGestureTypeIndex] = TallenorGestureType.None;
                }
            }
        }
        mGesturePanel.ResetShowedGestureTypes(pGestureTypes);
    }

    /// <summary>
    /// Gestures the prompt gesture used.
    /// </summary>
    /// <param name="pSceneId">P scene identifier.</param>
    /// <param name="pGestureType">P gesture type.</param>
    public void GesturePromptGestureUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
    {
        // Recording the use makes GesturePromptResetIcons drop this gesture from later prompts.
        mGesturePanel.HideGestureIcon(pGestureType);
        mData.GestureIconUsed(pSceneId, pGestureType);
    }
    #endregion

    /// <summary>
    /// 点击到商城后更新商品信息
    /// </summary>
    public void UpdateStoreProductItemPriceLabels()
    {
        Debug.LogError("DEV:: UpdateStoreProductItemPriceLabels() ");

        // validate current scene's SeneId
        if (mCurrSceneManager == null)
        {
            return;
        }

        // Forwards only when the live scene is the store.
        if (!(mCurrSceneManager is GameStoreSceneManager))
        {
            return;
        }

        GameStoreSceneManager tStoreSceneManager = (GameStoreSceneManager)mCurrSceneManager;

        tStoreSceneManager.UpdateStoreProductItemPriceLabels();
    }


    /// <summary>
    /// Set by UpdateProductInfosAndEnterStore to the scene the store was opened from.
    /// </summary>
    public GameSceneId EnterStoreFromScene { get; set; }

	/// <summary>
	/// 按下返回键的回调函数
	/// </summary>
	void ProcessBackKeyEvent()
	{
		// Back presses outside Play are dropped.
		switch (mGameStatus)
		{
		case GameStatus.Play:
			if (mCurrSceneManager != null)
			{
				mCurrSceneManager.ProcessBackEvent();
			}
			break;
		}
	}

	/// <summary>
	/// Wants the end game.
	/// </summary>
	public void WantEndGame()
	{
        // Repeat calls are ignored once a quit has started; the record is saved before the plugins
        // are cleaned and the app quits.
        if (mGameQuitIsProcessing)
        {
            return;
        }

        if (mData != null)
        {
            mData.SaveRecord();
        }

        mGameQuitIsProcessing = true;

		mPluginManager.Clean();	// 清理
		Application.Quit();	// 退出程序
	}

    /// <summary>
    /// 退游戏的回调
    /// </summary>
    /// <param name="pQuitCancelled"></param>
    private void AskForGameQuitPromptFinished(bool pQuitCancelled)
    {
        // A cancelled prompt clears the quit flag so a later quit request can go through.
        if (pQuitCancelled)
        {
            mGameQuitIsProcessing = false;
            return;
        }

        mPluginManager.Clean();
        Application.Quit();
        return;
    }

    /// <summary>
    /// AppShelfButtonClicked.
    /// </summary>
    void OnAppShelfButtonClicked(GameObject pObj)
    {
        Debug.LogWarning("app shelf app shelf app shelf app shelf");

        string tAcivityName = "Map";
        // Picks the analytics activity name from the current scene: Main and Map have their own
        // names, and every other scene reports as "Map". This throws if there is no current
        // manager.
        switch (CurSceneId)
        {
            case GameSceneId.Main:
                tAcivityName = "Cover_Page";
                break;
            case GameSceneId.Map:
                tAcivityName = "Map";
                break;
            default:
                break;
        }
        Dictionary<string, object> tEventData = new Dictionary<string, object>();
        tEventData.Add("Clicks", "More_Apps");
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(tAcivityName, tEventData);
        TallenorAdRewardController.SharedController.ShowMoreApps();
    }

    /// <summary>
    /// Shows or hide app shelf.
    /// </summary>
    /// <param name="pIsShowAppShelf">If set to <c>true</c> p is show app shelf.</param>
    public void ShowOrHideAppShelf(bool pIsShowAppShelf = true)
    {
        if (mNewMoreAppObj == null) { return; }

        if (pIsShowAppShelf)
        {   // 显示
            // Started by name so that the string-based StopCoroutine below can cancel a show that
            // is still waiting.
            StartCoroutine("ShowAppShelfProgress");   
        } 
        else
		{
            StopCoroutine("ShowAppShelfProgress");
            // Slides the shelf to local y -100 over half a second; a pending show is cancelled
            // first so it cannot slide the shelf back in.
            iTween.MoveTo(mNewMoreAppObj,
					  	iTween.Hash(
								 "position", new Vector3(-62f, -100f, 0),
								"islocal", true,
							"time", 0.5f,
							"easetype", iTween.EaseType.easeInBack));           
        }
    }

	IEnumerator ShowAppShelfProgress()
	{
        // Waits at least one frame, then until the more-apps slot is ready, before sliding the
        // shelf to local y 50.
        yield return new WaitForEndOfFrame();
        while (!TallenorAdRewardController.SharedController.IsMoreAppsLocationReady)
        {
            yield return new WaitForEndOfFrame();
        }

        iTween.MoveTo(mNewMoreAppObj,
              iTween.Hash(
				"position", new Vector3(-62f, 50f, 0),
                "islocal", true,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutElastic));
    }


    /// <summary>
    /// 屏幕遮罩的显示和影藏
    /// </summary>
    /// <param name="pShow"></param>
    public void ShowScreenMask(bool pShow)
    {
        // Showing raises the mask to depth 13, moves it slightly forward on z, blocks input and
        // fades to half-transparent black. Hiding fades to clear and puts the collider, position
        // and depth back to their defaults.
        if (pShow)
        {
            MainScreenMask.ColliderEnabled = true;
            MainScreenMask.transform.localPosition = new Vector3(0, 0, 0.01f);
            MainScreenMask.GetComponent<UIWidget>().depth = 13;
            ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);
            ScreenPopupIsShowing = true;
        }
        else
        {
            ScreenFadeMask(Color.clear, 0.3f);
            ScreenPopupIsShowing = false;
            MainScreenMask.ColliderEnabled = false;
            MainScreenMask.transform.localPosition = Vector3.zero;
            MainScreenMask.GetComponent<UIWidget>().depth = 0;
        }
    }

    /// <summary>
    /// 巡查目标
    /// </summary>
    public GameSceneId TipTargetId { get; set; }

    /// <summary>
    /// 新手引导是否显示
    /// </summary>
    public bool IsTipShow { get; set; }

    /// <summary>
    /// 巡查的提示内容
    /// </summary>
    public string tipLabel { get; set; }

    /// <summary>
    /// 该方式新手引导是否进入下个场景
    /// </summary>
    public bool ShouldGoNewScene { get; set; }

    /// <summary>
    /// 添加game tip对应的Controller
    /// </summary>
    public GameDialogController Controller { get; set; }

    /// <summary>
    /// 显示和隐藏新手引导
    /// </summary>
    /// <param name="pIsShowTip"></param>
    /// <param name="pIsGoNewScene"></param>
    /// <param name="pTargetObj"></param>
    /// <returns></returns>
    public IEnumerator ShowOrHideTip(bool pIsShowTip, bool pIsGoNewScene = true, GameObject pTargetObj = null)
    {
        // Must run through StartCoroutine. Showing instantiates the tip popup under Screen_Root at
        // 0.01 scale, raises the mask, and waits one frame before filling it from tipLabel, so
        // tipLabel must be set beforehand. Hiding needs the popup object as pTargetObj.
        if (pIsShowTip)
        {
            GameObject pTipObj = Instantiate(Resources.Load("Popup - Obj - GameTip",
                                                typeof(GameObject))) as GameObject;
			Controller = pTipObj.GetComponentInChildren<GameDialogController>();
            pTipObj.transform.parent = GameObject.FindGameObjectWithTag("Screen_Root").transform;
            pTipObj.transform.localPosition = Vector3.zero;
            pTipObj.transform.localScale = new Vector3(0.01f, 0.01f, 1);

            IsTipShow = true;
            ShowScreenMask(true);

            yield return new WaitForEndOfFrame();
			Controller.SetTargetDataBySceneId(tipLabel);

            iTween.ScaleTo(pTipObj,
                           iTween.Hash("scale", Vector3.one,
                                       "time", 0.5f,
                                       "easetype", iTween.EaseType.easeOutBack));
        }
        else
        {
            // Shrinks the popup over half a second, then deactivates it and destroys it after 0.1
            // seconds, and resets the tip state.
            ShouldGoNewScene = pIsGoNewScene;
            iTween.ScaleTo(pTargetObj,
                           iTween.Hash("scale", Vector3.one * 0.01f,
                                       "time", 0.5f,
                                       "easetype", iTween.EaseType.easeInBack));

            yield return new WaitForSeconds(0.5f);
            pTargetObj.SetActive(false);

            IsTipShow = false;
            ShowScreenMask(false);
            Destroy(pTargetObj, 0.1f);

            Controller = null;
          
            TipTargetId = GameSceneId.Non;
            tipLabel = null;
        }
    }

    /// <summary>
    /// 对进入Store前的类型及网络检测
    /// </summary>
    /// <param name="pAction"></param>
    /// <returns></returns>
    public static IEnumerator CheckStoreLimit(Action<bool> pAction)
    {
        // validate store kit support
        bool canEntered = false;

        // Static, so its nested coroutines run on the plugin manager. An unsupported store shows
        // an alert and reports false. Otherwise product info is refreshed only if it has not been
        // updated yet, and the result is true. The callback is optional.
        GamePluginManager tPluginManager = GamePluginManager.ShareManager;
        if (!tPluginManager.StoreKitIsSupported)
        {
            yield return tPluginManager.StartCoroutine(tPluginManager.AlertViewShow(Localization.Get("txt_prompt_title_info"),
                Localization.Get("txt_prompt_info_store_not_supported"), Localization.Get("txt_prompt_button_ok"), null, null));
        }
        else
        {
            // update product info if it was not updated
            if (!tPluginManager.StoreProductInfoIsUpdated)
            {
                yield return tPluginManager.StartCoroutine(tPluginManager.StoreKitUpdateProductInfos());
            }
            canEntered = true;
        }

        if (pAction != null)
        {
            pAction(canEntered);
        }
    }

    public void EnterMap()
    {
        // Asks the live scene manager to switch to Map, which needs a current manager.
        mCurrSceneManager.EnterGameScene(GameSceneId.Map);
        
    }

    /// <summary>
    /// 加载下个场景（Store)
    /// </summary>
    public void EnterStore()
    {
        StartCoroutine(UpdateProductInfosAndEnterStore());
    }

    /// <summary>
    /// 加载Store前更新商品信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateProductInfosAndEnterStore()
    {
        bool canEntered = false;

        canEntered = true;
        // Waits for CheckStoreLimit to finish, which may include an alert or a product refresh,
        // before recording the origin scene and asking the current manager to switch to Store.
        yield return StartCoroutine (CheckStoreLimit((bool pResult) =>
            {
                if (pResult)
                {
                    canEntered = true;
                }
            }));

       
        if (canEntered)
        {
            EnterStoreFromScene = mCurrSceneManager.SceneId;
            mCurrSceneManager.EnterGameScene(GameSceneId.Store);
        }

        yield return null;
    }

    /// <summary>
    /// 活动计数器统计数量
    /// </summary>
    /// <param name="pKey"></param>
    /// <param name="pEventStr"></param>
    /// <param name="pValueStr"></param>
    public static void ActivitiesNumberCount(string pKey, string pEventStr, string pValueStr)
    {
        // Wraps one event key and value in the dictionary form the ad reward controller expects.
        Dictionary<string, object> tEventData = new Dictionary<string, object>();
        tEventData.Add(pEventStr, pValueStr);
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(pKey, tEventData);
    }

    /// <summary>
    /// 当前场景名字
    /// </summary>
    public string CurSceneName
    {
        get
        {
            // Looks up GameData's scene-name table by the current scene id, so it needs a live
            // manager.
            return GameData.SharedData.mSceneName[CurSceneId];
        }
    }
}
