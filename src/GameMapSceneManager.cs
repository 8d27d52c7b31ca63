/*
 * Runs the map scene. On entry it loads the background, hooks every sprite button under the UI
 * root to the shared click and press handlers, greys out locked scene buttons, sets up "new"
 * badges and the invitation popup, and places the map panel zoomed in on the button of the scene
 * the player came from. PlayStart then runs a coroutine chain: zoom back out, first-run puppy
 * selection, rating popup, race invitation, and possibly a jump to a random room. Leaving goes
 * through TransitionEnterScene, which zooms the panel toward the chosen button, clears that
 * scene's badge, asks the main controller to switch and ends play. The transition player's
 * transform is the one object that both the zoom tweens and the drag and pinch gestures move and
 * scale. mPlayStatus is the shared gate: Animationing blocks UI touches while a zoom runs.
 */
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图控制器.
/// 处理映射UI, 3D 交互, 切换场景等外部控制.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Map")]
public class GameMapSceneManager : GameSceneManagerBase
{
	#region Definitions

	/// <summary>
	/// Animationing is set while a zoom tween runs and makes AllowUITouch return false; Play is the
	/// idle state that SceneIsIdling checks.
	/// </summary>
	private enum PlayStatus
	{
		None,
		Play,
		Animationing,
		VerifyParentalGate,
	}

	#endregion

	private PlayStatus mPlayStatus;
	private TallenorDressController mDressController;
	/// <summary>
	/// Copied from the main controller in the MainController setter; InitUI shows both character
	/// transforms and CleanUI hides them again.
	/// </summary>
	private Transform mCharacterTrans;
	private GameData mData = null;
	private Transform mCharacterRootTrans;
	private GameUISpriteIDButton mForParentsButton;
	private TallenorUITransitionPlayer mSceneTransPlayer;

	/// <summary>
	/// Passed as the zoom target when the invitation sends the player to the park; with a null
	/// button GetTransitionPos returns zero, so the zoom centres on the panel origin.
	/// </summary>
	private IGameUIButtonIdentifier mRedCarpetButton = null;

	#region FingerGestureTrans
	/// <summary>
	/// Transform of the transition player found in InitUI; the drag and pinch handlers move and
	/// scale it, and the scene transitions tween it.
	/// </summary>
	private Transform mFingerGestureTrans;
	private float mLimitWidth;									// 画布限制宽度
	private float mLimitHeight;									// 画布限制高度
	/// <summary>
	/// Computed as Screen.width / mLimitWidth: a panel 1000 px wide on a 1334 px screen gives
	/// 1.334, the smallest scale at which it still spans the screen width.
	/// </summary>
	private float mClampScaleX;									// 画布X轴夹紧缩放系数
	private float mClampScaleY;									// 画布Y轴夹紧缩放系数
	/// <summary>
	/// Screen position from the previous gesture event, so each drag or pinch update moves the
	/// panel only by the change since that event.
	/// </summary>
	private Vector3 mHitPointPos;
    #endregion

    #region TutorialSetting
    public GameObject PopupTutorial;
    /// <summary>
    /// Destroyed and cleared by HideTutorial.
    /// </summary>
    private GameObject mTutorialObj;
    #endregion

    #region SelectFace Setting
    private Transform mSelectFaceTrans;
    private GameUISelectFaceButton mSelectFaceButton;
    private bool mPopupFinished;
    #endregion

    #region Retaus Popup Setting
    /// <summary>
    /// True while a rating popup instance is open; showRetaus polls it each frame and
    /// ProcessBackEvent forwards back presses to the popup while it is set.
    /// </summary>
    private bool mRetausIsProcessing;
    private GameRetaus mGameRetaus;
    #endregion
    #region HOME POPUP Setting

    /// <summary>
    /// True from showHomePopup until the closing tween completes; showFirstHomePopup waits on it.
    /// </summary>
    private bool mHomePopupIsProcessing;
    /// <summary>
    /// Set when a home popup choice starts a room transition; SwitchToMapFlow checks it after puppy
    /// selection and stops the rest of the intro flow.
    /// </summary>
    private bool mHomePopupIsEnterSecene;

    private GameObject mHomePopup;
    /// <summary>
    /// Prefab handed to AddChild when the home popup opens.
    /// </summary>
    public GameObject mHomePopupPrefabName;

    /// <summary>
    /// Also serves as the zoom target for the Feed, Bedroom and Bathroom transitions, since those
    /// rooms sit behind the home button.
    /// </summary>
    private IGameUIButtonIdentifier mHomeButton;
    #endregion

    #region Invitation Prefab Setting

    /// <summary>
    /// Resource name passed to the device-matching loader in InitUI for the background texture.
    /// </summary>
    public string backgroundResourceName = "princess_map_bg";
    private GameInvitationController mInvitationController;
    private GameObject mInvitationUiObj;
    /// <summary>
    /// Resources path instantiated in InitUI for the invitation controller.
    /// </summary>
    private string mInvitationPrefabName = "common_race_invitation";
    #endregion

    #region 优化场景切换动画设置
    /// <summary>
    /// Destination scene to the map button that stands for it; Bathroom, Feed and Bedroom all map
    /// to Map_Home. EnterGameSceneWithAnimation uses it to find a zoom target.
    /// </summary>
    private Dictionary<GameSceneId, GameButtonId> mSceneDicts;
    /// <summary>
    /// Created empty by InitSceneDicts and filled in InitUI; it is keyed by buttonId, so a later
    /// button with the same id replaces the earlier one.
    /// </summary>
    private Dictionary<GameButtonId, GameUISpriteIDButton> mButtonDicts;
	/// <summary>
	/// The all new fla button.
	/// 包含每个按钮上角标Button.  在按钮消失的时候需要自己主动来调用让需要消失
	/// </summary>
	private Dictionary<GameSceneId, GameNewFlagButton> allNewFlaButton;
	/// <summary>
	/// New Flaprefix.
	/// New Flag 存储的Key = 前缀 + GameSceneID
	/// </summary>
	private const string newFlagKeyPrefix = "Map_";
    #endregion

    #region Scene Resource Prefix

    /// <summary>
    /// After the base setter runs, the character transforms are cached whenever mGameMainController
    /// is non-null; InitUI activates them, so the controller has to be assigned before the UI is
    /// built.
    /// </summary>
    public override RenreRia.SceneManagement.ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;

            if (mGameMainController != null)
            {
                mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
                mCharacterTrans = mGameMainController.SceneCharacterTrans;
            }
        }
    }

    #endregion


    /// <summary>
    /// Init scene.
    /// 初始化成员变量
    /// </summary>
    protected override void Init()
    {
        // InitUI writes into mButtonDicts, which only InitSceneDicts creates, so Init has to run
        // before InitUI.
        base.Init();

        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
        InitSceneDicts();
    }

	/// <summary>
    /// Inits the scene element types.
    /// 初始化ElementType
    /// </summary>
    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();

        // Bitwise OR adds the UI flag and keeps whatever element types the base class already set.
        this.mOwnedSceneElementTypes |= TallenorSceneManagerBase.SceneElementType.UI;
    }

    /// <summary>
    /// Inits the UI.
    /// 正式初始化界面 租用与基类不一样,这边已达到 Unity 按钮播放特效的效果;
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
		// Recreated on each InitUI so badges from an earlier UI are not carried over; the switch
		// below fills it with Add.
		allNewFlaButton = new Dictionary<GameSceneId, GameNewFlagButton>();
		//加载背景
		Transform background = GameObject.Find("BackGround").transform;
		if( background != null )
		{
			// On a hit the texture is replaced, the UV rect is reset to the whole image and the
			// widget is forced to 1366x768; GetTransitionPos later reads this width and height as
			// the map bounds.
			Texture backTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(backgroundResourceName);
			if( backTexture != null )
			{
				background.GetComponent<UITexture>().mainTexture = backTexture;
				background.GetComponent<UITexture>().uvRect = new Rect(0f ,0f ,1f ,1f);
                background.GetComponent<UITexture>().SetDimensions(1366 ,768);
			}
		}

        // Every sprite ID button under the UI root, so each one gets registered and wired in this
        // loop.
        GameUISpriteIDButton[] UISpriteIdButtonArr = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var uiButton in UISpriteIdButtonArr)
        {
            switch (uiButton.buttonId)
            {
			// Dress, Home and PaintGame get badges keyed by prefix plus scene enum name, for
			// example "Map_Dress"; Photo and Clinic instead get a lock look when their scene is
			// not allowed yet.
			case GameButtonId.Map_Dressup:
					GameNewFlagButton new_DressNewFlag = uiButton.GetComponent<GameNewFlagButton>();
					new_DressNewFlag.InitFlag( newFlagKeyPrefix + GameSceneId.Dress );
					allNewFlaButton.Add( GameSceneId.Dress, new_DressNewFlag);
					break;
                case GameButtonId.Map_Photo:
                    bool isAllowShowPhotoScene = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Photo);
                    ShowLockFlag(uiButton, !isAllowShowPhotoScene);
                    break;
                case GameButtonId.Map_Clinic:
                    bool isAllowShowClinicScene = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Clinic);
                    ShowLockFlag(uiButton, !isAllowShowClinicScene);
                    break;
                case GameButtonId.Common_SelectPuppy:
                    mSelectFaceButton = uiButton.GetComponent<GameUISelectFaceButton>();
                    break;
                case GameButtonId.Map_Home:
                    mHomeButton = uiButton;
					GameNewFlagButton home_NewFlag = uiButton.GetComponent<GameNewFlagButton>();
					home_NewFlag.InitFlag( newFlagKeyPrefix + GameSceneId.Home );
					allNewFlaButton.Add( GameSceneId.Home, home_NewFlag );
					break;
				case GameButtonId.Map_PaintGame:
					GameNewFlagButton new_PaintGameFlag = uiButton.GetComponent<GameNewFlagButton>();
					new_PaintGameFlag.InitFlag(newFlagKeyPrefix + GameSceneId.PaintGame);
					allNewFlaButton.Add(GameSceneId.PaintGame, new_PaintGameFlag);
					break;
                default:
                    break;
            }
            // The indexer is used instead of Add, so two buttons with one id overwrite each other
            // rather than throwing.
            mButtonDicts[uiButton.buttonId] = uiButton;

            // Every button routes through the shared handlers; CleanUI removes these same
            // delegates.
            uiButton.onWidgetClicked += OnSpriteButtonClicked;
            uiButton.onWidgetPressed += OnSpriteButtonPressed;
        }

        // The first transition player in the children; its transform becomes both the tween target
        // and the gesture target below.
        mSceneTransPlayer = mUiRootTrans.GetComponentInChildren<TallenorUITransitionPlayer>();

        if (mSceneTransPlayer != null)
        {
            // OnSceneTransitionAppeared sets the status to Play once the appear animation reports
            // done.
            mSceneTransPlayer.onUIAppeared += OnSceneTransitionAppeared;
            mSceneTransPlayer.Appear();
        }

        // InitFingerGesture measures this transform, so it must be assigned first.
        mFingerGestureTrans = mSceneTransPlayer.transform;
        InitFingerGesture();

        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);

        //这里应该刷新3D 的角色形象;
        mDressController.UpdateStyleItems(false, false, true);

        //加载Invitation的资源;
        mInvitationController = (Instantiate(Resources.Load(mInvitationPrefabName)) as GameObject).GetComponent<GameInvitationController>();
        // Data is initialised before subscribing to popup completion, which OnInvitationFinished
        // handles.
        mInvitationController.InitInvitationData();

        mInvitationController.onPopupFinished += OnInvitationFinished;

        // Run here with Action false, it only snaps the panel to the zoomed state at the previous
        // scene's button; PlayStart runs it again with Action true to animate back to scale 1.
        StartCoroutine(TransitionFromScene());
    }

    protected override void CleanUI()
    {
        // Unhooks the click and press handlers from the buttons still under the root, hides the
        // characters and destroys the invitation instance before the base cleanup.
        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] UISpriteIdButtonArr = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();

            foreach (var uiButton in UISpriteIdButtonArr)
            {
                uiButton.onWidgetClicked -= OnSpriteButtonClicked;
                uiButton.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
        }

        mInvitationController.onPopupFinished -= OnInvitationFinished;
        if (mInvitationController != null)
        {
            // Destroys the instance created in InitUI; the reference is cleared just after.
            GameObject.Destroy(mInvitationController.gameObject);
        }
        mInvitationController = null;

        base.CleanUI();
    }

    /// <summary>
    /// Sets Play and shows the app shelf, then starts the intro flow.
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();

        mPlayStatus = PlayStatus.Play;

        // 显示下方AppShelf
        mGameMainController.ShowOrHideAppShelf(true);

		// Started by name because TransitionEnterScene stops it with
		// StopCoroutine("SwitchToMapFlow"), which only works on coroutines started by name.
		StartCoroutine("SwitchToMapFlow");
    }

    /// <summary>
    /// Each step waits for the previous one: zoom-out animation, first-run puppy popup, rating
    /// popup, invitation, then an optional jump into a random room.
    /// </summary>
    private IEnumerator SwitchToMapFlow()
    {
        yield return StartCoroutine(TransitionFromScene( true ));

        //第一次进入弹出指示气泡;
        if (mData.IsFirstOpenGame)
        {
            // Cleared before the popup runs so the puppy selection appears only on the first
            // opening.
            mData.IsFirstOpenGame = false;
            yield return StartCoroutine(showSelectPuppy());
            // A room chosen from the home popup has already started its own transition, so the
            // rest of the intro is skipped.
            if (mHomePopupIsEnterSecene)
                yield break;
        }

        //Retaus
        yield return StartCoroutine(showRetaus());

        // Leaves Play before the invitation; UI touches still pass because AllowUITouch only
        // blocks Animationing.
        mPlayStatus = PlayStatus.None;


        //活动邀约界面;
        yield return StartCoroutine("showRaceInvitation");
        // OnInvitationFinished has already started the park transition in this case.
        if (mInvitationController.NeedGoPark) yield break;


        //直接跳转到Race;
        if (mGameMainController.IsEnterRace)
        {
            // The integer Range excludes its upper bound, so index is 1, 2 or 3 and each picks one
            // of the three rooms.
            int index = UnityEngine.Random.Range(1, 4);
            switch (index)
            {
                case 1:
                    //Bathroom;
                    StartCoroutine(EnterNextSceneOnTip(GameSceneId .Bathroom));
                    break;
                case 2:
                    //Bedroom;
                    StartCoroutine( EnterNextSceneOnTip( GameSceneId.Bedroom) );
                    break;
                case 3:
                    //Clicnic;
                    StartCoroutine(EnterNextSceneOnTip(GameSceneId.Clinic));
                    break;
                default:
                    break;
            }

            // Cleared so the next map entry does not jump again.
            mGameMainController.IsEnterRace = false;
        }
    }

    /// <summary>
    /// With true it stores the key with value 0 and returns true; otherwise it only checks that the
    /// key exists, so any stored value counts as entered.
    /// </summary>
    private bool CheckHaveEnterdDressScene(bool pIsNeedSetKey = false)
    {
        if (pIsNeedSetKey == true)
        {
            PlayerPrefs.SetInt("HaveEnteredDressScene", 0);
            return true;
        }
        return PlayerPrefs.HasKey("HaveEnteredDressScene");
    }

    /// <summary>
    /// Hides the app shelf and resets the status before the base ends play.
    /// </summary>
    protected override void PlayEnd()
    {
        mGameMainController.ShowOrHideAppShelf(false);

        mPlayStatus = PlayStatus.None;
        base.PlayEnd();
    }

    protected override void PlayUpdate()
    {
        base.PlayUpdate();

        switch (mPlayStatus)
        {
            case PlayStatus.Play:
                break;
            default:
                break;
        }

        // The R shortcut that jumps to Race works only in the macOS editor; every other platform
        // returns here.
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                Debug.LogWarning("XXX 活动场景");
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Race);
                PlayEnd();
            }
        }
    }

    /// <summary>
    /// Polls each frame end until the main controller reports its scene switch transition finished,
    /// then waits another half second.
    /// </summary>
    IEnumerator FirstPopupSelectFace()
    {
        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.5f);

        yield break;
    }

    /// <summary>
    /// Back presses are handled in priority order: base, invitation popup, home popup, rating
    /// popup, face selection, and finally a return to Main; each path returns true.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        Debug.LogWarning("ProcessBackEvent");
        if (base.ProcessBackEvent())
        {
            return true;
        }
        if (mInvitationController != null && mInvitationController.PopupIsProcessing)
        {
            Debug.LogWarning("ProcessBackEvent -----");
            mInvitationController.ClosePopup();
            return true;
        }
        if (mHomePopup != null)
        {
            // mHomeButton's id is Map_Home, which onHideHomePopupComplete does not match, so the
            // popup only closes and no room is entered.
            hideHomePopup(mHomeButton);
            return true;
        }

        if (mRetausIsProcessing && mGameRetaus != null)
        {
            mGameRetaus.ProcessBackEvent();
            return true;
        }

        if (mSelectFaceButton != null && mSelectFaceButton.ProcessBackEvent())
        {
            return true;
        }

        EnterGameScene(GameSceneId.Main);
        return true;
    }
	#region FingerGestureTransform Method
	/// <summary>
	/// Measures the panel's on-screen size once at scene start; these limits drive the clamping in
	/// UpdateFingerGestureTransform.
	/// </summary>
	private void InitFingerGesture()
	{
		//1. 什么时候初始化?   场景开启的时候
		//2. 计算边缘极限尺寸?
		Camera mCamera = NGUITools.FindCameraForLayer(mFingerGestureTrans.gameObject.layer);
		
		// The corners come from the transform's position plus or minus half the absolute widget
		// bounds, and the camera projects them to screen pixels.
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(mFingerGestureTrans);
		UnityEngine.Vector3 LeftBottomPos = new Vector3( mFingerGestureTrans.position.x - (bounds.size .x / 2 ) ,mFingerGestureTrans.position.y - (bounds.size .y / 2 ) , 0);
		UnityEngine.Vector3 LeftBottomScreen = mCamera.WorldToScreenPoint(LeftBottomPos);
		UnityEngine.Vector3 RightTopPos = new Vector3( mFingerGestureTrans.position.x + (bounds.size .x / 2 ) ,mFingerGestureTrans.position.y + (bounds.size .y / 2 ) , 0);
		UnityEngine.Vector3 RightTopScreen = mCamera.WorldToScreenPoint(RightTopPos);
		
		//3. 据此计算出极限值
		mLimitWidth  = RightTopScreen.x - LeftBottomScreen.x;
		mLimitHeight = RightTopScreen.y - LeftBottomScreen.y;
		
		// Example: a panel 1000x600 px on a 1334x750 screen gives 1.334 and 1.25; the larger value
		// is the scale at which the panel covers both axes.
		mClampScaleX = Screen.width  / mLimitWidth;
		mClampScaleY = Screen.height / mLimitHeight;
	}

	#endregion


	/// <summary>
	/// Only sprites whose name contains "puppy_map_title_bar" change: locking appends "_disble"
	/// once, guarded by EndsWith, and unlocking removes it; MakePixelPerfect then resizes the
	/// widget to the new sprite.
	/// </summary>
	private void ShowLockFlag(GameUISpriteIDButton pButton, bool pShow)
    {
        UISprite[] UISpriteArr = pButton.GetComponentsInChildren<UISprite>();

        foreach (var item in UISpriteArr)
        {
			string name = item.spriteName;
            if (name.Contains("puppy_map_title_bar"))
            {
				if( pShow )
				{
					if(!name.EndsWith( "_disble" )){
						name += "_disble";
					}
				}
				else
				{
					name = name.Replace( "_disble" ,string.Empty );
				}
				item.spriteName = name;
                item.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Scene buttons first log an analytics event with the scene name plus "_locked" or
    /// "_unlocked", then start their transition.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool processed = true;

        // Default label; it becomes "unlocked" only when GameData allows the scene.
        string lockState = "locked";

        switch (pButton.ButtonId)
        {
            case GameButtonId.Map_Store:             
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Store))
                {
                    lockState = "unlocked";
                }
                AddButtonActivitesNumberCount(GameData.SharedData.mSceneName[GameSceneId.Store], lockState);

                StartCoroutine(UpdateProductInfosAndEnterStore());

                // A second event records the source as the current scene name, an underscore and
                // the clicked button's GameObject name.
                GameMainController.ActivitiesNumberCount("Got_to_Store"
                       , "Source", mData.mSceneName[this.SceneId] + "_" + ((GameUISpriteIDButton)pButton).name);
                break;
            case GameButtonId.Map_Dressup:
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Dress))
                {
                    lockState = "unlocked";
                }
                AddButtonActivitesNumberCount(GameData.SharedData.mSceneName[GameSceneId.Dress], lockState);
                StartCoroutine(TransitionEnterScene(GameSceneId.Dress, pButton, new Vector3(3, 3, 3)));
                break;
            case GameButtonId.Map_Photo:
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Photo))
                {
                    lockState = "unlocked";
                }
                AddButtonActivitesNumberCount(GameData.SharedData.mSceneName[GameSceneId.Photo], lockState);
                StartCoroutine(TransitionEnterScene(GameSceneId.Photo, pButton, new Vector3(3, 3, 3)));
                break;
            case GameButtonId.Common_SelectPuppy:
                mSelectFaceButton.ShowSelectFacePopup();
                break;
            case GameButtonId.Common_TermsOfUse:
                GamePluginManager.ShareManager.ShowTermsOfUse();
                break;
            case GameButtonId.Common_ForParent:
                Dictionary<string, object> markParameters = new Dictionary<string, object>();
                markParameters.Add("Clicks", "For_Parents");
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Map", markParameters);
                GamePluginManager.ShareManager.ShowForParents();
                break;
            case GameButtonId.Map_PaintGame:
                // PaintGame and Home are always logged as unlocked.
                lockState = "unlocked";
                AddButtonActivitesNumberCount(GameData.SharedData.mSceneName[GameSceneId.PaintGame], lockState);
                StartCoroutine(TransitionEnterScene(GameSceneId.PaintGame, pButton, new Vector3(3, 3, 3)));
                break;
            case GameButtonId.Map_Clinic:
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Clinic))
                {
                    lockState = "unlocked";
                }
                AddButtonActivitesNumberCount(GameData.SharedData.mSceneName[GameSceneId.Clinic], lockState);
                StartCoroutine(TransitionEnterScene(GameSceneId.Clinic, pButton, new Vector3(3, 3, 3)));
                break;
            case GameButtonId.Map_Park:
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Park))
                {
                    lockState = "unlocked";
                }
                AddButtonActivitesNumberCount(GameData.SharedData.mSceneName[GameSceneId.Park], lockState);
                StartCoroutine(TransitionEnterScene(GameSceneId.Park, pButton, new Vector3(3f, 3f, 3f)));
			break;
            case GameButtonId.Map_Race:
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Race))
                {
                    lockState = "unlocked";
                }
                AddButtonActivitesNumberCount(GameData.SharedData.mSceneName[GameSceneId.Race], lockState);
                // Race needs at least 100 feed stars; with 99 the player is sent to Feed instead.
                if (mData.mFeedStarCount >= 100)
                {
                    StartCoroutine(TransitionEnterScene(GameSceneId.Race, pButton, new Vector3(3, 3, 3)));
                }
                else
                {
                    StartCoroutine(EnterNextSceneOnTip(GameSceneId.Feed));
                }
                break;
            case GameButtonId.Map_Home:
                lockState = "unlocked";
                AddButtonActivitesNumberCount(GameData.SharedData.mSceneName[GameSceneId.Home], lockState);

                showHomePopup();
                break;
            default:
                break;
        }

        if (!processed)
            processed = base.ProcessButtonClick(pButton);

        return processed;
    }
    /// <summary>
    /// Stops the name-started intro and invitation coroutines first, so no popup opens after the
    /// player has chosen to leave.
    /// </summary>
    IEnumerator TransitionEnterScene(GameSceneId pEnterSceneId, IGameUIButtonIdentifier pButton, Vector3 targetScale)
    {
        StopCoroutine("showRaceInvitation");
        StopCoroutine("SwitchToMapFlow");
        
        // The zoom target is fixed at twice the normal size on each axis.
        targetScale = Vector3.one * 2f;

        mGameMainController.ShowOrHideAppShelf(false);

        // The zoom plays only when map gestures are enabled; otherwise the scene switch happens
        // without animation.
        if (GamePluginManager.ShareManager.MapSceneAllowGesture)
        {
            mPlayStatus = PlayStatus.Animationing;
            Vector3 targetPosition = Vector3.zero;

            if (pButton != null)
            {
                GameUISpriteIDButton selectButton = (GameUISpriteIDButton)pButton;
                //计算点击顶部的点应该在的位置;
                targetPosition = GetTransitionPos(selectButton, targetScale);
            }

            // Zoom length in seconds, shortened for the park.
            float targetTime = 1.6f;
            if (pEnterSceneId == GameSceneId.Park)
            {
                //Park 缩放时间太长了~~
                targetTime = 1.2f;
            }

            yield return StartCoroutine(SceneTransAnimation(Vector3.one, Vector3.one, targetPosition, targetScale, targetTime));
        }

		// Entering a scene clears its badge. A Feed entry can be null when its popup button has no
		// badge component, and then 0 is written straight to PlayerPrefs under "NewFlag_Map_" plus
		// the scene.
		if( allNewFlaButton!= null &&  allNewFlaButton.ContainsKey(pEnterSceneId) )
		{
			if(allNewFlaButton[pEnterSceneId] != null)
			{
				allNewFlaButton[pEnterSceneId].HideNewFlag(newFlagKeyPrefix + pEnterSceneId );
			}
			else
			{
				PlayerPrefs.SetInt("NewFlag_Map_" + pEnterSceneId,0);
			}
		}

        // The next scene is requested before PlayEnd hides the shelf and resets the status.
        GameMainController.SharedController.WillSwitchNextScene(pEnterSceneId);

        PlayEnd();
        yield break;
    }

    /// <summary>
    /// Picks the map button for the scene just left; Feed, Bedroom and Bathroom all return to the
    /// home button.
    /// </summary>
    IEnumerator TransitionFromScene(bool Action = false)
    {
        GameSceneId preSceneId = GameMainController.SharedController.PreSceneID;
        GameUISpriteIDButton pButton = null;

        switch (preSceneId)
        {
            case GameSceneId.Dress:
                pButton = mButtonDicts[GameButtonId.Map_Dressup];
                break;
            case GameSceneId.Photo:
                if (mButtonDicts.ContainsKey(GameButtonId.Map_Photo))
                {
                    pButton = mButtonDicts[GameButtonId.Map_Photo];
                }
                break; ;
            case GameSceneId.Feed:
            case GameSceneId.Bedroom:
            case GameSceneId.Bathroom:
                if (mButtonDicts.ContainsKey(GameButtonId.Map_Home))
                {
                    pButton = mButtonDicts[GameButtonId.Map_Home];
                }

                break;
            case GameSceneId.Clinic:
                pButton = mButtonDicts[GameButtonId.Map_Clinic];
                break;
            case GameSceneId.Race:
                pButton = mButtonDicts[GameButtonId.Map_Race];
                break;
			case GameSceneId.Park:
				pButton = mButtonDicts[GameButtonId.Map_Park];
			break;
            default:
                pButton = null;
                break;
        }

        // After Main or no previous scene the panel is left untouched and nothing animates.
        if (preSceneId == GameSceneId.Non || preSceneId == GameSceneId.Main)
            yield break;

        Vector3 targetScale = Vector3.one * 2f;
        Vector3 targetSPosition = GetTransitionPos(pButton, targetScale);

        // The panel snaps to the zoomed-in view of that button, matching where
        // TransitionEnterScene left it on the way out.
        mSceneTransPlayer.transform.localPosition = targetSPosition;
        mSceneTransPlayer.transform.localScale = targetScale;

        float targetTime = 1.6f;
        if (preSceneId == GameSceneId.Park)
        {
            //Park 缩放时间太长了~~
            targetTime = 1.2f;
        }

        if (Action)
        {
            // Animates from the zoomed view back to scale 1 at the origin.
            yield return StartCoroutine(SceneTransAnimation(targetSPosition, targetScale, Vector3.one, Vector3.one, targetTime));
        }

        yield break;
    }

    /// <summary>
    /// Turns on the screen mask collider to block input, puts the panel at its start pose and marks
    /// the status Animationing.
    /// </summary>
    public IEnumerator SceneTransAnimation(Vector3 startPositon, Vector3 startScale, Vector3 endPositon, Vector3 endScale, float targetTime)
    {
        GameMainController.SharedController.MainScreenMask.ColliderEnabled = true;
        mSceneTransPlayer.transform.localPosition = startPositon;
        mSceneTransPlayer.transform.localScale = startScale;
        GameMainController.SharedController.MainScreenMask.ColliderEnabled = true;
        mPlayStatus = PlayStatus.Animationing;


        // Scale and move run in local space with the same duration and easing, so the zoom and the
        // pan stay in step.
        iTween.ScaleTo(mSceneTransPlayer.gameObject, iTween.Hash(
            "scale", endScale,
            "islocal", true,
            "time", targetTime,
            "easetype", iTween.EaseType.easeInOutQuad));

        iTween.MoveTo(mSceneTransPlayer.gameObject, iTween.Hash(
            "position", endPositon,
            "islocal", true,
            "time", targetTime,
            "easetype", iTween.EaseType.easeInOutQuad));

        // The extra 0.1 s lets both tweens finish before input is unblocked and the status returns
        // to Play.
        yield return new WaitForSeconds(targetTime + 0.1f);

        mPlayStatus = PlayStatus.Play;
        GameMainController.SharedController.MainScreenMask.ColliderEnabled = false;

        yield break;
    }

    #region Override Function

    /// <summary>
    /// Scenes with a map button zoom toward it, for example Bathroom uses Map_Home; Photo has no
    /// entry in mSceneDicts, so it switches at once.
    /// </summary>
    public override void EnterGameSceneWithAnimation(GameSceneId pSceneId)
    {
        if (mSceneDicts.ContainsKey(pSceneId))
        {
            GameButtonId btID = mSceneDicts[pSceneId];
            if (mButtonDicts.ContainsKey(btID))
            {
                GameUISpriteIDButton button = mButtonDicts[btID];
                StartCoroutine(TransitionEnterScene(pSceneId, button, Vector3.one));
                return;
            }
        }
        GameMainController.SharedController.WillSwitchNextScene(pSceneId);
        PlayEnd();
    }
    #endregion

    /// <summary>
    /// Fired when the invitation popup finishes; only a park request leads to a transition.
    /// </summary>
    private void OnInvitationFinished()
    {
        if (mInvitationController.NeedGoPark)
        {
            StartCoroutine(TransitionEnterScene(GameSceneId.Park, mRedCarpetButton, new Vector3(2.5f, 2.5f, 2.5f)));
        }
    }

    /// <summary>
    /// Empty scene names are skipped; otherwise "Map_Scene_Clicks" is sent with Scene_Name set to,
    /// for example, the scene name plus "_locked".
    /// </summary>
    private void AddButtonActivitesNumberCount(string pButtonParam, string pLockState)
    {
        if (string.IsNullOrEmpty(pButtonParam))
            return;
        Dictionary<string, object> markParameters = new Dictionary<string, object>();
        markParameters.Add("Scene_Name", pButtonParam + "_" + pLockState);
        TallenorAdRewardController.SharedController.ActivitiesNumberCount("Map_Scene_Clicks", markParameters);
    }

    #region 事件处理
    /// <summary>
    /// UI touches are refused while a zoom tween runs, in addition to whatever the base blocks.
    /// </summary>
    protected override bool AllowUITouch
    {
        get
        {
            return (mPlayStatus != PlayStatus.Animationing && base.AllowUITouch);
        }
    }

    /// <summary>
    /// Called when the transition player has finished appearing.
    /// </summary>
    void OnSceneTransitionAppeared(TallenorUITransitionPlayer pPanel)
    {
        mPlayStatus = PlayStatus.Play;
    }

    /// <summary>
    /// True only in the Play state.
    /// </summary>
    bool SceneIsIdling
    {
        get
        {
            return mPlayStatus == PlayStatus.Play;
        }
    }
    #endregion


    #region 场景手势配置

    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        // Adds tap, drag and pinch to the gesture types the base already allows.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch;
    }

    /// <summary>
    /// Scene touches are refused while the invitation popup is showing.
    /// </summary>
    protected override bool AllowSceneTouch
    {
        get
        {
            return !mInvitationController.PopupIsProcessing && base.AllowSceneTouch;
        }
    }

    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        return base.ProcessSceneTapAfterBase(pTapGesture);
    }

    /// <summary>
    /// The base handler gets the drag first. When map gestures are disabled the drag is consumed
    /// without moving anything. Otherwise Started records the position, Updated pans by the change
    /// since the last event at the current scale, and Ended tells the main controller a drag was
    /// used.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture)) return true;

        if (!GamePluginManager.ShareManager.MapSceneAllowGesture)
        {
            return true;
        }

        var gesturePhase = pDragGesture.Phase;
        switch (gesturePhase)
        {
            case ContinuousGesturePhase.Started:
                mHitPointPos = pDragGesture.Position;
                break;
            case ContinuousGesturePhase.Updated:
                {
                    Vector3 pos = pDragGesture.Position;
                    Vector3 offset = pos - mHitPointPos;
                    mHitPointPos = pos;
                    UpdateFingerGestureTransform(offset, mFingerGestureTrans.localScale.x);
                    break;
                }
            case ContinuousGesturePhase.Ended:
                {
                    mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
                    break;
                }
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Pinch both zooms and pans, using the same bookkeeping as drag.
    /// </summary>
    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
        if (base.ProcessScenePinchAfterBase(pPinchGesture)) return true;

        if (!GamePluginManager.ShareManager.MapSceneAllowGesture)
        {
            return true;
        }

        var gesturePhase = pPinchGesture.Phase;
        switch (gesturePhase)
        {
            case ContinuousGesturePhase.Started:
                mHitPointPos = pPinchGesture.Position;
                break;
            case ContinuousGesturePhase.Updated:
                {
                    // Each update multiplies the scale by 1 + Delta * 0.002 and clamps it to
                    // 0.5..2; at scale 1 a Delta of 50 gives 1.1.
                    float scale = Mathf.Clamp(mFingerGestureTrans.localScale.x * (1.0f + pPinchGesture.Delta * 0.002f), 0.5f, 2f); //(0.5f, 2.0f)
                    Vector3 pos = pPinchGesture.Position;
                    Vector3 offset = pos - mHitPointPos;
                    mHitPointPos = pos;
                    // The pan offset is multiplied by the new scale, and the scale passes on to
                    // UpdateFingerGestureTransform, which may raise it further.
                    UpdateFingerGestureTransform(offset * scale, scale);
                    break;
                }
            case ContinuousGesturePhase.Ended:
                {
                    mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);
                    break;
                }
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// Pans by a screen-pixel offset and applies a scale, keeping the panel large enough and
    /// positioned so that it always covers the screen.
    /// </summary>
    private void UpdateFingerGestureTransform(Vector3 pOffset, float pScale)
    {
        //1. 获取当前 FingerGestureTransform 的屏幕坐标
        Camera mCamera = NGUITools.FindCameraForLayer(mFingerGestureTrans.gameObject.layer);

        //2. 计算 FingerGestureTransform 缩放后的位置是否碰壁
        float MaxClampScale = Mathf.Max(new float[] { pScale, mClampScaleX, mClampScaleY });
        float MaxWidth = mLimitWidth * MaxClampScale;
        float MaxHeight = mLimitHeight * MaxClampScale;

        // The panel centre may move within the screen centre plus or minus half the overhang.
        // Example: screen 1334, limit width 1000, scale 2 gives MaxWidth 2000 and an x range of
        // 667 ± 333, that is 334 to 1000.
        Vector3 LeftBottomLimitPos = new Vector3(Screen.width / 2 - (MaxWidth - Screen.width) / 2, Screen.height / 2 - (MaxHeight - Screen.height) / 2, 0);
        Vector3 RightTopLimitPos = new Vector3(Screen.width / 2 + (MaxWidth - Screen.width) / 2, Screen.height / 2 + (MaxHeight - Screen.height) / 2, 0);

        //3. 碰壁修正.
        
        Vector3 ScreenPos = mCamera.WorldToScreenPoint(mFingerGestureTrans.position) + pOffset;
        ScreenPos.x = Mathf.Clamp(ScreenPos.x, LeftBottomLimitPos.x, RightTopLimitPos.x);
        ScreenPos.y = Mathf.Clamp(ScreenPos.y, LeftBottomLimitPos.y, RightTopLimitPos.y);

        //4. 缩放移动更新.
        mFingerGestureTrans.localScale = Vector3.one * MaxClampScale;
        // The uniform scale is set first, then the clamped screen point is projected back to world
        // space.
        mFingerGestureTrans.position = mCamera.ScreenToWorldPoint(ScreenPos);
    }

	#endregion Scene Gesture event

	#region HomePopup Setting
	/// <summary>
	/// Hides the Home badge, spawns the popup under the screen root at zero scale and greys the
	/// bathroom (0.6 tint plus lock icon) when that room is not allowed.
	/// </summary>
	private void showHomePopup()
    {
		GameSceneId new_Scene_ID = GameSceneId.Home;
		if (allNewFlaButton != null && allNewFlaButton.ContainsKey(new_Scene_ID) && allNewFlaButton[new_Scene_ID] != null)
		{
			allNewFlaButton[new_Scene_ID].HideNewFlag(newFlagKeyPrefix + new_Scene_ID);
		}
		mHomePopup = TallenorGlobalDefs.AddChild(mGameMainController.ScreenRootTrans.gameObject, mHomePopupPrefabName);
        mHomePopup.transform.localScale = Vector3.zero;
        mHomePopup.transform.localPosition = Vector3.zero;

        if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Bathroom))
        {
            mHomePopup.transform.Find("Popup - Sprite - Bathroom").GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            mHomePopup.transform.Find("bathroom_lock").gameObject.SetActive(false);

        }
        else
        {
            mHomePopup.transform.Find("Popup - Sprite - Bathroom").GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f, 1.0f);
            mHomePopup.transform.Find("bathroom_lock").gameObject.SetActive(true);
        }

        mGameMainController.ShowScreenMask(true);
        // The screen mask stays on while the popup grows to full size over one second.
        iTween.ScaleTo(mHomePopup, iTween.Hash("scale", Vector3.one, "time", 1.0f, "easetype", iTween.EaseType.easeOutBack));

        GameUISpriteIDButton[] mSceneTransitionButtons = mHomePopup.GetComponentsInChildren<GameUISpriteIDButton>();

        foreach (var item in mSceneTransitionButtons)
        {

            // Every popup button closes the popup; the choice is applied only after the closing
            // tween ends.
            item.onWidgetClicked += OnHomePopupButtonClicked;
            item.onWidgetPressed += OnHomePopupButtonPressed;

			// The Feed badge is registered only the first time the popup opens. The entry is added
			// even without a badge component, which is why TransitionEnterScene checks for a null
			// entry.
			if (item.buttonId == GameButtonId.Map_Feed && !allNewFlaButton.ContainsKey(GameSceneId.Feed))
			{
				GameNewFlagButton new_Flag = item.GetComponent<GameNewFlagButton>();
				if (new_Flag != null) { new_Flag.InitFlag(newFlagKeyPrefix + GameSceneId.Feed); }
				allNewFlaButton.Add(GameSceneId.Feed, new_Flag);
			}
		}

        // Marks the popup as open and clears any earlier room choice.
        mHomePopupIsProcessing = true;
        mHomePopupIsEnterSecene = false;
    }

    /// <summary>
    /// Shrinks the popup to zero over one second; iTween then calls onHideHomePopupComplete on this
    /// GameObject, passing the button that closed it.
    /// </summary>
    private void hideHomePopup(IGameUIButtonIdentifier pButton)
    {
        iTween.ScaleTo(mHomePopup, iTween.Hash(
            "scale", Vector3.zero,
            "time", 1.0f,
            "easetype", iTween.EaseType.easeInBack,
            "oncomplete", "onHideHomePopupComplete",
            "oncompletetarget", gameObject,
            "oncompleteparams", pButton));
    }

    /// <summary>
    /// Destroys the popup, removes the mask and then acts on the button that closed it.
    /// </summary>
    void onHideHomePopupComplete(IGameUIButtonIdentifier pButton)
    {
        Debug.LogWarning("onHideHomePopupComplete");
        if (mHomePopup != null)
        {
            GameObject.Destroy((mHomePopup));
            mHomePopup = null;
        }
        mGameMainController.ShowScreenMask(false);
        mHomePopupIsProcessing = false;
        switch (pButton.ButtonId)
        {
            // Analytics are sent only when the room is allowed, but the transition starts either
            // way, zooming toward the home button.
            case GameButtonId.Map_Feed:
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Feed))
                {
                    Dictionary<string, object> markParameters = new Dictionary<string, object>();
                    markParameters.Add("Click", "Click");
                    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Home_Selected_Kitchen", markParameters);
                }
                StartCoroutine(TransitionEnterScene(GameSceneId.Feed, mHomeButton, new Vector3(3, 3, 3)));
                // Tells SwitchToMapFlow to stop after the puppy step, because a room transition is
                // now under way.
                mHomePopupIsEnterSecene = true;
                break;
            case GameButtonId.Map_Bedroom:
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Bedroom))
                {
                    Dictionary<string, object> markParameters = new Dictionary<string, object>();
                    markParameters.Add("Click", "Click");
                    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Home_Selected_Bedroom", markParameters);
                }
                StartCoroutine(TransitionEnterScene(GameSceneId.Bedroom, mHomeButton, new Vector3(3, 3, 3)));
                mHomePopupIsEnterSecene = true;
                break;
            case GameButtonId.Map_Bathroom:
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Bathroom))
                {
                    Dictionary<string, object> markParameters = new Dictionary<string, object>();
                    markParameters.Add("Click", "Click");
                    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Home_Selected_Bath", markParameters);
                }
                StartCoroutine(TransitionEnterScene(GameSceneId.Bathroom, mHomeButton, new Vector3(3, 3, 3)));
                mHomePopupIsEnterSecene = true;
                break;
            // Closing without a choice leaves the intro flow free to continue.
            case GameButtonId.Common_Popup_Close:
                mHomePopupIsEnterSecene = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Any popup button starts the closing tween with itself as the choice.
    /// </summary>
    private void OnHomePopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        IGameUIButtonIdentifier ui = (IGameUIButtonIdentifier)pButton;
        hideHomePopup(ui);
    }

    /// <summary>
    /// Mirrors touch down and up onto the button's pressed look.
    /// </summary>
    private void OnHomePopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        pButton.Pressed = pIsDown;
    }
    #endregion

    #region Tutorial Setting
    /// <summary>
    /// Destroys the tutorial instance if there is one and always removes the screen mask.
    /// </summary>
    void HideTutorial()
    {
        if (mTutorialObj != null)
        {
            GameObject.Destroy(mTutorialObj);
            mTutorialObj = null;
        }
        mGameMainController.ShowScreenMask(false);
    }

    /// <summary>
    /// GoDance goes to the park; GoFace clears the first-run flag and goes to Dress; Close clears
    /// the flag and marks the popup finished.
    /// </summary>
    private void OnTutorialButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        IGameUIButtonIdentifier ui = (IGameUIButtonIdentifier)pButton;
        switch (ui.ButtonId)
        {
            case GameButtonId.Tutorial_GoDance:
                HideTutorial();
                mGameMainController.ShowOrHideAppShelf(false);
                EnterGameScene(GameSceneId.Park);
                break;
            case GameButtonId.Tutorial_GoFace:
                HideTutorial();
                mData.IsFirstOpenGame = false;
                mGameMainController.ShowOrHideAppShelf(false);
                EnterGameScene(GameSceneId.Dress);
                break;
            case GameButtonId.Tutorial_Colse:
                HideTutorial();
                mData.IsFirstOpenGame = false;
                mPopupFinished = true;
                break;
            default:
                break;
        }
    }

    private void OnTutorialButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        pButton.Pressed = pIsDown;
    }
    #endregion

    /// <summary>
    /// Freezes scaled time while the app is out of focus, which also holds WaitForSeconds waits
    /// such as the 30-second invitation delay.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        Debug.LogWarning("OnApplicationFocus :" + focus);
        Time.timeScale = focus ? 1.0f : 0.0f;
    }
    /// <summary>
    /// A local flag captured by the lambda tracks the popup. The handler is attached before the
    /// popup opens and removed after it closes, then the coroutine waits until no screen popup is
    /// showing.
    /// </summary>
    IEnumerator showSelectPuppy()
    {
        bool pPopupIsProcessing = true;

        GameUISelectFaceButton.OnSelectFacePopupFinished pPopupClosed = () =>
        {
            pPopupIsProcessing = false;
        };

        mSelectFaceButton.onSelectFacePopupFinished += pPopupClosed;
        //顯示puppy 選擇視窗;		
        mSelectFaceButton.ShowSelectFacePopup();

        while (pPopupIsProcessing)
        {
            yield return new WaitForEndOfFrame();
        }
        mSelectFaceButton.onSelectFacePopupFinished -= pPopupClosed;
        while (mGameMainController.ScreenPopupIsShowing)
        {
            yield return new WaitForEndOfFrame();
        }

        yield break;
    }

    /// <summary>
    /// Opens the home popup and waits until its closing tween has finished.
    /// </summary>
    IEnumerator showFirstHomePopup()
    {
        showHomePopup();

        while (mHomePopupIsProcessing)
        {
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }

    /// <summary>
    /// When a rating popup is due, it is marked shown on both the controller and the data before it
    /// spawns. If loading fails, mRetausIsProcessing stays false and the wait loop ends at once.
    /// </summary>
    IEnumerator showRetaus()
    {
        if (mData.CanShowRetausPopup)
        {
            GameMainController.SharedController.mHaveShowedRateUs = true;
            GameData.SharedData.mRateusShowed = true;
            GameObject retausObj = Instantiate(Resources.Load("common_retaus")) as GameObject;
            if (retausObj != null)
            {
                mRetausIsProcessing = true;
                mGameRetaus = retausObj.GetComponent<GameRetaus>();
                mGameRetaus.onRetausProcessFinished += () =>
                {
                    mRetausIsProcessing = false;
                };
            }

            while (mRetausIsProcessing)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        yield return null;
        yield break;
    }

    /// <summary>
    /// When invitations are enabled and the player came from Main or this is the first run, it
    /// waits 30 s and then until other screen popups close before running the invitation popup.
    /// </summary>
    IEnumerator showRaceInvitation()
    {
        if (mInvitationController.IsInvitationEnable)
        {
            if (GameMainController.SharedController.PreSceneID == GameSceneId.Main || mData.IsFirstOpenGame)
            {
                //如果前一个场景是Main的话，延时30秒才开始检测国王出场.
                yield return new WaitForSeconds(30);
                //等待 retaus 打分界面完成.
                while (mGameMainController.ScreenPopupIsShowing)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            yield return StartCoroutine(mInvitationController.ShowPopup());
        }


        yield break;
    }

    /// <summary>
    /// Fixed scene-to-button table plus an empty button table for InitUI to fill.
    /// </summary>
    private void InitSceneDicts()
    {
        mSceneDicts = new Dictionary<GameSceneId, GameButtonId>();
        mSceneDicts.Add(GameSceneId.Bathroom, GameButtonId.Map_Home);
        mSceneDicts.Add(GameSceneId.Feed, GameButtonId.Map_Home);
        mSceneDicts.Add(GameSceneId.Bedroom, GameButtonId.Map_Home);
        mSceneDicts.Add(GameSceneId.Store, GameButtonId.Map_Store);
        mSceneDicts.Add(GameSceneId.Park, GameButtonId.Map_Park);
        mSceneDicts.Add(GameSceneId.Clinic, GameButtonId.Map_Clinic);
        mSceneDicts.Add(GameSceneId.Dress, GameButtonId.Map_Dressup);
        mSceneDicts.Add(GameSceneId.Race, GameButtonId.Map_Race);
		mSceneDicts.Add(GameSceneId.PaintGame, GameButtonId.Map_PaintGame);
		mButtonDicts = new Dictionary<GameButtonId, GameUISpriteIDButton>();
    }

    /// <summary>
    /// A purchase may unlock Photo or Clinic, so their lock sprites are refreshed.
    /// </summary>
    public override void OnStoreSuccessful()
    {
        UpdateButtonState();
    }

    private void UpdateButtonState()
    {
        bool isAllowShowPhotoScene = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Photo);
        ShowLockFlag(mButtonDicts[GameButtonId.Map_Photo], !isAllowShowPhotoScene);
        bool isAllowShowClinicScene = GameData.SharedData.IsSceneAllowEnter(GameSceneId.Clinic);
        ShowLockFlag(mButtonDicts[GameButtonId.Map_Clinic], !isAllowShowClinicScene);
    }

    #region Transition Annimation
    /// <summary>
    /// Returns the local position for the panel, at the given scale, that centres the button on
    /// screen, pulled back where needed so the background edge never goes past the screen edge.
    /// </summary>
    private Vector3 GetTransitionPos(GameUISpriteIDButton pButton, Vector3 targetScale)
    {
        if (pButton == null) { return Vector3.zero; }

        UIRoot mainUIRoot = GameObject.FindObjectOfType<UIRoot>();
        // Converts screen pixels to UI units: activeHeight 768 on a 1536 px tall screen gives 0.5,
        // so a 2048 px wide screen is 1024 UI units, half-sizes 512 by 384.
        float ratio = (float)mainUIRoot.activeHeight / (float)Screen.height;
        int screenHeight = Mathf.CeilToInt((float)Screen.height * ratio);
        int screenWidth = Mathf.CeilToInt(Screen.width * ratio);

        float uiHeight = screenHeight / 2f;
        float uiWidth = screenWidth / 2f;
        UITexture bgTexture = GameObject.Find("BackGround").GetComponent<UITexture>();
        float halfTextureWidth = bgTexture.width / 2f;
        float halfTextureHeight = bgTexture.height / 2f;

        Vector3 targetPosition = pButton.transform.localPosition;
        float xPosition = targetPosition.x;
        float yPosition = targetPosition.y;

        float scaleFactor = targetScale.x;
        int sign = 1;
        if (xPosition < 0)
        {
            sign = -1;
        }
        // With the 683 half-width background, a button at x 600 and scale 2 gives (683 - 600) * 2
        // = 166 < 512, so x becomes 683 - 512 / 2 = 427 and the right edge lands on the screen
        // edge.
        if (((halfTextureWidth - Mathf.Abs(xPosition)) * scaleFactor) < uiWidth)
        {
            targetPosition.x = (halfTextureWidth - uiWidth / scaleFactor) * sign;
        }
        sign = 1;
        if (yPosition < 0)
        {
            sign = -1;
        }
        if ((halfTextureHeight - Mathf.Abs(yPosition)) * scaleFactor < uiHeight)
        {
            targetPosition.y = (halfTextureHeight - uiHeight / scaleFactor) * sign;
        }

        // Negated and scaled: x 427 becomes -854, which moves the panel the opposite way by the
        // zoomed distance.
        targetPosition.Scale(targetScale * -1f);
        return targetPosition;
    }
    #endregion
}
