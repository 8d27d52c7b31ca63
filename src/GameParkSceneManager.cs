/*
 * Runs the park play scene, where a puppy character idles through random animation lists, reacts
 * to taps and drags on its body, and acts out toy routines when toy items are dragged from a UI
 * toolbar onto it. Init, InitContent and InitUI cache the character, shadow, toy controller and
 * UI, and hook the drag-drop and button events; the matching Clean methods undo that. PlayUpdate
 * cycles the idle clips and, once the status value reaches 100 while the puppy is idle, starts the
 * ending sequence that grants a gift and returns to the map. A drop on the puppy sets
 * pIsProgressing and starts StartToolEventProcess, which blocks other input until its fixed-length
 * animations finish. Each finished toy pays out stars through PlayStar from a per-toy budget. The
 * fields mPuppyStatus, pIsProgressing, pIsDragEnd and mStatusDuration are shared by the update
 * loop, the gesture handlers and the coroutines, so changing one path means checking the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;


[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameParkSceneManager : GameStatusSceneManagerBase
{
    /// <summary>
    /// False from a successful drag start until the release. If the release arrives while a toy
    /// routine runs, the release handler only sets this true, and the routine's last step restores
    /// the item because of it.
    /// </summary>
    private bool pIsDragEnd = true;

    /// <summary>
    /// The first tennis play and the first flying plate play always take animation branch 0 and
    /// clear these flags.
    /// </summary>
    private bool pIsFirstPlayTeniss = true;
    private bool pIsFirstPlyFlyPlate = true;
    /// <summary>
    /// The last branch picked for each toy. The starting value 10 lies outside the 0–1 range that
    /// Random.Range(0,2) returns, and the first play overwrites it with 0.
    /// </summary>
    private int mCurrTenissRandomValue = 10;
    private int mCurrFlyPlateRandomValue = 10;

    /// <summary>
    /// Play is set in PlayStart. None is set by PlayEnd and when the ending sequence begins.
    /// AllowUITouch accepts UI input only in Play, and OnDestroy reads this field to decide whether
    /// an invitation is still unspent.
    /// </summary>
    private enum PlayStatus
    {
        None = 0,
        Play,
        PlayingAni,
        Idle
    }
    private PlayStatus mPlayStatus;

    /// <summary>
    /// Idle is the only state in which PlayUpdate cycles idle clips and a tap on the body is
    /// accepted. Drags are accepted in Idle, Tapping and Touching. Playing covers toy routines and
    /// the water gun, and Ohter is set once the ending sequence begins, so idle cycling stops for
    /// good.
    /// </summary>
    private enum PuppyStatus//小狗
    {
        Idle = 0,
        Playing,
        Ohter,
        Tapping,
        Touching,
    }
    private PuppyStatus mPuppyStatus;
    /// <summary>
    /// The Time.time at which the next idle clip is queued. A value of 0 makes the next idle check
    /// queue a clip at once.
    /// </summary>
    private float mStatusDuration;


    private TallenorRoleIdleAnimationPlayer mTallenorAnimationPlayer;
    /// <summary>
    /// Static handle to the live manager. Awake clears it, and Init either claims it or destroys a
    /// second component.
    /// </summary>
    private static GameParkSceneManager parkShareController;
    private GameAnimPlayerController mCharacterAnimPlayerController;
    private GameObject mClinicToolsParentObj;
    private GameObject mClinicToolsShieldObj;
    private Camera mUICamera;
    private List<GameSceneSimpleAnimData> mCurIdleAnimDataList;
    private int mCurIdleIndex;
    private GameToysParentController mParkToyController;
    private Transform mPuppyPelvisTrans;
    private GameClinicTipController mTargetTipController;
    private TallenorSceneObjectShadow mPuppyShadow;

    public GameObject mGetGiftPrefab;
    public GameObject mFireWorkPrefab;
    private ParticleSystem mFinishedParitlce;

    /// <summary>
    /// Star budgets per toy. GetStarCount draws them down, and initStarCount puts each back to
    /// these same starting numbers after a payout.
    /// </summary>
    private int BalloonValue = 10;
    private int BigBallValue = 12;
    private int DropBoneValue = 8;
    private int FlyPlateValue = 10;
    private int KissVaule = 8;
    private int PaperBoxValue = 12;
    private int TenissBallValue = 10;
    private int WaterGunVaule = 16;

    private bool pIsDraged;
    // Set when a drag start has run the unlock check, so the press release does not run it again.
    private bool pIsDragStarted;
    /// <summary>
    /// Set while the water gun is held. PlayUpdate then replays the water audio each time
    /// pPlayWaterDuration passes.
    /// </summary>
    private bool pIsPlayingWater;
    private float pPlayWaterDuration;
    private int waterGunStarCount;
    /// <summary>
    /// Time the water gun drag began. The release awards stars only if the gun was held for more
    /// than one second after this.
    /// </summary>
    private float mEffectDuration;
    /// <summary>
    /// True while a toy routine runs. Taps, body drags, further drops and the release restore are
    /// held off until the routine clears it.
    /// </summary>
    private bool pIsProgressing;

    /// <summary>
    /// Set by a tap that raycasts onto a balloon-check toy. The balloon routine polls it to choose
    /// the burst ending, and then clears it.
    /// </summary>
    private bool pIsTappedBalloon;
    /// <summary>
    /// Count of repeated picks in a row for the tennis and flying plate random branches. It is used
    /// to force a change after repeats.
    /// </summary>
    private int mTenissRandomSameNum;
    private int mFlyPlateRandomSameNum;

    /// <summary>
    /// Clears the shared handle and stamps the water gun timer with the current time.
    /// </summary>
    private void Awake()
    {
        parkShareController = null;
        mEffectDuration = Time.time;
    }

    /// <summary>
    /// Adds Tap and Drag to the base class's valid gesture mask.
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag;
    }


    /// <summary>
    /// Only one instance may hold the shared handle. A later one removes its own component and
    /// skips the caching below.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        if (parkShareController != null)
        {
            Destroy(this);
            return;
        }
        parkShareController = this;
        mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
        mCharacterTrans = mGameMainController.SceneCharacterTrans;
        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
       
    }
    public static GameParkSceneManager ParkSharedController
    {
        get { return parkShareController; }
    }

    protected override void Clean()
    {
        base.Clean();
    }

    /// <summary>
    /// Takes over the character for this scene. It disables the default idle player, shrinks the
    /// capsule collider (center 0.28 up, height 0.6), stops the legacy Animation and adds a
    /// GameAnimPlayerController. CleanContent reverses each of these steps.
    /// </summary>
    protected override void InitContent()
    {
        base.InitContent();
        mTallenorAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
        mTallenorAnimationPlayer.enabled = false;
        CapsuleCollider pCapsuleCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();
        pCapsuleCollider.center = Vector3.up * 0.28f;
        pCapsuleCollider.height = 0.6f;
        mCharacterTrans.GetComponent<Animation>().Stop();
        mCharacterAnimPlayerController = mCharacterTrans.gameObject.AddComponent<GameAnimPlayerController>();
        mCharacterAnimPlayerController.InitAnimationCompoment(mCharacterTrans);
        mCharacterTrans.localEulerAngles = Vector3.zero;

        mPuppyStatus = PuppyStatus.Idle;
        mCurIdleAnimDataList = new List<GameSceneSimpleAnimData>();
        // Replaces the empty list just created. mCurIdleIndex still indexes into this new list
        // from its current value.
        mCurIdleAnimDataList = mData.ParkSceneIdleRandomAnimList();

        mParkToyController = FindObjectOfType<GameToysParentController>();
        // The pelvis height is what TapPuppyProgress reads to tell the standing pose from the
        // sitting pose.
        mPuppyPelvisTrans = GameObject.Find("puppy Pelvis").transform;

        mPuppyShadow = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
        // Makes the shadow follow the first child of the shadow's parent. CleanContent clears this
        // and re-centres the shadow.
        mPuppyShadow.followingRootTrans = mPuppyShadow.transform.parent.GetChild(0);

        mFinishedParitlce = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Undoes InitContent. It removes the added animation controller, re-enables the default idle
    /// player, and sets the character back to local origin with a 35 degree yaw turn and a collider
    /// of center 0.2, height 0.8. It then drops the cached scene references before the base
    /// cleanup.
    /// </summary>
    protected override void CleanContent()
    {
        if (mCharacterAnimPlayerController != null)
        {
            Destroy(mCharacterAnimPlayerController);
        }
        mTallenorAnimationPlayer.enabled = true;
        mPuppyShadow.followingRootTrans = null;
        mPuppyShadow.transform.localPosition = Vector3.zero;
        // The stop flag only nulls the character AudioSource's clip. It does nothing when music is
        // off or when the clip path is empty.
        PlayTargetAnimAudio(GameAudioClipType.Park_PlayWaterAudio,true,true);
        this.mCharacterTrans.localPosition = Vector3.zero;
        this.mCharacterTrans.localEulerAngles = -Vector3.up * 35f;
        CapsuleCollider pCapsuleCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();
        pCapsuleCollider.center = Vector3.up * 0.2f;
        pCapsuleCollider.height = 0.8f;
        mClinicToolsParentObj = null;
        mClinicToolsShieldObj = null;
        mUICamera = null;
        mCurIdleAnimDataList.Clear();
        mParkToyController = null;
        mPuppyPelvisTrans = null;
        mTargetTipController = null;
        mGetGiftPrefab = null;
        mFireWorkPrefab = null;
        mFinishedParitlce = null;
        base.CleanContent();
    }


    /// <summary>
    /// Subscribes every sprite button and drag-drop item under the UI root to this manager's
    /// handlers. CleanUI removes the same delegates.
    /// </summary>
    protected  override void InitUI()
    {
        base.InitUI();
        mUICamera = mUiRootTrans.GetComponentInParent<Camera>();
        GameUISpriteIDButton[] pButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton pButton in pButtons)
        {
            pButton.onWidgetClicked += OnSpriteButtonClicked;
            pButton.onWidgetPressed += OnSpriteButtonPressed;
        }
        GameUIDragDropItem[] pItem = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem pDItem in pItem)
        {
            pDItem.onDragDorpItemStart += OnItemDragDropItemStart;
            pDItem.onDragDorpItem += OnItemDragDorp;
            pDItem.onDragDorpItemRelease += OnItemDragDropRelease;

            // The press listener is assigned, not added, so it replaces any onPress already on the
            // item. CleanUI does not remove it.
            UIEventListener.Get(pDItem.gameObject).onPress = OnItemPressed;
        }

        mClinicToolsParentObj = GameObject.Find("UI - Obj - Foods");
        mClinicToolsShieldObj = GameObject.Find("ToolsShield");
        // The shield collider starts disabled. It is turned on only for the length of each
        // interaction.
        SetToolsShieldStatus(false);
        mTargetTipController = FindObjectOfType<GameClinicTipController>();

        mUiPromptPanel = GameObject.FindWithTag("UIPanel_FeedPrompt");
        // False means the toolbar counts as being at its lower position until
        // SlideToolBarArraw(true) runs.
        this.IsUpState = false;
    }

    protected  override void CleanUI()
    {
        GameUISpriteIDButton[] pButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton pButton in pButtons)
        {
            pButton.onWidgetClicked -= OnSpriteButtonClicked;
            pButton.onWidgetPressed -= OnSpriteButtonPressed;
        }
        GameUIDragDropItem[] pItem = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem pDItem in pItem)
        {
            pDItem.onDragDorpItemStart -= OnItemDragDropItemStart;
            pDItem.onDragDorpItem -= OnItemDragDorp;
            pDItem.onDragDorpItemRelease -= OnItemDragDropRelease;
        }
        base.CleanUI();
    }

    /// <summary>
    /// Subscribes to the ad reward refresh so lock states update when ads change. PlayEnd
    /// unsubscribes. The first UpdateButtonState call syncs every item's lock display.
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();
        TallenorAdRewardController.SharedController.RefreshRvEvent += UpdateButtonState;
        mPlayStatus = PlayStatus.Play;
        UpdateButtonState();
    }

    /// <summary>
    /// PlayEnd consumes the visit's invitation and clears the play status, so this consumes one
    /// only for a scene destroyed while still in play.
    /// </summary>
    void OnDestroy()
    {
        Debug.LogWarning("XXX ");
        if(mPlayStatus != PlayStatus.None && mData.InvitationRemainingTimes>0)
        {
            mData.InvitationAddRemainingTimes(-1);
        }
    }

    /// <summary>
    /// Drives the idle animation cycle and the water audio loop each frame.
    /// </summary>
    protected override void PlayUpdate()
    {
        base.PlayUpdate();
        switch (mPuppyStatus)
        {
            case PuppyStatus.Idle:
                if (mStatusDuration < Time.time)
                {
                    // When the current clip's time is up, plays the entry's audio and queues its
                    // clip, then schedules the next switch at now plus that clip's length. For
                    // example, a 2.5 s clip queued at t=10 sets the next switch to 12.5. After the
                    // last entry, the index wraps to 0 and a fresh random list is fetched.
                    PlayTargetAnimAudio(mCurIdleAnimDataList[mCurIdleIndex].TargetAudionName);
                    mCharacterTrans.GetComponent<Animation>().CrossFadeQueued( mCurIdleAnimDataList[mCurIdleIndex].TargetAnimName);
                    mStatusDuration = Time.time + mCharacterTrans.GetComponent<Animation>()[mCurIdleAnimDataList[mCurIdleIndex].TargetAnimName].length;
                    mCurIdleIndex++;
                    if (mCurIdleIndex == mCurIdleAnimDataList.Count)
                    {
                        mCurIdleIndex = 0;
                        mCurIdleAnimDataList = mData.ParkSceneIdleRandomAnimList();
                    }
                }
                // The end check runs only in the Idle branch, so a toy routine that pushes the
                // value to 100 finishes before the ending starts. Setting None and Ohter makes
                // this fire only once, and the equality test needs exactly 100.
                if (mPlayStatus == PlayStatus.Play && mCurStatusValue == 100)
                {
                    mPlayStatus = PlayStatus.None;
                    mPuppyStatus = PuppyStatus.Ohter;
                    StartCoroutine(HidePrompt());
                    AllowShowPrompt = false;
                    StartCoroutine(StartEndGameProgress());
                }
                break;
            case PuppyStatus.Playing:
                break;
            case PuppyStatus.Ohter:

                break;
            case PuppyStatus.Tapping:
                break;
            case PuppyStatus.Touching:
                break;
            default:
                break;
        }
        // While the water gun is held, the water audio restarts each time one length of the play07
        // clip has passed. Drag start sets the timer to 0, so the first play happens on the next
        // frame.
        if (pIsPlayingWater)
        {
            if (pPlayWaterDuration < Time.time)
            {
                PlayTargetAnimAudio(GameAudioClipType.Park_PlayWaterAudio);
                pPlayWaterDuration = Time.time + mCharacterTrans.GetComponent<Animation>()["play07"].length;
            }
        }
    }

    /// <summary>
    /// Spends one invitation if any remain. Setting None here stops OnDestroy from spending
    /// another. Any open mini store or store is closed through its back handler before the base
    /// ends play.
    /// </summary>
    protected override void PlayEnd()
    {
        if(mData.InvitationRemainingTimes>0)
        {
            mData.InvitationAddRemainingTimes(-1);
        }
        TallenorAdRewardController.SharedController.RefreshRvEvent -= UpdateButtonState;
        mPlayStatus = PlayStatus.None;
        GameMiniStoreManager pMiniStore = FindObjectOfType<GameMiniStoreManager>();
        if (pMiniStore != null)
        {
            pMiniStore.ProcessBackEvent();
        }
        GameStoreManager pStore = FindObjectOfType<GameStoreManager>();
        if (pStore != null)
        {
            pStore.ProcessBackEvent();
        }
        base.PlayEnd();
    }

    /// <summary>
    /// Back presses not handled by the base schedule a switch to the map and end play. The method
    /// therefore always reports the event as handled.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }
        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
        return true;
    }

    /// <summary>
    /// Raycasts from the current mouse position, not the gesture's own position. A hit on a toy
    /// marked as balloon check only sets the balloon flag. A hit on the character root starts the
    /// tap reaction only when no toy routine runs and the puppy is idle. After the base, the method
    /// always returns false.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
        Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(pRay, out hit))
        {
            GameParkToyItemType pTempType = hit.transform.GetComponent<GameParkToyItemType>();
            if (pTempType != null)
            {
                ParkToyItemType type = pTempType.selfItemType;
                if (type == ParkToyItemType.Park_BalloonCheck)
                {
                    pIsTappedBalloon = true;
                }

            }
            else
            {
                if (pIsProgressing)
                {
                    return false;
                }
                if (mPuppyStatus != PuppyStatus.Idle)
                {
                    return false;
                }
                if (hit.transform.tag == "Scene_Character_Root")
                {
                    StartCoroutine(TapPuppyProgress(hit.point));
                }
            }          
        }
        return false;
    }

    /// <summary>
    /// Only the Started phase acts, and only when a ray from the pointer hits the character root.
    /// TouchingPuppyProgress then follows the same gesture object's phase by itself.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }
        if (mPuppyStatus != PuppyStatus.Idle && mPuppyStatus != PuppyStatus.Tapping && mPuppyStatus != PuppyStatus.Touching)
        {
            return false;
        }
        if (pIsProgressing)
        {
            return false;
        }
        Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                RaycastHit hit;
                if (Physics.Raycast(pRay, out hit))
                {
                    if (hit.transform.tag == "Scene_Character_Root")
                    {
                       StartCoroutine(TouchingPuppyProgress(pDragGesture));
                    }
                }
                break;
            case ContinuousGesturePhase.Updated:
                break;
            case ContinuousGesturePhase.Ended:
                break;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// The shield is on for the whole reaction. Status Tapping keeps PlayUpdate from cycling idle
    /// clips and blocks further taps.
    /// </summary>
    IEnumerator TapPuppyProgress(Vector3 pHitPos)
    {
        SetToolsShieldStatus(true);

        mPuppyStatus = PuppyStatus.Tapping;
        // A pelvis higher than 0.15 is treated as standing. There, a hit point above 0.27 plays
        // interaction01 for 1 s, and a lower hit plays interaction02 for 1.333 s. Otherwise the
        // sitting reaction interaction04 plays for 2.667 s. The waits are fixed and do not read
        // the clip lengths.
        if (mPuppyPelvisTrans.position.y > 0.15f)
        {
            if (pHitPos.y > 0.27f)
            {
                mCharacterTrans.GetComponent<Animation>().CrossFade("interaction01",0.1f);
                PlayTargetAnimAudio(GameAudioClipType.Park_TapHeadAudio);
                yield return new WaitForSeconds(1f);
            }else
            {
                PlayTargetAnimAudio(GameAudioClipType.Park_StandTapBodyAudio);
                mCharacterTrans.GetComponent<Animation>().CrossFade("interaction02",0.1f);
                yield return new WaitForSeconds(1.333f);
            }
            mCharacterTrans.GetComponent<Animation>().CrossFade("Standby",0.1f);
            yield return new WaitForSeconds(0.2f);
            // Index 0 follows the standing reaction and index 1 follows the sitting one.
            // ResetPuppyIdleStatus passes it to the game data before fetching the next idle list.
            ResetPuppyIdleStatus(0);
        }else
        {
            mCharacterTrans.GetComponent<Animation>().CrossFade("interaction04",0.1f);
            PlayTargetAnimAudio(GameAudioClipType.Park_SeatTapBodyAudio);
            yield return new WaitForSeconds(2.667f);
            mCharacterTrans.GetComponent<Animation>().CrossFade("Seat",0.1f);
            yield return new WaitForSeconds(0.2f);
            ResetPuppyIdleStatus(1);
        }

        SetToolsShieldStatus(false);
        yield break;
    }

    /// <summary>
    /// Polls the drag gesture once per frame until its phase is Ended. While the pointer stays on
    /// the character root, interaction03 restarts every 3.933 s. When the pointer leaves, Standby
    /// plays once, and after 0.1 s the idle list cycles here the same way PlayUpdate does, because
    /// status Touching keeps PlayUpdate's idle branch from running.
    /// </summary>
    IEnumerator TouchingPuppyProgress(DragGesture pTempDragGesture)
    {
        mPuppyStatus = PuppyStatus.Touching;
        SetToolsShieldStatus(true);
        // The stop flag clears any clip left on the character's AudioSource before touching
        // begins.
        PlayTargetAnimAudio(GameAudioClipType.Park_TouchPuppyAudio,false,true);
        bool pIsStand = false;
        mStatusDuration = 0;
        float pTempTime = 0;
        bool pIsStartDragging = true;
        while (pIsStartDragging)
        {
            switch (pTempDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    break;
                case ContinuousGesturePhase.Updated:
                    Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(pRay, out hit))
                    {
                        if (hit.transform.tag == "Scene_Character_Root")
                        {
                            // pTempTime keeps interaction03 from restarting every frame. Resetting
                            // mStatusDuration and pIsStand means that leaving the body again
                            // replays Standby first.
                            if (pTempTime < Time.time)
                            {
                                mCharacterTrans.GetComponent<Animation>().CrossFade("interaction03",0.1f);
                                PlayTargetAnimAudio(GameAudioClipType.Park_TouchPuppyAudio);
                                pTempTime = Time.time + 3.933f;
                                mStatusDuration = 0;
                                pIsStand = false;
                            }
                        }else
                        {
                            // pIsStand makes the Standby fade and audio stop run once per exit.
                            // For example, leaving at t=10 schedules the first idle clip at 10.1.
                            if (!pIsStand)
                            {
                                PlayTargetAnimAudio(GameAudioClipType.Park_TouchPuppyAudio,false,true);
                                mCharacterTrans.GetComponent<Animation>().CrossFade("Standby",0.1f);
                                pIsStand = true;
                                mStatusDuration = Time.time + 0.1f;
                                pTempTime = 0;
                            }
                            if (mStatusDuration < Time.time)
                            {
                                pTempTime = 0;
                                mCharacterTrans.GetComponent<Animation>().CrossFadeQueued( mCurIdleAnimDataList[mCurIdleIndex].TargetAnimName);
                                mStatusDuration = Time.time + mCharacterTrans.GetComponent<Animation>()[mCurIdleAnimDataList[mCurIdleIndex].TargetAnimName].length;
                                mCurIdleIndex++;
                                if (mCurIdleIndex == mCurIdleAnimDataList.Count)
                                {
                                    mCurIdleIndex = 0;
                                    mCurIdleAnimDataList = mData.ParkSceneIdleRandomAnimList();
                                }
                            }
                        }
                    }else
                    {
                        Debug.LogWarning("aaaaaaa");
                    }
                    break;
                // Ending the gesture exits the loop after this frame's yield. The puppy then
                // returns to Standby and the idle state with index 0.
                case ContinuousGesturePhase.Ended:
                    pIsStartDragging = false;
                    PlayTargetAnimAudio(GameAudioClipType.Park_TouchPuppyAudio,false,true);
                    break;
                default:
                    break;
            }
            yield return new WaitForEndOfFrame();
        }
        mCharacterTrans.GetComponent<Animation>().CrossFade("Standby",0.1f);
        yield return new WaitForSeconds(0.2f);
        ResetPuppyIdleStatus(0);
        SetToolsShieldStatus(false);
        yield break;
    }

    private bool IsDragNearCharacter()
    {
        Vector3 screenPos = mMainCamera.WorldToScreenPoint(mCharacterRootTrans.position);
        return Mathf.Abs(UICamera.currentTouch.pos.x - screenPos.x)<100f;
    }

    /// <summary>
    /// Common_Effect slides the toolbar up and Common_Scene_Down slides it down. The paint game
    /// button records the park as the scene to return to, logs a click event, switches scenes and
    /// ends play. Any other button falls through to the base.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool pIsProcessed = true;
        GameButtonId pTempId = pButton.ButtonId;
        switch (pTempId)
        {
                case GameButtonId.Common_Effect:
                    SlideToolBarArraw(true);
                    break;
                case GameButtonId.Common_Scene_Down:
                    SlideToolBarArraw(false);
                    break;
                case GameButtonId.Map_PaintGame:
                    Dictionary<string , object> pClickEvent = new Dictionary<string , object>();
					pClickEvent.Add("Click","Click");
					TallenorAdRewardController.SharedController.ActivitiesNumberCount("Park_Click_Painting",pClickEvent);
			
			        GameData.SharedData.targetSceneIdToPainting = GameSceneId.Park;
			        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.PaintGame);
			        PlayEnd();
                    break;
            default:
                pIsProcessed = false;
                break;
        }

        if (!pIsProcessed)
        {
            pIsProcessed = base.ProcessButtonClick(pButton);
        }
        return pIsProcessed;
    }

    /// <summary>
    /// UI input is accepted only while play is active and the base also allows it.
    /// </summary>
    protected override bool AllowUITouch
    {
        get
        {
            return mPlayStatus == PlayStatus.Play && base.AllowUITouch;
        }
    }
    protected virtual void OnSpriteButtonDragStart(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (!AllowUITouch)
        {
            return;
        }
        Vector2 pCurPos = UICamera.currentTouch.pos;
    }

    protected virtual void OnSpriteButtonDrag(GameObject[] pObjs, Dictionary<GameObject, string[]> pAnis)
    {
        if (!AllowUITouch)
        {
            return;
        }
    }

    protected virtual void OnSpriteButtonDragEnd(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (!AllowUITouch)
        {
            return;
        }
    }
    /// <summary>
    /// The press half enlarges the item to 1.1 and shows finger tips. The water gun uses the
    /// one-shot tip and other items use the repeating tip. Locked items stop after the enlarge,
    /// with no tips shown.
    /// </summary>
    protected void OnItemPressed(GameObject pObj, bool pIsPress)
    {
        TweenRotation pRotation = pObj.GetComponent<TweenRotation>();
        if (pRotation != null)
        {
            pRotation.enabled = false;
            pRotation.transform.Rotate(Vector3.zero);
        }
        GameUIDragDropItem pItem = pObj.GetComponent<GameUIDragDropItem>();

        if (pIsPress)
        {
            pItem.transform.localScale = Vector3.one*1.1f;


            GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
            if(pFeedData != null && pFeedData.isLock)
            {
                //ignore
                return;
            }
            if (pItem.SelfToolTipController != null && pItem.SelfToolTipController.enabled)
            {
                pItem.SelfToolTipController.ShowOrStopTips(true);
            }
            if (pItem.mItemId == GameItemId.Park_WaterGun)
            {
                mTargetTipController.StartOnceFingerTip(pObj.transform.position);
            }
            else
            {
                mTargetTipController.StartFingerTip(pObj.transform.position);
            }

            mTargetTipController.ShowOrStopTips(true);
        }
        else
        {
            // A release without a drag and without a running routine shrinks the item back. If no
            // drag start already ran the lock check, the check runs here, so tapping a locked item
            // opens its ad or store path.
            if (!pIsProgressing)
            {
                if (!pIsDraged)
                {
                    pItem.transform.localScale = Vector3.one;
                    if (!pIsDragStarted) isButtonEnable(pItem);
                }
            }

            if (pItem.SelfToolTipController != null && pItem.SelfToolTipController.enabled)
            {
                pItem.SelfToolTipController.ShowOrStopTips(false);
            }
            mTargetTipController.ShowOrStopTips(false);
            // Both drag flags are cleared on every release, so each press starts fresh.
            pIsDraged = false;
            pIsDragStarted = false;
        }
    }
    /// <summary>
    /// pIsDragStarted is set before the lock check so the later press release does not run the
    /// check a second time. Locked items get their drag stopped by isButtonEnable and nothing else
    /// happens.
    /// </summary>
    protected void OnItemDragDropItemStart(GameUIDragDropItem pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        pIsDragStarted = true;
        if (!isButtonEnable(pItem))
        {
            //ignore
            return;
        }

        pIsDraged = true;
        // The item's own collider is disabled and the shield enabled for the drag. The item is
        // raised in UI depth so it draws above the toolbar. The release or the toy routine's tail
        // undoes all three.
        pItem.GetComponent<Collider>().enabled = false;
        SetToolsShieldStatus(true);
        pItem.SelfChangeUIDepth.ChangeUIDepth(true);
        pIsDragEnd = false;
        switch (pItem.mItemId)
        {
            // The water gun starts at once, unlike the other toys that wait for a drop on the
            // puppy. Its sprite is blanked because the 3D gun follows the finger instead. The
            // puppy loops play07 and the looping water effect audio starts.
            case GameItemId.Park_WaterGun:
                pItem.SelfUISprite.spriteName = string.Empty;
                this.mCharacterTrans.GetComponent<Animation>()["play07"].wrapMode = WrapMode.Loop;
                mCharacterTrans.GetComponent<Animation>().CrossFade("play07",0.1f);
                mPuppyStatus = PuppyStatus.Playing;
                PlayTargetEffectAudio(GameAudioClipType.Park_WaterGunWaterAudio,true);
                pIsPlayingWater = true;
                pPlayWaterDuration = 0;
                mEffectDuration = Time.time;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Called for each drag update. It is ignored while a routine runs or while the item's mission
    /// status is 2. The item's UI position goes through the UI camera to screen space, and then a
    /// ray is cast from the main camera. Setting pIsProgressing before starting the routine keeps
    /// later updates from starting it twice.
    /// </summary>
    protected void OnItemDragDorp(GameUIDragDropItem pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (pIsProgressing)
        {
            return;
        }

        if (pItem.SelfMessionStatus == 2)
        {
            return;
        }

        StartCoroutine(HidePrompt());
        AllowShowPrompt = false;
        mCurSelectItem = pItem;
        Vector3 pScreenPos = mUICamera.WorldToScreenPoint(pItem.transform.position);
        Ray pRay = mMainCamera.ScreenPointToRay(pScreenPos);
        switch (pItem.mItemId)
        {
            case GameItemId.Park_Balloon:
                RaycastHit hit;
                if (Physics.Raycast(pRay, out hit))
                {
                    if (hit.transform.tag == "Scene_Character_Root")
                    {
                        pIsProgressing = true;
                        pItem.IsCollision = true;
                        StartCoroutine(StartToolEventProcess(pItem));
                    }
                }
                break;
            case GameItemId.Park_WaterGun:
                // Places the 3D water gun one unit in front of Camera.main under the touch point.
                // It then turns the gun toward the world origin on the horizontal plane and tilts
                // it back 10 degrees. For example, a point at (2,1,3) is flattened to (2,0,3), and
                // the gun looks along (-2,0,-3).
                Vector3 temppos= Camera.main.ScreenToWorldPoint(new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 1));
                mParkToyController.GetTargetToyObj(pItem.mItemId).transform.position = temppos;
                temppos.y =0;
                mParkToyController.GetTargetToyObj(pItem.mItemId).transform.rotation = Quaternion.LookRotation(Vector3.zero-temppos);
                mParkToyController.GetTargetToyObj(pItem.mItemId).transform.localEulerAngles -= Vector3.right * 10f;
                break;
            case GameItemId.Park_PaperBox:
                RaycastHit hit2;
                if (Physics.Raycast(pRay, out hit2))
                {
                    if (hit2.transform.tag == "Scene_Character_Root")
                    {
                        pIsProgressing = true;
                        pItem.IsCollision = true;
                        StartCoroutine(StartToolEventProcess(pItem));
                    }
                }
                break;
            case GameItemId.Park_Kiss:
                RaycastHit hit3;
                if (Physics.Raycast(pRay, out hit3))
                {
                    if (hit3.transform.tag == "Scene_Character_Root")
                    {
                        pIsProgressing = true;
                        pItem.IsCollision = true;
                        StartCoroutine(StartToolEventProcess(pItem));
                    }
                }
                break;
            case GameItemId.Park_TenissBall:
                RaycastHit hit4;
                if (Physics.Raycast(pRay, out hit4))
                {
                    if (hit4.transform.tag == "Scene_Character_Root")
                    {
                        pIsProgressing = true;
                        pItem.IsCollision = true;
                        StartCoroutine(StartToolEventProcess(pItem));
                    }
                }
                break;
            case GameItemId.Park_FlyPlate:
                RaycastHit hit5;
                if (Physics.Raycast(pRay, out hit5))
                {
                    if (hit5.transform.tag == "Scene_Character_Root")
                    {
                        pIsProgressing = true;
                        pItem.IsCollision = true;
                        StartCoroutine(StartToolEventProcess(pItem));
                    }
                }
                break;
            case GameItemId.Park_DropBone:
                RaycastHit hit6;
                if (Physics.Raycast(pRay, out hit6))
                {
                    if (hit6.transform.tag == "Scene_Character_Root")
                    {
                        pIsProgressing = true;
                        pItem.IsCollision = true;
                        StartCoroutine(StartToolEventProcess(pItem));
                    }
                }
                break;
            case GameItemId.Park_BigBall:
                RaycastHit hit7;
                if (Physics.Raycast(pRay, out hit7))
                {
                    if (hit7.transform.tag == "Scene_Character_Root")
                    {
                        pIsProgressing = true;
                        pItem.IsCollision = true;
                        StartCoroutine(StartToolEventProcess(pItem));
                    }
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// While a toy routine runs, the release only records itself in pIsDragEnd and leaves the item
    /// to the routine's tail. Otherwise the item's scale, collider, depth and collision are
    /// restored and it snaps back at once.
    /// </summary>
    protected void OnItemDragDropRelease(GameUIDragDropItem pItem)
    {
        if (pIsProgressing)
        {
            pIsDragEnd = true;
            return;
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
            case GameItemId.Park_WaterGun:
                // Stars are paid only if the gun was held for more than one second. For example, a
                // drag begun at t=5 pays if it is released after t=6.
                if (mEffectDuration+ 1f < Time.time)
                {
                    mFinishedParitlce.Play();
                    PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio);
                    StartCoroutine(PlayStar(pItem.mItemId));
                }
                waterGunStarCount = 0;
                pItem.SelfUISprite.spriteName = "puppy_play_btn_shuiqiang";
                // The 3D gun is parked 10 units below its parent. The button reappears by scaling
                // from 0.01 to 1 over 0.3 s. Both water sounds are cleared before the puppy
                // returns to idle.
                mParkToyController.GetTargetToyObj(pItem.mItemId).transform.localPosition = Vector3.down * 10f;
                pItem.transform.localPosition = Vector3.zero;
                pItem.transform.localScale = Vector3.one * 0.01f;
                iTween.ScaleTo(pItem.gameObject,iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
                mCharacterTrans.GetComponent<Animation>().CrossFade("Standby",0.1f);
                PlayTargetEffectAudio(GameAudioClipType.Park_WaterGunWaterAudio,true,true);
                PlayTargetAnimAudio(GameAudioClipType.Park_PlayWaterAudio,true,true);

                ResetPuppyIdleStatus(0);
                pIsPlayingWater = false;
                
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Puts the played toy's star budget back to the same starting number its field begins with.
    /// PlayStar calls this once a payout has drained the budget.
    /// </summary>
    private void initStarCount(GameUIDragDropItem pItem)
    {
        switch (pItem.mItemId)
        {
            case GameItemId.Park_Balloon:
                BalloonValue = 10;
                break;
            case GameItemId.Park_WaterGun:
                WaterGunVaule = 16;
                break;
            case GameItemId.Park_PaperBox:
                PaperBoxValue = 12;
                break;
            case GameItemId.Park_Kiss:
                KissVaule = 8;
                break;
            case GameItemId.Park_TenissBall:
                TenissBallValue = 10;
                break;
            case GameItemId.Park_FlyPlate:
                FlyPlateValue = 10;
                break;
            case GameItemId.Park_DropBone:
                DropBoneValue = 8;
                break;
            case GameItemId.Park_BigBall:
                BigBallValue = 12;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Enables or disables the shield object's collider. Callers turn it on when an interaction
    /// begins and off when it ends.
    /// </summary>
    public void SetToolsShieldStatus(bool pIsActive)
    {
        mClinicToolsShieldObj.GetComponent<Collider>().enabled = pIsActive;
    }
    private bool IsUpState { get; set; }
    /// <summary>
    /// Moves the toolbar to local height 768 when going up, or back to zero when going down, over
    /// 0.4 s. MoveToButton waits that same 0.4 s.
    /// </summary>
    public void SlideToolBarArraw(bool pIsUp)
    {
        this.IsUpState = !pIsUp;
        if (pIsUp)
        {
            IsUpState = true;
            iTween.MoveTo(mClinicToolsParentObj,iTween.Hash("position",Vector3.up*768f,"islocal",true,"time",0.4f,"easetype",iTween.EaseType.easeOutBack));

        }else
        {
            IsUpState = false;
            iTween.MoveTo(mClinicToolsParentObj,iTween.Hash("position",Vector3.zero,"islocal",true,"time",0.4f,"easetype",iTween.EaseType.easeOutBack));
        }
    }

    /// <summary>
    /// Plays out one toy on the puppy. Each case blanks the button sprite, shows the toy at its
    /// local origin, runs the toy and puppy animations for fixed times, then hides the toy 10 units
    /// down. It then resets idle, clears pIsProgressing and scales the button back in with its
    /// sprite restored. Every path then pays stars.
    /// </summary>
    IEnumerator StartToolEventProcess(GameUIDragDropItem pToolItem)
    {
        mTargetTipController.ShowOrStopTips(false);
        switch (pToolItem.mItemId)
        {
            case GameItemId.Park_Balloon:
                pToolItem.SelfUISprite.spriteName = string.Empty;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.zero;
                mParkToyController.CreatNewBalloon();

                mPuppyStatus = PuppyStatus.Playing;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).GetComponent<Animation>().Play();
                mCharacterTrans.GetComponent<Animation>().CrossFade("play06",0.1f);
                PlayTargetAnimAudio(GameAudioClipType.Park_PlayBalloonAudio);
                // The balloon waits up to 5 s, checking each frame for a tap on it. A tap switches
                // to the burst animations for 3.334 s. Without a tap the balloon simply times out.
                // Either way the spawned balloon is destroyed afterwards.
                float pTime = Time.time + 5f;
                while (pTime > Time.time)
                {
                    yield return new WaitForEndOfFrame();
                    if (pIsTappedBalloon)
                    {
                        break;
                    }
                }
                if (pIsTappedBalloon)
                {
                    mParkToyController.GetTargetToyObj(pToolItem.mItemId).GetComponent<Animation>().Stop();
                    GameParkToyItemType pBalloonType = mParkToyController.GetTargetToyObj(pToolItem.mItemId).GetComponentInChildren<GameParkToyItemType>();
                    pBalloonType.targetChildAnim.Play();
                    PlayTargetEffectAudio(GameAudioClipType.Park_BalloonExpAudio);
                    mCharacterTrans.GetComponent<Animation>().CrossFade("play06b",0.1f);
                    PlayTargetAnimAudio(GameAudioClipType.Park_PlayBalloonExpAudio);
                    yield return new WaitForSeconds(3.334f);
                    mParkToyController.GetTargetToyObj(pToolItem.mItemId).GetComponent<Animation>().Rewind();
                    pIsTappedBalloon = false;
                }
                mParkToyController.DestroyBornedBalloon();
                ResetPuppyIdleStatus(0);
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.down * 10f;
                pIsProgressing = false;
                pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
                pToolItem.transform.localPosition = Vector3.zero;
                pToolItem.SelfUISprite.spriteName = "puppy_play_btn_qiqiu";
                pToolItem.transform.localScale = Vector3.one;
                iTween.ScaleFrom(pToolItem.gameObject,iTween.Hash("scale",Vector3.one*0.01f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));

                break;

            case GameItemId.Park_PaperBox:
                pToolItem.SelfUISprite.spriteName = string.Empty;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.zero;
                mPuppyStatus = PuppyStatus.Playing;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).GetComponent<Animation>().Play();
                mCharacterTrans.GetComponent<Animation>().CrossFade("play03",0.1f);
                PlayTargetAnimAudio(GameAudioClipType.Park_PlayPaperBoxAudio);

                yield return new WaitForSeconds(6.933f);
                ResetPuppyIdleStatus(0);
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.down * 10f;
                pIsProgressing = false;
                pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);           
                pToolItem.transform.localPosition = Vector3.zero;
                pToolItem.SelfUISprite.spriteName = "puppy_play_btn_xiangzi";
                pToolItem.transform.localScale = Vector3.one;
                iTween.ScaleFrom(pToolItem.gameObject,iTween.Hash("scale",Vector3.one*0.01f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
                break;
            case GameItemId.Park_Kiss:
                pToolItem.SelfUISprite.spriteName = string.Empty;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.zero;
                mPuppyStatus = PuppyStatus.Playing;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).GetComponent<Animation>().Play();
                PlayTargetEffectAudio(GameAudioClipType.Park_KissOutAudio);
                mCharacterTrans.GetComponent<Animation>().CrossFade("play04",0.1f);
                PlayTargetAnimAudio(GameAudioClipType.Park_PlayKissAudio);

                yield return new WaitForSeconds(4.267f);
                ResetPuppyIdleStatus(0);
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.down * 10f;
                pIsProgressing = false;
                pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
                pToolItem.transform.localPosition = Vector3.zero;
               
                pToolItem.SelfUISprite.spriteName = "puppy_play_btn_zui";
                pToolItem.transform.localScale = Vector3.one;
                iTween.ScaleFrom(pToolItem.gameObject,iTween.Hash("scale",Vector3.one*0.01f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
                break;
            case GameItemId.Park_TenissBall:
                    pToolItem.SelfUISprite.spriteName = string.Empty;
                    mPuppyStatus = PuppyStatus.Playing;
                    // Picks branch 0 or 1. The first play forces 0 with a count of 1. Later, a
                    // count of 2 forces a reroll until the pick differs and resets the count. A
                    // different pick resets the count, and a repeat adds one. For example, the
                    // first plays go 0 (count 1), then 0 (count 2), and the third is forced to 1.
                    int pRandomTypeIndex = Random.Range(0,2);
                    if(pIsFirstPlayTeniss)
                    {
                        pRandomTypeIndex = 0;
                        pIsFirstPlayTeniss = false;
                        mCurrTenissRandomValue = pRandomTypeIndex;
                        mTenissRandomSameNum ++;
                    }else{
                            if(mTenissRandomSameNum ==2)//已经有连续次数为2次
                            {
                                while(mCurrTenissRandomValue == pRandomTypeIndex){
                                        pRandomTypeIndex = Random.Range(0,2);
                                }

                                mTenissRandomSameNum = 0;
                                mCurrTenissRandomValue = pRandomTypeIndex;
                            }else{
                                if(mCurrTenissRandomValue != pRandomTypeIndex)//一个连续
                                {
                                    mTenissRandomSameNum = 0;
                                    mCurrTenissRandomValue = pRandomTypeIndex;
                                }else{
                                    mTenissRandomSameNum++;
                                    mCurrTenissRandomValue = pRandomTypeIndex;
                                }
                            }
                    }

                    // Branch 0 runs three staged toy objects: throw for 2.334 s, catch for 1.667 s
                    // with the main camera moved to the path object and aimed at the focus, and
                    // return for 4.6 s. The camera is then restored from the values saved here.
                    // Branch 1 runs the fourth object with the dizzy clip for 6.833 s.
                    if (pRandomTypeIndex == 0)
                    {
                        Vector3 pTenissCameRecordPos = mMainCamera.transform.position;
                        Vector3 pTenissCameRecordEulr = mMainCamera.transform.localEulerAngles;
                        mParkToyController.targetTenissObjs[0].transform.localPosition = -Vector3.up*0.0523349f;
                        mParkToyController.targetTenissObjs[0].GetComponent<Animation>().Play();
                        PlayTargetEffectAudio(GameAudioClipType.Park_TenissOutAudio);
                        mCharacterTrans.GetComponent<Animation>().CrossFade("play08a",0.1f);
                        PlayTargetAnimAudio(GameAudioClipType.Park_PlayFlyPlateAndTenissReadyAudio);
                        yield return new WaitForSeconds(2.334f);
                        mParkToyController.targetTenissObjs[0].transform.localPosition = Vector3.down * 10f;
                        mParkToyController.targetTenissObjs[1].transform.localPosition = Vector3.zero;
                        mParkToyController.targetTenissObjs[1].GetComponent<Animation>().Play();
                        mParkToyController.cameraTenissPath.transform.parent.localPosition = Vector3.zero;
                        mMainCamera.transform.position = mParkToyController.cameraTenissPath.transform.position;
                        mMainCamera.transform.LookAt(mParkToyController.cameraTenissFocus.transform);
                        mCharacterTrans.GetComponent<Animation>().CrossFade("play08b",0.1f);
                        PlayTargetAnimAudio(GameAudioClipType.Park_PlatFlyPlateAndTenissGetAudio);
                        yield return new WaitForSeconds(1.667f);
                        mMainCamera.transform.position = pTenissCameRecordPos;
                        mMainCamera.transform.localEulerAngles = pTenissCameRecordEulr;
                        mParkToyController.targetTenissObjs[1].transform.localPosition = Vector3.down * 10f;
                        mParkToyController.targetTenissObjs[2].transform.localPosition = Vector3.zero;
                        mParkToyController.targetTenissObjs[2].GetComponent<Animation>().Play();
                        mCharacterTrans.GetComponent<Animation>().CrossFade("play08c",0.1f);
                        PlayTargetAnimAudio(GameAudioClipType.Park_PlatFlyPlateAndTenissBackAudio);
                        yield return new WaitForSeconds(4.6f);
                        mParkToyController.targetTenissObjs[2].transform.localPosition = Vector3.down * 10f;
                        mCharacterTrans.localEulerAngles = Vector3.zero;
                    }else
                    {
                        PlayTargetAnimAudio(GameAudioClipType.Park_HitPuppyHead);
                        mParkToyController.targetTenissObjs[3].transform.localPosition = Vector3.zero;
                        mParkToyController.targetTenissObjs[3].GetComponent<Animation>().Play();
                        mCharacterTrans.GetComponent<Animation>().CrossFade("play0208dizzy",0.1f);
                        yield return new WaitForSeconds(6.833f);
                        mParkToyController.targetTenissObjs[3].transform.localPosition = Vector3.down * 10f;
                    }
                    ResetPuppyIdleStatus(0);
                    // The third staged object is hidden again after both branches, so it is down
                    // even when branch 1 ran.
                    mParkToyController.targetTenissObjs[2].transform.localPosition = Vector3.down * 10f;
                    pIsProgressing = false;
                    pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
                    pToolItem.transform.localPosition = Vector3.zero;
                    pToolItem.SelfUISprite.spriteName = "puppy_play_btn_bangqiu";
                    pToolItem.transform.localScale = Vector3.one;
                    iTween.ScaleFrom(pToolItem.gameObject,iTween.Hash("scale",Vector3.one*0.01f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
                break;
            case GameItemId.Park_FlyPlate:
                    pToolItem.SelfUISprite.spriteName = string.Empty;
                    mPuppyStatus = PuppyStatus.Playing;       
                    
                    // Uses the same run-limiting rule as tennis, with its own counter and last
                    // value. No more than two repeats of a branch follow one another before a
                    // change is forced.
                    int pRandomIndex = Random.Range(0,2);
                    if(pIsFirstPlyFlyPlate)
                    {
                        pIsFirstPlyFlyPlate = false;
                        pRandomIndex = 0;
                        mCurrFlyPlateRandomValue = pRandomIndex;
                        mFlyPlateRandomSameNum ++;
                    }else{
                            if(mFlyPlateRandomSameNum ==2)//已经有连续次数为2次
                            {
                                while(mCurrFlyPlateRandomValue == pRandomIndex){
                                        pRandomIndex = Random.Range(0,2);
                                }

                                mFlyPlateRandomSameNum = 0;
                                mCurrFlyPlateRandomValue  = pRandomIndex;
                            }else{
                                if(mCurrFlyPlateRandomValue  != pRandomIndex)//一个连续
                                {
                                    mFlyPlateRandomSameNum = 0;
                                    mCurrFlyPlateRandomValue  = pRandomIndex;
                                }else{
                                    mFlyPlateRandomSameNum++;
                                    mCurrFlyPlateRandomValue  = pRandomIndex;
                                }
                            }
                    }                

                    if (pRandomIndex == 0)
                    {

                        // Same three-stage sequence as tennis branch 0 with the flying plate
                        // objects and camera path. The waits are 2.333, 1.667 and 4.5 s, and the
                        // character's rotation is zeroed before the return stage.
                        Vector3 pFlyCameRecordPos = mMainCamera.transform.position;
                        Vector3 pFlyCameRecordEulr = mMainCamera.transform.localEulerAngles;
                        mParkToyController.targetFlyPlateObjs[0].transform.localPosition = Vector3.zero;
                        mParkToyController.targetFlyPlateObjs[0].GetComponent<Animation>().Play();
                        PlayTargetEffectAudio(GameAudioClipType.Park_FlyPlateOutAudio);
                        mCharacterTrans.GetComponent<Animation>().CrossFade("play02a",0.1f);
                        PlayTargetAnimAudio(GameAudioClipType.Park_PlayFlyPlateAndTenissReadyAudio);
                        yield return new WaitForSeconds(2.333f);
                        mParkToyController.targetFlyPlateObjs[0].transform.localPosition = Vector3.down * 10f;
                        mParkToyController.targetFlyPlateObjs[1].transform.localPosition = Vector3.zero;
                        mParkToyController.targetFlyPlateObjs[1].GetComponent<Animation>().Play();
                        mParkToyController.cameraFlyPlatePath.transform.parent.localPosition = Vector3.zero;
                        mMainCamera.transform.position = mParkToyController.cameraFlyPlatePath.transform.position;
                        mMainCamera.transform.LookAt(mParkToyController.cameraFlyPlateFocus.transform);
                        mCharacterTrans.GetComponent<Animation>().CrossFade("play02b",0.1f);
                        PlayTargetAnimAudio(GameAudioClipType.Park_PlatFlyPlateAndTenissGetAudio);
                        yield return new WaitForSeconds(1.667f);
                        mMainCamera.transform.position = pFlyCameRecordPos;
                        mMainCamera.transform.localEulerAngles = pFlyCameRecordEulr;
                        mParkToyController.targetFlyPlateObjs[1].transform.localPosition = Vector3.down * 10f;
                        mParkToyController.targetFlyPlateObjs[2].transform.localPosition = Vector3.zero;
                        mParkToyController.targetFlyPlateObjs[2].GetComponent<Animation>().Play();
                        mCharacterTrans.localEulerAngles = Vector3.zero;
                        mCharacterTrans.GetComponent<Animation>().CrossFade("play02c",0.1f);
                        PlayTargetAnimAudio(GameAudioClipType.Park_PlatFlyPlateAndTenissBackAudio);
                        yield return new WaitForSeconds(4.5f);
                        mParkToyController.targetFlyPlateObjs[2].transform.localPosition = Vector3.down * 10f;
                    }else
                    {
                        PlayTargetAnimAudio(GameAudioClipType.Park_HitPuppyHead);
                        mParkToyController.targetFlyPlateObjs[3].transform.localPosition = Vector3.zero;
                        mParkToyController.targetFlyPlateObjs[3].GetComponent<Animation>().Play();
                        mCharacterTrans.GetComponent<Animation>().CrossFade("play0208dizzy",0.1f);
                        yield return new WaitForSeconds(6.833f);
                        mParkToyController.targetFlyPlateObjs[3].transform.localPosition = Vector3.down * 10f;
                    }
 
                    ResetPuppyIdleStatus(0);
                    mParkToyController.targetFlyPlateObjs[2].transform.localPosition = Vector3.down * 10f;
                    pIsProgressing = false;
                    pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
                    pToolItem.transform.localPosition = Vector3.zero;
                    pToolItem.SelfUISprite.spriteName = "puppy_play_btn_feipan";
                    pToolItem.transform.localScale = Vector3.one;

                    iTween.ScaleFrom(pToolItem.gameObject,iTween.Hash("scale",Vector3.one*0.01f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));

                break;
            case GameItemId.Park_DropBone:
                pToolItem.SelfUISprite.spriteName = string.Empty;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.zero;
                mPuppyStatus = PuppyStatus.Playing;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).GetComponent<Animation>().Play();
                PlayTargetEffectAudio(GameAudioClipType.Park_DropBoneOutAudio);
                mCharacterTrans.GetComponent<Animation>().CrossFade("play01",0.1f);
                PlayTargetAnimAudio(GameAudioClipType.Park_PlayDropBoneAudio);

                yield return new WaitForSeconds(5.667f);
                ResetPuppyIdleStatus(0);
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.down * 10f;
                pIsProgressing = false;
                pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
                pToolItem.transform.localPosition = Vector3.zero;
                pToolItem.SelfUISprite.spriteName = "puppy_play_btn_gutou";
                pToolItem.transform.localScale = Vector3.one;

                iTween.ScaleFrom(pToolItem.gameObject,iTween.Hash("scale",Vector3.one*0.01f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
                break;
            case GameItemId.Park_BigBall:
                pToolItem.SelfUISprite.spriteName = string.Empty;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.zero;
                mPuppyStatus = PuppyStatus.Playing;
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).GetComponent<Animation>().Play();
                PlayTargetEffectAudio(GameAudioClipType.Park_PlayBigBallAudio);
                mCharacterTrans.GetComponent<Animation>().CrossFade("play05",0.1f);

                yield return new WaitForSeconds(4.5f);
                ResetPuppyIdleStatus(0);
                mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.down * 10f;
                pIsProgressing = false;
                pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
                pToolItem.transform.localPosition = Vector3.zero;
                pToolItem.SelfUISprite.spriteName = "puppy_play_btn_piqiu";
                pToolItem.transform.localScale = Vector3.one;

                iTween.ScaleFrom(pToolItem.gameObject,iTween.Hash("scale",Vector3.one*0.01f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
                break;
            default:
                break;
        }

        // Every toy that reaches this point plays the finish particles and star audio and starts a
        // star payout for its item id.
        mFinishedParitlce.Play();
        PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio);
        StartCoroutine(PlayStar(pToolItem.mItemId));
        AllowShowPrompt = true;

        // After one frame, if the finger was already lifted during the routine, this finishes the
        // restore the release handler skipped. pIsProgressing is already false, so a release after
        // this point restores the item itself.
        yield return new WaitForEndOfFrame();
        if (pIsDragEnd)
        {
            pToolItem.transform.localScale = Vector3.one;
            pToolItem.GetComponent<Collider>().enabled = true;        
            SetToolsShieldStatus(false);
            pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
            pToolItem.IsCollision = false;
            pToolItem.ForceResume();
        }
        yield break;
    }

    /// <summary>
    /// Stores pIndex in the game data before fetching, so the new idle list depends on it. Zeroing
    /// mStatusDuration and the index makes PlayUpdate queue the list's first clip on the next
    /// frame.
    /// </summary>
    private void ResetPuppyIdleStatus(int pIndex)
    {
        mData.mCurParkRandomIndex = pIndex;
        mStatusDuration = 0;
        mCurIdleAnimDataList = mData.ParkSceneIdleRandomAnimList();
        mPuppyStatus = PuppyStatus.Idle;
        mCurIdleIndex = 0;
    }

    /// <summary>
    /// Started by PlayUpdate once the status value is 100, so the wait loop passes at once in that
    /// case. It plays the win animation, adds fireworks after 2 s, then 2 s later the gift effect
    /// aimed at the map button. It waits until the gift effect reports hidden, logs a completion
    /// event named after the current scene, adds one gift, clears temporary unlocks and enters the
    /// map.
    /// </summary>
    IEnumerator StartEndGameProgress()
    {
        while (mCurStatusValue < 100)
        {
            yield return new WaitForEndOfFrame();
        }
        mCharacterAnimPlayerController.PlayCharacterAnimsQueue(GameCharacterAnimType.Race_Win, GameCharacterAnimType.Race_Idle, true, AnimListPlayMode.OneByOneCycle);
        yield return new WaitForSeconds(2f);
        GameObject pGiftParentObj = GameObject.Find("Panel_Gift_parent");
        GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mFireWorkPrefab);
        pFireWorkObj.transform.localPosition = Vector3.up * 100f;
        this.PlayTargetEffectAudio(GameAudioClipType.FireWork_Audio);
        yield return new WaitForSeconds(2f);

        GameObject giftEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mGetGiftPrefab);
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

        Dictionary<string , object> pCompletedEvent = new Dictionary<string , object>();
	    pCompletedEvent.Add("Completed","Completed");
	    TallenorAdRewardController.SharedController.ActivitiesNumberCount(mData.mSceneName[mGameMainController.CurSceneId]+"_Completed",pCompletedEvent);
	
        mData.GiftAdd(1);
        mData.ClearTempReleaseConsume(); 

        EnterGameScene (GameSceneId.Map);

        yield break;
    }

    /// <summary>
    /// Plays scene effect audio on this object's AudioSource, adding one if none exists. Nothing
    /// happens when music is off or the data returns an empty path. The stop flag only nulls the
    /// clip. Looping clips take over that source, and other clips play through NGUITools.PlaySound
    /// so they do not replace the loop.
    /// </summary>
    public void PlayTargetEffectAudio(GameAudioClipType pTargetType,bool pIsLoop = false,bool pIsStop =false)
    {
        if (!mGameMainController.MusicIsOn)
        {
            return;
        }
        string pAudioClipPath = mData.GameSceneAudioClipData(pTargetType);        
        if (pAudioClipPath == string.Empty)
        {
            return;
        }
        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        if (pIsStop)
        {
            GetComponent<AudioSource>().clip = null;
            return;
        }
        
        AudioClip pTargetClip = Resources.Load(pAudioClipPath,typeof(AudioClip)) as AudioClip;
        if (pTargetClip == null)
        {
            return;
        }
        if (pIsLoop)
        {
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().clip = pTargetClip;
            GetComponent<AudioSource>().Play();
        }else
        {
            NGUITools.PlaySound(pTargetClip);
        }

    }

    /// <summary>
    /// Plays character audio on the character's AudioSource, adding one if missing. When pIsOneShot
    /// is true, the clip is assigned and played, which cuts off whatever was playing. When it is
    /// false, PlayOneShot layers the clip over the current one. The stop flag nulls the clip and
    /// returns.
    /// </summary>
    public void PlayTargetAnimAudio(GameAudioClipType pTargetType,bool pIsOneShot = true,bool pIsStop =false)
    {
        if (!mGameMainController.MusicIsOn)
        {
            return;
        }
        string pAudioClipPath = mData.GameSceneAudioClipData(pTargetType);
        if (pAudioClipPath == string.Empty)
        {
            return;
        }
        AudioSource pAudioSource = mCharacterTrans.GetComponent<AudioSource>();
        if (pAudioSource == null)
        {
            pAudioSource = mCharacterTrans.gameObject.AddComponent<AudioSource>();
        }
        if (pIsStop)
        {
            pAudioSource.clip = null;
            return;
        }
        
        AudioClip pTargetClip = Resources.Load(pAudioClipPath,typeof(AudioClip)) as AudioClip;
        if (pTargetClip == null)
        {
            return;
        }
        if (pIsOneShot)
        {
            pAudioSource.clip = pTargetClip;
            pAudioSource.Play();
        }else
        {
            pAudioSource.PlayOneShot(pTargetClip);
        }

    }

    /// <summary>
    /// Same as the clip-type overload, but pTargetType is the Resources path itself, which is how
    /// idle list entries give their audio.
    /// </summary>
    public void PlayTargetAnimAudio(string pTargetType,bool pIsOneShot = true,bool pIsStop =false)
    {
        if (!mGameMainController.MusicIsOn)
        {
            return;
        }
        if (pTargetType == string.Empty)
        {
            return;
        }
        AudioSource pAudioSource = mCharacterTrans.GetComponent<AudioSource>();
        if (pAudioSource == null)
        {
            pAudioSource = mCharacterTrans.gameObject.AddComponent<AudioSource>();
        }
        if (pIsStop)
        {
            pAudioSource.clip = null;
            return;
        }
        
        AudioClip pTargetClip = Resources.Load(pTargetType,typeof(AudioClip)) as AudioClip;
        if (pTargetClip == null)
        {
            return;
        }
        if (pIsOneShot)
        {
            pAudioSource.clip = pTargetClip;
            pAudioSource.Play();
        }else
        {
            pAudioSource.PlayOneShot(pTargetClip);
        }

    }
    private void PlayAniStartEvent(GameObject pItem ,string pAniName)
    {

    }
    private void PlayAniFinshEvent(GameObject pItem,string pAniName)
    {

    }

    /// <summary>
    /// Asks RandomOneStarValue for a share of the toy's remaining budget. A positive result is
    /// subtracted from the budget and returned. Zero or less is returned with the budget untouched.
    /// For example, with the balloon at 10, a result of 3 leaves 7 and returns 3. Items with no
    /// budget return 0.
    /// </summary>
    private int GetStarCount(GameItemId pItemId)
    {      
        switch (pItemId)
        {
            case GameItemId.Park_Balloon:
                int s = RandomOneStarValue(BalloonValue);
                if (s > 0)
                {
                    BalloonValue = BalloonValue - s;
                    return s;
                }
                return s;
            case GameItemId.Park_WaterGun:
                int s1 = RandomOneStarValue(WaterGunVaule);
                if (s1 > 0)
                {
                    WaterGunVaule = WaterGunVaule - s1;
                    return s1;
                }
                return s1;
            case GameItemId.Park_PaperBox:
                int s2 = RandomOneStarValue(PaperBoxValue);
                if (s2 > 0)
                {
                    PaperBoxValue = PaperBoxValue - s2;
                    return s2;
                }
                return s2;
            case GameItemId.Park_Kiss:
                int s3 = RandomOneStarValue(KissVaule);
                if (s3 > 0)
                {
                    KissVaule = KissVaule - s3;
                    return s3;
                }
                return s3;
            case GameItemId.Park_TenissBall:
                int s4 = RandomOneStarValue(TenissBallValue);
                if (s4 > 0)
                {
                    TenissBallValue = TenissBallValue - s4;
                    return s4;
                }
                return s4;
            case GameItemId.Park_FlyPlate:
                int s5 = RandomOneStarValue(FlyPlateValue);
                if (s5 > 0)
                {
                    FlyPlateValue = FlyPlateValue - s5;
                    return s5;
                }
                return s5;
            case GameItemId.Park_DropBone:
                int s6 = RandomOneStarValue(DropBoneValue);
                if (s6 > 0)
                {
                    DropBoneValue = DropBoneValue - s6;
                    return s6;
                }
                return s6;
            case GameItemId.Park_BigBall:
                int s7 = RandomOneStarValue(BigBallValue);
                if (s7 > 0)
                {
                    BigBallValue = BigBallValue - s7;
                    return s7;
                }
                return s7;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Sends one star to the status icon every 0.4 s, from a start at (0, 300), until the toy's
    /// budget returns 0. Then it restores the budget of the toy played.
    /// </summary>
    IEnumerator PlayStar(GameItemId pItemId)
    {        
        // The item is captured now because mCurSelectItem is rewritten by later drops. The budget
        // reset at the end uses this item's id, not pItemId.
        GameUIDragDropItem tPlayedItem = mCurSelectItem;
        int starCount = GetStarCount(pItemId);
        while (starCount > 0)
        {

            // Each star flies from (0, 300) to the status icon's current position and carries the
            // amount just drawn. The loop ends on the first draw that returns 0 or less.
            StartCoroutine(ItemStatusSingleFinished(new Vector3(0, 300),GameObject.FindWithTag("Scene_StatusIcon").transform.position, starCount));
            starCount = GetStarCount(pItemId);
            yield return new WaitForSeconds(0.4f);
        }     
        initStarCount(tPlayedItem);
        yield break;
    }

    /// <summary>
    /// Refreshes each drag item's lock display and lets it move again. It runs at play start, on ad
    /// refresh, after a store purchase and after an ad unlock attempt.
    /// </summary>
    private void UpdateButtonState()
    {
        GameUIDragDropItem[] pItem = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem pDItem in pItem)
        {
            GameFeedButtonData pFeedData = pDItem.gameObject.GetComponent<GameFeedButtonData>();
            pFeedData.updateStatus();
            pDItem.IsCanMove = true;
        }
    }

    /// <summary>
    /// Returns true for unlocked items. A locked item has its drag stopped and movement disabled.
    /// If it can be freed by an ad, the ad flow runs, and its callback temporarily releases the
    /// item on success and re-enables movement either way. If it is in the locked state, the mini
    /// store opens for the park limitation product.
    /// </summary>
    private bool isButtonEnable(GameUIDragDropItem pItem)
    {
        GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
        bool isLocked = pFeedData.isLock;
        if(isLocked)
        {
            pItem.StopDraging();
            pItem.IsCanMove = false;
            if(pFeedData.isGetFreeState)
            {
                Dictionary<string,object> playEvent = new Dictionary<string,object>();
                playEvent.Add(mData.mSceneName[GameSceneId.Bedroom],pFeedData.name);
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Available_Clicked",playEvent);
                GameUnlockItemController pController = pItem.GetComponent<GameUnlockItemController>();
                StartCoroutine(
                    pController.ShowRewardAdsUnlockItem((pResult)=>{
                        if(pResult)
                        {
                            pFeedData.TempReleas();

                        }
                        UpdateButtonState();
                        pItem.IsCanMove = true;
                    })
                    );

            }
            else if(pFeedData.isLcokState)
            {
                Dictionary<string,object> pNotAvailableEvent = new Dictionary<string,object>();
                pNotAvailableEvent.Add(mData.mSceneName[GameSceneId.Bedroom],pFeedData.name);
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Not_Available_Clicked",pNotAvailableEvent);
                
                StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.SceneLimitation_Park));
                GameMainController.ActivitiesNumberCount("Got_to_Store","Source",mData.mSceneName[SceneId] +"_"+ pItem.name);
            }
            
            
        }
        return !isLocked;
        
    }
    /// <summary>
    /// A successful purchase may unlock items, so every button's lock state is refreshed.
    /// </summary>
    public override void OnStoreSuccessful()
    {
        UpdateButtonState();
    }

    /// <summary>
    /// Makes sure the toolbar shows the row holding the dragged item. Big ball, paper box, flying
    /// plate and kiss need it up, and every other item needs it down. The return is 0.4 s when a
    /// slide was started and 0 when the bar is already in place.
    /// </summary>
    protected override float MoveToButton(GameUIDragDropItem pItem) {
        if(pItem.mItemId == GameItemId.Park_BigBall ||
           pItem.mItemId == GameItemId.Park_PaperBox ||
           pItem.mItemId == GameItemId.Park_FlyPlate ||
           pItem.mItemId == GameItemId.Park_Kiss  )
        {
            if(!this.IsUpState)
            {
                this.SlideToolBarArraw(true);
                return 0.4f;
            }
        }
        else if(this.IsUpState)
        {
            SlideToolBarArraw(false);
                return 0.4f;
        }

        return 0f;
    }
}
