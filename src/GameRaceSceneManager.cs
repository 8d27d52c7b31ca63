/*
 * Runs a three-lane race scene in which the player's puppy runs down a bending track against two
 * AI puppies, collecting bones and avoiding hurdles. Init loads the race level. InitContent sets
 * up the camera and the character's trigger physics, then starts CreateRole, which dresses the AI
 * puppies, waits for the scene transition and hands off to StartRace for the intro camera and
 * countdown. While mPlayStatus is Race_Play, PlayUpdate moves the puppy, bends the track and
 * updates the progress thumbnails each frame, and swipe gestures change lane, bounce off or jump.
 * Trigger events from a static obstacle event and from each AI drive bone pickup, slowdown,
 * tutorial stops and the finish. Pausing sets Time.timeScale to 0 behind a popup whose tweens
 * ignore time scale, and resuming mid-race goes back through a countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;

[AddComponentMenu("Game/Global/Scene Manager - Race")]

public class GameRaceSceneManager : GameSceneManagerBase
{

    /// <summary>
    /// Race phase. CreateRole sets Race_Start, StartRace sets Race_Play once the intro camera ends,
    /// the finish obstacle sets Race_Finish, and PlayEnd resets it to None. Per-frame movement,
    /// scene touch, pause and back-key handling all branch on it.
    /// </summary>
    private enum PlayStatus
    {
        None,
        Race_Init,
        Race_Start,
        Race_Play,
        Race_Finish
    }

    /// <summary>
    /// Swipe direction. ChangeLine and BounceBack act only on Left and Right; an upward swipe
    /// starts Jump instead.
    /// </summary>
    private enum OperatDir
    {
        Left,
        Right,
        Up

    }
    /// <summary>
    /// Surface pair for a lane change, read as current lane to target lane. getChangeLineType reads
    /// an object named "race_bridge_001" as Bridge, "race_bridge_002" as LowBridge, and anything
    /// else or nothing as Ground.
    /// </summary>
    private enum ChangeLinType
    {
        GroundToGround,
        GroundToLowBridge,
        GroundToBridge,
        LowBridgeToGround,
        LowBridgeToLowBridge,
        LowBridgeToBridge,
        BridgeToGround,
        BridgeToLowBridge,
        BridgeToBridge,
    }

    /// <summary>
    /// Lane the player root is steered toward: SetPuppyTransform eases root x to -0.75, 0 or 0.75
    /// for these three values.
    /// </summary>
    private enum TrackType
    {
        LeftTrack,
        CenterTrack,
        RightTrack
    }
    private bool isStart;
    /// <summary>
    /// Body height written by FixedUpdate during a jump. Jump seeds it from the body's current
    /// local y.
    /// </summary>
    private float heigh;
    /// <summary>
    /// Rising phase of Jump. While set, FixedUpdate lifts the body, and a hurdle trigger is
    /// ignored.
    /// </summary>
    public bool isjump;
    /// <summary>
    /// Falling phase of Jump. While set, FixedUpdate lowers the body.
    /// </summary>
    public bool isDown;
   

    /// <summary>
    /// Single race manager instance, assigned in Init.
    /// </summary>
    public static GameRaceSceneManager SharedRaceController
    {
        get { return mSharedRaceController; }
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // Adds UI and Content to the element types this scene owns, on top of those the base class
        // sets.
        mOwnedSceneElementTypes |= TallenorSceneManagerBase.SceneElementType.UI | TallenorSceneManagerBase.SceneElementType.Content;
    }

    /// <summary>
    /// Keeps only the first instance: a later one destroys its own component and stops. The first
    /// caches the character transforms and shared data, makes sure an animation controller is on
    /// the character, and loads the race level named in the inspector.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        if (mSharedRaceController != null)
        {
            Destroy(this);
            return;
        }

        mSharedRaceController = this;

        mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
        mCharacterTrans = mGameMainController.SceneCharacterTrans;

        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;

        mCharacterAnimationController = mCharacterTrans.GetComponent<GameAnimPlayerController>();

        if (mCharacterAnimationController == null)
        {
            mCharacterAnimationController = mCharacterTrans.gameObject.AddComponent<GameAnimPlayerController>();
        }

        mCharacterAnimationController.InitAnimationCompoment(mCharacterTrans);

        // Stays false until CreateRole has dressed every AI puppy, and CreateRole sets it back to
        // true.
        mGameMainController.CopyDressStartPrepared = false;

        UnityEngine.SceneManagement.SceneManager.LoadScene(RaceLevelName);
    }

    /// <summary>
    /// Removes the animation controller component from the character and drops the inspector audio
    /// clip references before base cleanup.
    /// </summary>
    protected override void Clean()
    {
        if (mCharacterAnimationController != null)
        {
            Destroy(mCharacterAnimationController);
        }

        mTimeReadyAudio = null;
        mTimeGOAudio = null;
        mJumpAudio = null;
        mCollideObstacleAudio = null;
        mGetBoneAudio = null;
        mFinishedAudio = null;
        mSocreAddingAudio = null;
        mShowPopupAudio = null;

        base.Clean();
    }

    /// <summary>
    /// Prepares the player's character for racing and then hands off to the CreateRole coroutine,
    /// which finishes setup across later frames.
    /// </summary>
    protected override void InitContent()
    {

        base.InitContent();
        // Removes any AudioSource on the character. Sounds are played through this object's own
        // source and through the animation controller instead.
        if (mCharacterTrans.GetComponent<AudioSource>() != null)
        {
            Destroy(mCharacterTrans.GetComponent<AudioSource>());
        }

        // Saves the camera pose for CleanContent to restore, then applies the race pose: position
        // (0, 1.2, -2.9), pitched down 15 degrees.
        mOldMainCameraPos = mMainCamera.transform.transform.position;
        mMainCamera.transform.transform.position = mCurMainCameraPos;

        mOldMainCameraAng = mMainCamera.transform.localEulerAngles;
        mMainCamera.transform.localEulerAngles = mCurMainCameraAng;

        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);

        mCharacterTrans.localPosition = Vector3.zero;
        mCharacterTrans.localEulerAngles = Vector3.zero;

        // Refreshes the player's dress items before racing and stops the idle animation.
        // CleanContent later restarts it with StopCharacterIdleAnimation(true).
        mDressController.UpdateStyleItems(true, true, true);

        mDressController.StopCharacterIdleAnimation(false);

        // Disables the root collider and puts a small trigger capsule on the character itself.
        // Unity only reports trigger contacts when one side has a Rigidbody; making it kinematic
        // with no gravity keeps physics from moving the character.
        mCharacterRootTrans.GetComponent<Collider>().enabled = false;
        mCharacterCapsuleCollider = mCharacterTrans.gameObject.AddComponent<CapsuleCollider>();
        mCharacterCapsuleCollider.center = new Vector3(0, 0.3f, 0);
        mCharacterCapsuleCollider.isTrigger = true;
        mCharacterCapsuleCollider.radius = 0.2f;
        mCharacterCapsuleCollider.height = 0.4f;

        mCharacterRigidbody = mCharacterTrans.gameObject.AddComponent<Rigidbody>();
        mCharacterRigidbody.useGravity = false;
        mCharacterRigidbody.isKinematic = true;

        mCharacterAnimPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();

        // Sized to RoleNum, which is 2. ChangeThumbnail reads indexes 0 and 1 directly, so the
        // count and the thumbnail code must change together.
        mAIController = new GameAIPlayerController[RoleNum];

        // Turns off the idle animation player so it does not compete with race animations;
        // CleanContent turns it back on.
        mCharacterAnimPlayer.StopAnimation();
        mCharacterAnimPlayer.enabled = false;

        initAudio();

        StartCoroutine(CreateRole());
    }

    private void initAudio()
    {
        mRaceAudioClipDatas = new Dictionary<GameAudioClipType, AudioClip>();
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_TimeReadyAudio, mTimeReadyAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_TimeGOyAudio, mTimeGOAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_JumpAudio, mJumpAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_CollideObstacleAudio, mCollideObstacleAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_FinishedAudio, mFinishedAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_GetBoneAudio, mGetBoneAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_SocreAddingAudio, mSocreAddingAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_ShowPopupAudio, mShowPopupAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_GetGiftAudio, mGetGiftAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.FireWork_Audio, mFireWorkAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_WinAudio, mWinAudio);
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateRole()
    {
        // Builds each AI puppy: a root object with a trigger capsule and a gravity-free Rigidbody,
        // a puppy prefab instance under it, and an AI controller on the root.
        for (int iRoleID = 0; iRoleID < RoleNum; iRoleID++)
        {
            // Lane x for each AI: index 0 gets 0.75 - 0 = 0.75 (right lane) and index 1 gets 0.75
            // - 1.5 = -0.75 (left lane). The player starts in the centre lane.
            float tPosX = 0.75f - iRoleID * 1.5f;

            GameObject tRootObj = new GameObject("AI_Puppy_Root_" + iRoleID);
            CapsuleCollider tCapCollider = tRootObj.AddComponent<CapsuleCollider>();
            tCapCollider.center = new Vector3(0, 0.25f, 0.3f);
            tCapCollider.isTrigger = true;
            tCapCollider.radius = 0.3f;
            tCapCollider.height = 0.5f;
            Rigidbody tRoleRigidbody = tRootObj.AddComponent<Rigidbody>();
            tRoleRigidbody.useGravity = false;
            GameObject roleTemp = Instantiate(mPuppyPrefab);
            roleTemp.name = "puppy " +(iRoleID);
            roleTemp.transform.parent = tRootObj.transform;
            roleTemp.transform.position = new Vector3(tPosX, 0, 0);
            GameAIPlayerController iAIController = tRootObj.AddComponent<GameAIPlayerController>();
            iAIController.init(roleTemp);

            mAIController[iRoleID] = iAIController;


            // Collisions with this AI are handled by OnPuppyTriggerAI; CleanContent removes the
            // handler.
            mAIController[iRoleID].onTriggerPuppy += OnPuppyTriggerAI;
  
            // Points the shared dress controller at this AI puppy. It is pointed back at the
            // player's character only after every AI is dressed.
            mDressController.SetDressCharacter(mAIController[iRoleID].AIPlayer.transform, mData.CharacterRootBoneName);
            mDressController.PrepareRandomStyleItems(false);

            // Picks a random base dress. Indexes 0 to 5 map to puppy ids 1 to 6, and any other
            // value keeps the default Puppy6.
            int tRan = UnityEngine.Random.Range(0,mData.PuppyBaseDress.Count);
            GamePuppyId tPuppyId =GamePuppyId.PuppyId_Puppy6;
            switch (tRan)
            {
                case 0:
                    tPuppyId = GamePuppyId.PuppyId_Puppy1;
                    break;
                case 1:
                    tPuppyId = GamePuppyId.PuppyId_Puppy2;
                    break;
                case 2:
                    tPuppyId = GamePuppyId.PuppyId_Puppy3;
                    break;
                case 3:
                    tPuppyId = GamePuppyId.PuppyId_Puppy4;
                    break;
                case 4:
                    tPuppyId = GamePuppyId.PuppyId_Puppy5;
                    break;
                case 5:
                    tPuppyId = GamePuppyId.PuppyId_Puppy6;
                    break;
            }

            mDressController.PrepareDesignStyleItems(mData.PuppyBaseDress[tPuppyId]);

            // Waits frame by frame until every queued style item is loaded, and only then applies
            // them to this AI.
            while (!mDressController.AllWillAddedStyleItemsIsReady)
            {
                yield return new WaitForEndOfFrame();
            }

            mDressController.UpdateStyleItems(false, true, true);
        }

        yield return new WaitForEndOfFrame();

        // Signals that the AI dresses are done. The loop below then waits for the scene switch
        // transition to finish before touching the race level.
        mGameMainController.CopyDressStartPrepared = true;

        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        // The track is found by tag "Race_SpeedWay". If no object has that tag, FindWithTag
        // returns null and the GetComponent call throws.
        mRaceCurvedTool = GameObject.FindWithTag("Race_SpeedWay").GetComponent<RaceCurvedTool>();

        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);

        // Starts the bend with a Y offset of -60 and an X step of 80 / 58, about 1.379 per unit of
        // distance run. ChangeRaceCurved applies this step every frame.
        mRaceCurvedTool.SetOffsetY(-60f);
        mAddAngle = 80f / 58f;

        // Puts each AI under the track object, clears the prefab instance's offset from
        // CreateRole, and places the root back in its lane at z 0.
        for (int iRoleID = 0; iRoleID < RoleNum; iRoleID++)
        {
            float tPosX = 0.75f - iRoleID * 1.5f;

            mAIController[iRoleID].AIPlayer.transform.position = Vector3.zero;
            mAIController[iRoleID].transform.parent = mRaceCurvedTool.transform;
            mAIController[iRoleID].transform.position = new Vector3(tPosX, 0f, 0f);
            mAIController[iRoleID].initDress(mRaceCurvedTool.QOffset);
        }

        // Stops the shadow's own updating, because isOnBridgeJump sets the shadow height by hand.
        // CleanContent turns it back on.
        mShadow =mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
        mShadow.NeedUpdate = false;

        mPlayStatus = PlayStatus.Race_Start;

        AlbeZoPanelGuideManager.Instance.SetContentEnum(ContentSceneEnum.RaceGame, this);

        // Status becomes Race_Start here; StartRace switches it to Race_Play after the intro
        // camera, and only then can the player control the puppy.
        StartCoroutine(StartRace());
    }

    /// <summary>
    /// Undoes InitContent and CreateRole: restores the shadow and camera, hides the character,
    /// removes the added trigger physics, and destroys the AI puppies. It then loads the "Empty"
    /// scene.
    /// </summary>
    protected override void CleanContent()
    {

        if (mShadow != null)
        {
            mShadow.NeedUpdate = true;
            mShadow.transform.localPosition = Vector3.zero;
        }

        if (mMainCamera != null)
        {
            mMainCamera.transform.transform.position = mOldMainCameraPos;
            mMainCamera.transform.localEulerAngles = mOldMainCameraAng;
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.localPosition = Vector3.zero;
            mCharacterRootTrans.localEulerAngles = Vector3.zero;

            mCharacterRootTrans.gameObject.SetActive(false);
            // Re-enables the root collider that InitContent disabled.
            mCharacterRootTrans.GetComponent<Collider>().enabled = true;
        }

        if (mCharacterTrans != null)
        {
            if (mCharacterTrans.GetComponent<AudioSource>() != null)
            {
               
                Destroy(mCharacterTrans.GetComponent<AudioSource>());
            }
            mCharacterTrans.localPosition = Vector3.zero;
            mCharacterTrans.localEulerAngles = Vector3.zero;


            mCharacterTrans.gameObject.SetActive(false);
        }

        if (mRaceReadyGOObj != null)
        {
            Destroy(mRaceReadyGOObj);
            mRaceReadyGOObj = null;
        }

        if (mCharacterCapsuleCollider != null)
        {
            Destroy(mCharacterCapsuleCollider);
        }

        if (mCharacterRigidbody != null)
        {
            Destroy(mCharacterRigidbody);
        }

        if (mDressController != null)
        {
            mDressController.StopCharacterIdleAnimation(true);
        }

        // For each AI: stop its race, remove the trigger handler, clear its dress through the
        // shared dress controller if one still exists, and destroy its puppy instance.
        if (mAIController != null)
        {
            for (int iRoleID = 0; iRoleID < RoleNum; iRoleID++)
            {
                mAIController[iRoleID].endRace();
                mAIController[iRoleID].onTriggerPuppy -= OnPuppyTriggerAI;

                if (TallenorDressController.SharedController != null)
                {
                    TallenorDressController.SharedController.CleanDressCharacter(mAIController[iRoleID].AIPlayer.transform);
                }

                // 销毁所有预览对象
                Destroy(mAIController[iRoleID].AIPlayer);
            }

            mAIController = null;
        }

        if (mCharacterAnimPlayer != null)
        {
            // Re-enables the idle animation player that InitContent disabled.
            mCharacterAnimPlayer.enabled = true;
        }

        mFireWorkPrefab = null;

        if (mData != null)
        {
            mData.mFeedStarCount = 0;
        }
        base.CleanContent();

        UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
    }

    /// <summary>
    /// Looks up UI objects by exact scene names and tags. If one is renamed, Find returns null and
    /// the first use of it throws.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        mTopTipObj = GameObject.Find("TopTip - Obj");
        mBottomTipObj = GameObject.Find("BottomTip - Obj");
        mLeftTipObj = GameObject.Find("LeftTip - Obj");
        mRightTipObj = GameObject.Find("RightTip - Obj");
        mMaskObj = GameObject.Find("UI - Texture - Mask");
        mSky = GameObject.FindWithTag("Race_Sky");
        mRaceFinishObj = GameObject.Find("Popup - Obj - RaceFinish");
        mPuppyThumbnailObj = GameObject.Find("UI - Sprite - Puppy - Thumbnail");
        mAI1ThumbnailObj = GameObject.Find("UI - Sprite - AI1 - Thumbnail");
        mAI2ThumbnailObj = GameObject.Find("UI - Sprite - AI2 - Thumbnail");
        mPuppyOrderObj = GameObject.Find("UI - Sprite - Puppy - Order");
        mPuppyOrderObj.SetActive(false);

        // Bone counter label, set to the current bone count and updated on every bone pickup.
        mPlayBoneNumObj = GameObject.FindWithTag("Race_Play_BoneNum").GetComponent<UILabel>();
        mPlayBoneNumObj.text = mBoneNum.ToString();

        // Subscribes to every sprite button under the UI root. CleanUI unsubscribes the same set.
        GameUISpriteIDButton[] tArrRaceUIButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton iRaceUIButton in tArrRaceUIButtons)
        {
            iRaceUIButton.onWidgetClicked += OnSpriteButtonClicked;
            iRaceUIButton.onWidgetPressed += OnSpriteButtonPressed;
        }

        // A static event keeps this handler registered beyond this object's life unless CleanUI
        // removes it.
        GameRaceObstacle.onTriggerPuppy += OnPuppyTriggerObstacle;


        // The mask, finish popup and all four tutorial tips start hidden and are shown only by the
        // events that need them.
        mMaskObj.SetActive(false);
        mRaceFinishObj.SetActive(false);

        mTopTipObj.SetActive(false);
        mBottomTipObj.SetActive(false);
        mLeftTipObj.SetActive(false);
        mRightTipObj.SetActive(false);

    }

    protected override void CleanUI()
    {

        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] tArrRaceUIButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton iRaceUIButton in tArrRaceUIButtons)
            {
                iRaceUIButton.onWidgetClicked -= OnSpriteButtonClicked;
                iRaceUIButton.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }

        // Removes the static obstacle handler so that a later race scene does not call into this
        // instance.
        GameRaceObstacle.onTriggerPuppy -= OnPuppyTriggerObstacle;

        base.CleanUI();
    }

    protected override void PlayStart()
    {
        base.PlayStart();

        // Loops the idle animation until StartRace switches to the run animation.
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Idle, WrapMode.Loop);

    }

    /// <summary>
    /// Runs every frame. Race_Play does full movement, while Race_Finish only keeps the puppy
    /// moving forward as its speed decays.
    /// </summary>
    protected override void PlayUpdate()
    {
        base.PlayUpdate();

        switch (mPlayStatus)
        {
            case PlayStatus.Race_Play:
                {
                    // SetPuppyTransform runs first so the track bend and thumbnails use this
                    // frame's position.
                    SetPuppyTransform();

                    ChangeRaceCurved();

                    ChangeThumbnail();

                    // Keeps the sky level with the runner by copying the root's z.
                    mSky.transform.localPosition = new Vector3(mSky.transform.localPosition.x, mSky.transform.localPosition.y, mCharacterRootTrans.localPosition.z);

                }
                break;
            case PlayStatus.Race_Finish:
                {
                    // After the finish there are no lane, bridge or camera updates. mRealSpeed
                    // falls to 0 through the tween started in GameOverEffect, and the run
                    // animation slows with it.
                    mCharacterTrans.GetComponent<Animation>()["run"].speed = mRealSpeed / 3;

                    mCharacterRootTrans.localPosition += new Vector3(0, 0, mRealSpeed * Time.deltaTime);

                    ChangeThumbnail();

                    mSky.transform.localPosition = new Vector3(mSky.transform.localPosition.x, mSky.transform.localPosition.y, mCharacterRootTrans.localPosition.z);
                }
                break;
        }
    }

    /// <summary>
    /// 赛道弯曲变换
    /// </summary>
    private void ChangeRaceCurved()
    {
        float tCurAngle = (mCharacterRootTrans.localPosition.z % 60) * 0.725f;
        // Keeps the bend swinging between about -60 and 60. Once the offset passes either bound,
        // the step's sign flips, so the next frames bring it back. Crossing can overshoot by one
        // frame's step.
        if ((mCurRaceCurvedX < -60) || (mCurRaceCurvedX > 60))
        {
            mAddAngle = -mAddAngle;
        }
        // The step scales with the distance run this frame, not with time. Example: at speed 4.5
        // with a 0.02 s frame, the puppy moves 0.09, so the offset changes by about 1.379 × 0.09 ≈
        // 0.124.
        mCurRaceCurvedX += mAddAngle * (mRealSpeed * Time.deltaTime);
        mRaceCurvedTool.SetOffsetX(mCurRaceCurvedX);
    }

    /// <summary>
    /// 改变缩略图
    /// </summary>
    private void ChangeThumbnail()
    {

        //小狗排名
        if (!mPuppyOrderObj.activeSelf)
        {
            // Shows the rank badge on the first frame that needs it.
            mPuppyOrderObj.SetActive(true);
        }

        // Runner z values: index 0 is the player, and indexes 1 and 2 are the two AI puppies.
        float[] tDisArr = new float[3];
        tDisArr[0] = mCharacterRootTrans.localPosition.z;
        tDisArr[1] = mAIController[0].transform.localPosition.z;
        tDisArr[2] = mAIController[1].transform.localPosition.z;

        // The rank is only recalculated during Race_Play, so after the finish it stays at its last
        // value. GameOverEffect and showFinishPopup read that frozen rank.
        if (mPlayStatus == PlayStatus.Race_Play)
        {
            // The player is ranked by where their z falls among the three. Example: player 10, AI
            // 12 and 8 gives neither max nor min, so rank 2. A tie for the lead counts as first
            // because max is checked first.
            if (Mathf.Max(tDisArr) == tDisArr[0])
            {
                mCurPuppyOrder = 1;
            }
            else if (Mathf.Min(tDisArr) == tDisArr[0])
            {
                mCurPuppyOrder = 3;
            }
            else
            {
                mCurPuppyOrder = 2;
            }

            //更新UI
            switch (mCurPuppyOrder)
            {
                case 1:
                    mPuppyOrderObj.GetComponent<UISprite>().spriteName = "puppy_race_number_1";
                    break;
                case 2:
                    mPuppyOrderObj.GetComponent<UISprite>().spriteName = "puppy_race_number_2";
                    break;
                case 3:
                    mPuppyOrderObj.GetComponent<UISprite>().spriteName = "puppy_race_number_3";
                    break;
            }
        }

        // Each marker's y is the share of the 174-unit track covered, capped at 1, times 490.
        // Example: z 87 gives 87 / 174 = 0.5, so y 245; z 200 is capped at 490.
        mPuppyThumbnailObj.transform.localPosition = new Vector3(mPuppyThumbnailObj.transform.localPosition.x, (tDisArr[0] / TrackLengh <= 1 ? tDisArr[0] / TrackLengh : 1) * ThumbnailLengh, mPuppyThumbnailObj.transform.localPosition.z);
        mAI1ThumbnailObj.transform.localPosition = new Vector3(mAI1ThumbnailObj.transform.localPosition.x, (tDisArr[1] / TrackLengh <= 1 ? tDisArr[1] / TrackLengh : 1) * ThumbnailLengh, mAI1ThumbnailObj.transform.localPosition.z);
        mAI2ThumbnailObj.transform.localPosition = new Vector3(mAI2ThumbnailObj.transform.localPosition.x, (tDisArr[2] / TrackLengh <= 1 ? tDisArr[2] / TrackLengh : 1) * ThumbnailLengh, mAI2ThumbnailObj.transform.localPosition.z);

    }

    /// <summary>
    /// Clears the race status and sets IsEnterRace on the main controller before the base class
    /// ends play.
    /// </summary>
    protected override void PlayEnd()
    {
        mPlayStatus = PlayStatus.None;
        mGameMainController.IsEnterRace = true;

        base.PlayEnd();
    }

    /// <summary>
    /// Always consumes the back key. In order: the base class may handle it; an open finish popup
    /// whose gift has not been added yet grants the gift and closes; an open pause popup resumes;
    /// otherwise play pauses, unless the race is finished.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        Debug.LogWarning("ProcessBackEvent");
        if (base.ProcessBackEvent()) { return true; }
        //如果是显示完成结果页面，返回键只能关闭完成结果页面
        if ((mPlayStatus == PlayStatus.Race_Finish) && mRaceFinishObj.activeSelf)
        {
            // The popup's own flag decides whether the gift still needs adding, so this path
            // grants it only when that flag is false.
            if (!mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>().mIsAddGiftNum)
            {
                mData.GiftAdd(mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>().mGifeNum);
                hideFinishPopup();
                return true;
            }
        }
        //如果开始显示PausePopup，back键是继续游戏
        if (mRacePauseObj != null)
        {
            // Passing false resumes the race rather than leaving for the map.
            hidePausePopup(false);
            return true;
        }

        if (mPlayStatus != PlayStatus.Race_Finish)
        {
            showPausePopup();
        }
        return true;
    }

    /// <summary>
    /// Handles race buttons and returns true for them. Any other id is passed to the base class.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool tRes = true;

        switch (pButton.ButtonId)
        {
            case GameButtonId.Race_Pause:
                {
                    // Pausing is refused once the race is finished.
                    if (mPlayStatus != PlayStatus.Race_Finish)
                    {
                        showPausePopup();
                    }
                }
                break;

            case GameButtonId.Race_Pause_Continue:
            case GameButtonId.Race_Pause_Close:
                {
                    hidePausePopup(false);
                }
                break;

            case GameButtonId.Race_Pause_Map:
                {
                    hidePausePopup(true);
                }
                break;

            case GameButtonId.Race_Finish_Close:
            case GameButtonId.Race_Finish_OK:
                {
                    // Adds the popup's gift count to saved data, then closes the popup. The switch
                    // to the map happens in HideFinishPopupComplete after the close tween.
                    mData.GiftAdd(mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>().mGifeNum);
                    hideFinishPopup();
                }
                break;

            case GameButtonId.Race_Finish_Reset:
                {
                    Debug.Log("chongxinbisai");
                    // Plays a video and restarts the race only from its callback.
                    CytarenSdk.PlayVideo(WatchVideoResetGameCallBack);
                }
                break;
            case GameButtonId.Common_Map:
                {
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
                    PlayEnd();
                }
                break;
            case GameButtonId.Map_PaintGame:
                {
                    // Records the click under the key "Race_Click_Painting", then tells the
                    // painting scene to return to Race and switches to it.
                    Dictionary<string, object> data = new Dictionary<string, object>
                    {
                        { "Click","Click"}
                    };
                    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Race_Click_Painting", data);

                    GameData.SharedData.targetSceneIdToPainting = GameSceneId.Race;
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.PaintGame);
                    PlayEnd();

                }
                break;
            default:
                {
                    tRes = false;
                }
                break;
        }

        // Unhandled ids fall through to the base class's button handling.
        if (!tRes)
        {
            tRes = base.ProcessButtonClick(pButton);
        }

        return tRes;
    }

    /// <summary>
    /// Callback for the video on the reset button. Switching to the race scene from within it and
    /// ending play starts a fresh race.
    /// </summary>
    void WatchVideoResetGameCallBack()
    {
        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Race);
        PlayEnd();
    }

    void reset()
    {
        mPause = false;
        mIsJumping = false;
        mIsSlowDown = false;

        if (mRacePauseObj != null)
        {
            Destroy(mRacePauseObj);
            mRacePauseObj = null;
        }
        mRaceFinishObj.SetActive(false);
        mCharacterRootTrans.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Unity calls this with false when the app returns to the foreground. If that happens
    /// mid-race, the pause popup opens so play does not resume at once.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        //游戏自动暂停弹出menu
        if (mPlayStatus == PlayStatus.Race_Play)
        {
            if (!paused)
            {
                showPausePopup();
            }
        }
    }

    /// <summary>
    /// 显示完成结果页面
    /// </summary>
    private void showFinishPopup()
    {
        // Shows an interstitial through the SDK, then the mask, the popup sound and the finish
        // popup.
        CytarenSdk.Instance.ShowInterstitial();
        mMaskObj.SetActive(true);
        PlayEffectAudio(GameAudioClipType.Race_ShowPopupAudio, false, false, 1f);
        mRaceFinishObj.SetActive(true);
        GameUIRaceFinishePopup tFinishPopup = mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>();

        // The popup's score-counting sounds are routed to PlayAddScoreAudio; hideFinishPopup
        // removes this handler.
        tFinishPopup.onPlayAudio += PlayAddScoreAudio;

        int tBoneRatio;

        if (mCurPuppyOrder == 1)
        {
            tBoneRatio = BoneUnit_Win;

        }
        else
        {
            tBoneRatio = BoneUnit_Lost;

        }
        // Integer division gives whole gifts only. Example: 65 bones gives 65 / 30 = 2 gifts for
        // first place, or 65 / 50 = 1 otherwise.
        int tGiftNum = mBoneNum / tBoneRatio;


        tFinishPopup.setFinishPopup(mCurPuppyOrder == 1, tBoneRatio, mBoneNum, tGiftNum);

        // Grows the popup from 1% scale over one second with a bounce.
        iTween.ScaleFrom(mRaceFinishObj, iTween.Hash(
                     "scale", Vector3.one * 0.01f,
                     "time", 1f,
                     "easetype", iTween.EaseType.easeOutBounce));
    }

    /// <summary>
    /// 踢出完成结果页面
    /// </summary>
    private void hideFinishPopup()
    {
        GameUIRaceFinishePopup tFinishPopup = mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>();

        tFinishPopup.onPlayAudio -= PlayAddScoreAudio;
        // iTween calls HideFinishPopupComplete by name on this object when the shrink ends, so
        // renaming that method breaks the popup's close path.
        iTween.ScaleTo(mRaceFinishObj, iTween.Hash(
                       "scale", Vector3.one * 0.01f,
                       "time", 0.5f,
                       "easetype", iTween.EaseType.easeInBack,
                       "oncomplete", "HideFinishPopupComplete",
                       "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Ends the race flow: hides the mask and popup, then switches to the map.
    /// </summary>
    private void HideFinishPopupComplete()
    {
        mMaskObj.SetActive(false);
        mRaceFinishObj.SetActive(false);
        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
    }

    /// <summary>
    /// 显示开始倒计时screen
    /// </summary>
    /// <param name="pIsStart"></param>
    private void showReadyGOPopup(bool pIsStart)
    {

        // Creates the countdown under the screen root. With pIsStart true it is the opening
        // countdown; with false it is the resume countdown shown after a pause.
        mRaceReadyGOObj = TallenorGlobalDefs.AddChild(GameMainController.SharedController.ScreenRootTrans.gameObject, mPopupRaceReadyGOPrefab);
        GameUIRaceReadyGO tRaceReadyGO = mRaceReadyGOObj.GetComponent<GameUIRaceReadyGO>();

        tRaceReadyGO.init();
        // The countdown reports its end and its sounds back here; ReadyGOFinish removes both
        // handlers.
        tRaceReadyGO.onReadyGoFinish += ReadyGOFinish;
        tRaceReadyGO.onPlayAudio += PlayReadyGOAudio;
        tRaceReadyGO.ShowReadyGO(pIsStart);
    }

    private void PlayReadyGOAudio(GameAudioClipType pAudioType)
    {
        PlayEffectAudio(pAudioType);
    }

    private void PlayAddScoreAudio(GameAudioClipType pAudioType, bool pOneShot)
    {
        PlayEffectAudio(pAudioType, false, pOneShot);
    }

    /// <summary>
    /// 倒计时完成
    /// </summary>
    private void ReadyGOFinish()
    {
        // Unsubscribes from the countdown and destroys it.
        GameUIRaceReadyGO tRaceReadyGO = mRaceReadyGOObj.GetComponent<GameUIRaceReadyGO>();

        tRaceReadyGO.onReadyGoFinish -= ReadyGOFinish;
        tRaceReadyGO.onPlayAudio -= PlayReadyGOAudio;

        if (mRaceReadyGOObj != null)
        {
            Destroy(mRaceReadyGOObj);
            mRaceReadyGOObj = null;
        }

        // Time only restarts here when resuming mid-race. The opening countdown runs while the
        // status is still Race_Start, so it never changed the time scale.
        if (mPlayStatus == PlayStatus.Race_Play)
        {
            Time.timeScale = 1f;
        }

    }

    /// <summary>
    /// 显示暂停选择界面
    /// </summary>
    private void showPausePopup()
    {
        // Shows an interstitial through the SDK. The mPause check then makes a second call do
        // nothing while a pause is already showing.
        CytarenSdk.Instance.ShowInterstitial();
        if (mPause) return;

        // A resume countdown still running mid-race is stopped and removed, so the next resume
        // creates a fresh countdown.
        if ((mPlayStatus == PlayStatus.Race_Play) && (mRaceReadyGOObj != null))
        {
            GameUIRaceReadyGO tRaceReadyGO = mRaceReadyGOObj.GetComponent<GameUIRaceReadyGO>();
            tRaceReadyGO.StopReadyGO(false);
            Destroy(mRaceReadyGOObj);
            mRaceReadyGOObj = null;
        }

        mPause = true;

        PlayEffectAudio(GameAudioClipType.Race_ShowPopupAudio, false, false, 1f);

        // Pauses this object's AudioSource; HidePausePopupComplete plays it again.
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Pause();
        }

        mRacePauseObj = TallenorGlobalDefs.AddChild(GameMainController.SharedController.ScreenRootTrans.gameObject, mPopupRacePausePrefab);
        // The pause tween must ignore the time scale because the time scale is set to 0 at the end
        // of this method.
        iTween.ScaleFrom(mRacePauseObj, iTween.Hash(
                        "scale", Vector3.one * 0.01f,
                        "time", 1f,
                        "easetype", iTween.EaseType.easeOutBounce,
                        "ignoretimescale", true));
        // Popup buttons use the same click handlers as the scene UI, so their ids reach
        // ProcessButtonClick.
        GameUISpriteIDButton[] tArrRaceUIButtons = mRacePauseObj.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton iRaceUIButton in tArrRaceUIButtons)
        {
            iRaceUIButton.onWidgetClicked += OnSpriteButtonClicked;
            iRaceUIButton.onWidgetPressed += OnSpriteButtonPressed;

        }

        if (mGameMainController != null)
        {
            // Dims the screen to half black and enables the mask's collider while paused;
            // HidePausePopupComplete undoes both.
            mGameMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
            mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        Time.timeScale = 0f;
    }

    /// <summary>
    /// 踢出暂停选择界面
    /// </summary>
    private void hidePausePopup(bool pIsGoMap)
    {
        // The shrink runs with time stopped. Once it finishes, iTween calls HidePausePopupComplete
        // by name and passes pIsGoMap as its argument.
        iTween.ScaleTo(mRacePauseObj, iTween.Hash(
                       "scale", Vector3.one * 0.01f,
                       "time", 0.5f,
                       "easetype", iTween.EaseType.easeInBack,
                       "oncomplete", "HidePausePopupComplete",
                       "oncompletetarget", gameObject,
                       "oncompleteparams", pIsGoMap,
                       "ignoretimescale", true));
    }

    /// <summary>
    /// Destroys the pause popup, resumes the audio and clears the dim mask. It then either leaves
    /// for the map or resumes.
    /// </summary>
    private void HidePausePopupComplete(bool pIsGoMap)
    {
        if (mRacePauseObj != null)
        {
            Destroy(mRacePauseObj);
            mRacePauseObj = null;
        }

        mPause = false;

        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }

        if (mGameMainController != null)
        {
            mGameMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0f), 0f);
            mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        // Going to the map restores the time scale first, because the race is left while still
        // paused.
        if (pIsGoMap)
        {
            if (mGameMainController != null)
            {
                mGameMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0f), 0f);
                mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = false;
            }

            Time.timeScale = 1f;
            GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
            PlayEnd();

        }
        else
        {
            // Mid-race, the time scale stays at 0 until the resume countdown's ReadyGOFinish sets
            // it back to 1. Before the race or with no status, time resumes at once.
            switch (mPlayStatus)
            {
                case PlayStatus.Race_Play:
                    {
                        showReadyGOPopup(false);
                    }
                    break;
                case PlayStatus.None:
                case PlayStatus.Race_Start:
                    {
                        Time.timeScale = 1f;
                    }
                    break;
            }
        }
    }

    protected override bool AllowUITouch
    {
        get
        {
            return base.AllowUITouch;
        }
    }

    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        // Adds tap, down and up to the gestures this scene accepts.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Down | TallenorGestureType.Up;
    }

    protected override void InitSceneGestureMaps()
    {
        base.InitSceneGestureMaps();
        // Adds TwoFingerDrag under Pinch in the inferiority gesture map.
        mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new TallenorGestureType[] { TallenorGestureType.TwoFingerDrag });
    }

    protected override bool AllowSceneTouch
    {
        get
        {
            // Scene touches work only during Race_Play, which blocks swipes during the intro,
            // pauses that change the status, and the finish.
            return mPlayStatus == PlayStatus.Race_Play && base.AllowSceneTouch;
        }
    }

    /// <summary>
    /// A press dismisses the fourth tutorial stop. It also saves IsFristEnterRace as 0, which
    /// unlocks normal swipes in ProcessSceneDragAfterBase.
    /// </summary>
    protected override bool ProcessScenePress(FingerDownEvent pDownEvent)
    {
        if (!AllowSceneTouch) { return false; }
        if (mTutorial_04)
        {
            mBottomTipObj.SetActive(false);
            mTutorial_04 = false;
            mIsLimitSpeed = false;
            mData.IsFristEnterRace = 0;
            mData.saveFristRace();
        }
        return true;
    }

    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (!AllowSceneTouch) { return false; }

        if (base.ProcessSceneDragAfterBase(pDragGesture)) { return true; }

        // Each drag gives at most one normal action. mIsCanDarg is cleared when the action fires
        // and set again when the finger lifts.
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Ended:
                mIsCanDarg = true;
                break;

            case ContinuousGesturePhase.Updated:
                if (mIsCanDarg)
                {
                    // Offsets are measured from where the drag started, not from the previous
                    // update.
                    float tDTX = pDragGesture.Position.x - pDragGesture.StartPosition.x;
                    float tDTY = pDragGesture.Position.y - pDragGesture.StartPosition.y;
                    // 计算出手指滑动距离大小
                    float tDistance = Mathf.Sqrt(Mathf.Pow(tDTX, 2) + Mathf.Pow(tDTY, 2));
                    // During a tutorial stop only the matching gesture counts: a mainly left swipe
                    // for the first, mainly right for the second, mainly up for the third. It
                    // clears the tip, lifts the speed limit and does the move.
                    if (mTutorial_01)
                    {
                        // Positive means the swipe is mostly horizontal. Example: dx -40 and dy 10
                        // give 40 - 10 = 30, a horizontal swipe to the left.
                        float tDiffXY = Mathf.Abs(tDTX) - Mathf.Abs(tDTY);
                        if (tDistance > 0 && tDiffXY > 0)
                        {
                            if (tDTX < 0)
                            {
                                mLeftTipObj.SetActive(false);
                                mTutorial_01 = false;
                                mIsLimitSpeed = false;
                                ChangeLine(OperatDir.Left);
                            }
                        }
                    }
                    else if (mTutorial_02)
                    {
                        float tDiffXY = Mathf.Abs(tDTX) - Mathf.Abs(tDTY);
                        if (tDistance > 0 && tDiffXY > 0)
                        {
                            if (tDTX > 0)
                            {
                                mRightTipObj.SetActive(false);
                                mTutorial_02 = false;
                                mIsLimitSpeed = false;
                                ChangeLine(OperatDir.Right);
                            }
                        }
                    }
                    else if (mTutorial_03)
                    {
                        float tDiffXY = Mathf.Abs(tDTX) - Mathf.Abs(tDTY);
                        if (tDistance > 0 && tDiffXY < 0)
                        {
                            if (tDTY > 0)
                            {
                                mTopTipObj.SetActive(false);
                                mTutorial_03 = false;
                                mIsLimitSpeed = false;
                                StartCoroutine(Jump());

                            }
                        }
                    }
                    else if (!mTutorial_04 && mData.IsFristEnterRace != 1)
                    {
                        // Normal controls apply only when no fourth tutorial stop is pending and
                        // the first-race flag is not 1.
                        if (tDistance > 0)
                        {
                            mIsCanDarg = false;
                            float tDiffXY = Mathf.Abs(tDTX) - Mathf.Abs(tDTY);
                            if (tDiffXY > 0)
                            {
                                if (tDTX > 0)
                                {
                                    // Moving right into lanes on the same or a lower surface
                                    // always succeeds. Moving up one level only succeeds in the
                                    // air: the player must be jumping with body y of at least 0.3.
                                    // Ground to high bridge always bounces back.
                                    ChangeLinType tChangeLinType = getChangeLineType(OperatDir.Right);
                                    switch (tChangeLinType)
                                    {
                                        case ChangeLinType.GroundToGround:
                                        case ChangeLinType.LowBridgeToGround:
                                        case ChangeLinType.LowBridgeToLowBridge:
                                        case ChangeLinType.BridgeToGround:
                                        case ChangeLinType.BridgeToLowBridge:
                                        case ChangeLinType.BridgeToBridge:
                                            ChangeLine(OperatDir.Right);
                                            break;
                                        case ChangeLinType.GroundToLowBridge:
                                        case ChangeLinType.LowBridgeToBridge:
                                            if (mIsJumping && mCharacterTrans.localPosition.y >= 0.3f)
                                            {
                                                ChangeLine(OperatDir.Right);
                                            }
                                            else
                                            {
                                                StartCoroutine(BounceBack(OperatDir.Right));
                                            }
                                            break;
                                        case ChangeLinType.GroundToBridge:
                                            StartCoroutine(BounceBack(OperatDir.Right));
                                            break;
                                    }
                                }
                                else if (tDTX < 0)
                                {
                                    // Moving left only succeeds for ground to ground, bridge to
                                    // ground and bridge to bridge. Ground to bridge bounces back,
                                    // and any other pair leaves the swipe with no effect.
                                    ChangeLinType tChangeLinType = getChangeLineType(OperatDir.Left);
                                    switch (tChangeLinType)
                                    {
                                        case ChangeLinType.GroundToGround:
                                        case ChangeLinType.BridgeToGround:
                                        case ChangeLinType.BridgeToBridge:
                                            ChangeLine(OperatDir.Left);
                                            break;
                                        case ChangeLinType.GroundToBridge:
                                            StartCoroutine(BounceBack(OperatDir.Left));
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // A mainly vertical upward swipe jumps; a downward one does
                                // nothing.
                                if (tDTY > 0)
                                {
                                    StartCoroutine(Jump());
                                }
                            }
                        }

                    }
                }

                break;
        }
        return true;
    }

    /// <summary>
    /// 开始跑步
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartRace()
    {
        // Intro camera path: an animated object found by tag carries a position marker and a focus
        // marker. All three tags must exist in the race level.
        Transform tCameraStartTrans = GameObject.FindWithTag("Race_CameraStart").transform;
        Transform tCameraStartPosTrans = GameObject.FindWithTag("Race_CameraStart_Pos").transform;
        Transform tCameraStartFocusTrans = GameObject.FindWithTag("Race_CameraStart_Focus").transform;

        tCameraStartTrans.GetComponent<Animation>().Play();
        yield return new WaitForEndOfFrame();

        // The countdown runs alongside the camera animation. While the animation plays, the main
        // camera copies the marker position and looks at the focus marker each frame.
        showReadyGOPopup(true);
        while (tCameraStartTrans.GetComponent<Animation>().isPlaying)
        {
            mMainCamera.transform.position = tCameraStartPosTrans.position;
            mMainCamera.transform.LookAt(tCameraStartFocusTrans);
            yield return new WaitForEndOfFrame();
        }
        // Sets the run animation to normal speed; SetPuppyTransform then scales it with
        // mRealSpeed.
        mCharacterTrans.GetComponent<Animation>()["run"].speed = 1f;
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Run, WrapMode.Loop);

        mIsCanDarg = true;

        // Starts the AIs before the status change, so the player and the AIs begin in the same
        // frame.
        for (int iRoleID = 0; iRoleID < RoleNum; iRoleID++)
        {
            mAIController[iRoleID].startRace();
        }
        mPlayStatus = PlayStatus.Race_Play;

    }

    /// <summary>
    /// （左、右）换道
    /// </summary>
    /// <param name="pDire"></param>
    private void ChangeLine(OperatDir pDire)
    {
        // Plays the jump sound even if no lane change happens, for example a left swipe in the
        // left lane.
        PlayEffectAudio(GameAudioClipType.Race_JumpAudio, false, true);
        // Moves at most one lane per call and sets a target root yaw of plus or minus 60 degrees.
        // SetPuppyTransform then eases that yaw back to 0 while the body turns toward it, so the
        // puppy leans into the change.
        switch (mCurTrackType)
        {
            case TrackType.LeftTrack:
                if (pDire == OperatDir.Right)
                {
                    mCurCharacterRootTransEulY = mChangeLineRot;
                    mCurTrackType = TrackType.CenterTrack;
                }
                break;

            case TrackType.CenterTrack:
                if (pDire == OperatDir.Left)
                {
                    mCurCharacterRootTransEulY = -mChangeLineRot;
                    mCurTrackType = TrackType.LeftTrack;
                }
                else if (pDire == OperatDir.Right)
                {
                    mCurCharacterRootTransEulY = mChangeLineRot;
                    mCurTrackType = TrackType.RightTrack;
                }
                break;

            case TrackType.RightTrack:
                if (pDire == OperatDir.Left)
                {
                    mCurCharacterRootTransEulY = -mChangeLineRot;
                    mCurTrackType = TrackType.CenterTrack;
                }
                break;
        }
    }

    /// <summary>
    /// 处理速度
    /// </summary>
    private void setSpeed()
    {
        // Suspended while a tutorial stop, a slowdown or a hurdle hit limits the speed.
        if (!mIsLimitSpeed)
        {
            // A two-stage ease toward mMaxSpeed. Example: with a 0.02 s frame the factor is 0.2,
            // so mCurSpeed goes from 1.5 to 1.5 + 0.2 × 3 = 2.1, and mRealSpeed follows mCurSpeed
            // by the same factor.
            mCurSpeed = Mathf.Lerp(mCurSpeed, mMaxSpeed, Time.deltaTime * 10);
            mRealSpeed = Mathf.Lerp(mRealSpeed, mCurSpeed, Time.deltaTime * 10);
        }
    }

    /// <summary>
    /// 是否在桥上跳
    /// </summary>
    /// <returns></returns>
    private bool isOnBridgeJump()
    {
        // Casts a vertical line from y 200 down to y -200 through the root's world x and z,
        // against the Obstacle layer only, to find the surface under the puppy.
        Vector3 tDirUpVector = new Vector3(mCharacterRootTrans.position.x, 200.0f, mCharacterRootTrans.position.z);
        Vector3 tDirDownVector = new Vector3(mCharacterRootTrans.position.x, -200.0f, mCharacterRootTrans.position.z);
        RaycastHit tRaycastHit;

        if (Physics.Linecast(tDirUpVector, tDirDownVector, out tRaycastHit, 1 << LayerMask.NameToLayer("Obstacle")))
        {
            // Only the two bridge objects count as raised ground. The name is kept because it sets
            // how fast the puppy sinks after leaving that bridge.
            if (tRaycastHit.transform.name == "race_bridge_001" || tRaycastHit.transform.name == "race_bridge_002")
            {
                mIsOnBridge = true;
                mCurBridge = tRaycastHit.transform.name;
                // While jumping over a bridge, the root is raised if needed so that root plus body
                // height stays at least 0.01 above the bridge surface.
                if (mIsJumping)
                {
                    if ((mCharacterRootTrans.localPosition.y + mCharacterTrans.localPosition.y) < (tRaycastHit.point.y + 0.01f))
                    {
                        mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, tRaycastHit.point.y + 0.01f - mCharacterTrans.localPosition.y, mCharacterRootTrans.localPosition.z);
                    }
                    else
                    {
                        mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, mCharacterRootTrans.localPosition.y, mCharacterRootTrans.localPosition.z);
                    }
                    // True only while jumping over a bridge. SetPuppyTransform then keeps the
                    // camera from dropping below its current height.
                    return true;
                }
                else
                {
                    // Not jumping: if last frame's root height was more than 0.3 above the
                    // surface, the puppy is dropping onto a lower bridge and sinks gradually.
                    // Otherwise it snaps to 0.01 above the surface.
                    if ((mFontPosY - tRaycastHit.point.y + 0.01f) > 0.3f)
                    {

                        float tPosY = mFontPosY;
                        if (mCurBridge == "race_bridge_002")
                        {
                            // Sinks at 4 units per second on "race_bridge_002" and 5 on the other
                            // bridge, clamped at 0. Example: a 0.02 s frame lowers it by 0.08 or
                            // 0.1.
                            tPosY = tPosY - 2 * 2 * Time.deltaTime <= 0 ? 0 : tPosY - 2 * 2 * Time.deltaTime;
                        }
                        else
                        {
                            tPosY = tPosY - 2.5f * 2 * Time.deltaTime <= 0 ? 0 : tPosY - 2.5f * 2 * Time.deltaTime;
                        }
                        mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, tPosY, mCharacterRootTrans.localPosition.z);
                    }
                    else
                    {
                        mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, (tRaycastHit.point.y + 0.01f), mCharacterRootTrans.localPosition.z);
                    }
                    // The shadow sits on the bridge surface rather than on the ground.
                    mShadow.transform.position = new Vector3(mShadow.transform.position.x, tRaycastHit.point.y + 0.01f, mShadow.transform.position.z);
                }
                return false;
            }
        }

        // With no bridge under the root, the on-bridge flag clears once the combined root and body
        // height falls below 0.1.
        if (mIsOnBridge && (mCharacterRootTrans.localPosition.y + mCharacterTrans.localPosition.y) < 0.1f)
        {
            mIsOnBridge = false;
        }
        else if (mIsOnBridge && mIsJumping)
        {
            mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, mCharacterRootTrans.localPosition.y, mCharacterRootTrans.localPosition.z);
        }
        else
        {
            // Otherwise the root sinks toward 0 at the rate of the last bridge stood on.
            float tPosY = mCharacterRootTrans.localPosition.y;
            if (mCurBridge == "race_bridge_002")
            {
                tPosY = tPosY - 2 * 2 * Time.deltaTime <= 0 ? 0 : tPosY - 2 * 2 * Time.deltaTime;
            }
            else
            {
                tPosY = tPosY - 2.5f * 2 * Time.deltaTime <= 0 ? 0 : tPosY - 2.5f * 2 * Time.deltaTime;
            }
            mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, tPosY, mCharacterRootTrans.localPosition.z);
        }
        // Off a bridge the shadow goes back to ground height 0.
        mShadow.transform.position = new Vector3(mShadow.transform.position.x, 0, mShadow.transform.position.z);
        return false;
    }

    /// <summary>
    /// 判断当前换道的类型 
    /// </summary>
    /// <param name="pDir"></param>
    /// <returns></returns>
    private ChangeLinType getChangeLineType(OperatDir pDir)
    {
        // The first line finds the surface under the player's current lane and stores its name. An
        // empty name means ground.
        string name = "";
        Vector3 tLineBottom = new Vector3(mCharacterRootTrans.position.x, mCharacterRootTrans.position.y - 200.0f, mCharacterRootTrans.position.z);
        Vector3 tLineTop = new Vector3(mCharacterRootTrans.position.x, mCharacterRootTrans.position.y + 200.0f, mCharacterRootTrans.position.z);
        RaycastHit tRaycastHit;
        if (Physics.Linecast(tLineBottom, tLineTop, out tRaycastHit, 1 << LayerMask.NameToLayer("Obstacle")))
        {
            name = tRaycastHit.transform.name;
        }
        // The second line is cast 0.75 to the side, which matches the lane spacing, to find the
        // surface of the target lane.
        if (pDir == OperatDir.Left)
        {
            tLineBottom = new Vector3(mCharacterRootTrans.position.x - 0.75f, mCharacterRootTrans.position.y - 200.0f, mCharacterRootTrans.position.z);
            tLineTop = new Vector3(mCharacterRootTrans.position.x - 0.75f, mCharacterRootTrans.position.y + 200.0f, mCharacterRootTrans.position.z);
        }
        else if (pDir == OperatDir.Right)
        {
            tLineBottom = new Vector3(mCharacterRootTrans.position.x + 0.75f, mCharacterRootTrans.position.y - 200.0f, mCharacterRootTrans.position.z);
            tLineTop = new Vector3(mCharacterRootTrans.position.x + 0.75f, mCharacterRootTrans.position.y + 200.0f, mCharacterRootTrans.position.z);
        }
        // A bridge in the target lane is paired with the current surface, giving the To Bridge and
        // To LowBridge types.
        if (Physics.Linecast(tLineBottom, tLineTop, out tRaycastHit, 1 << LayerMask.NameToLayer("Obstacle")))
        {
            if (tRaycastHit.transform.name == "race_bridge_001")
            {
                if (name == "race_bridge_001")
                {
                    return ChangeLinType.BridgeToBridge;
                }
                else if (name == "race_bridge_002")
                {
                    return ChangeLinType.LowBridgeToBridge;
                }
                else
                {
                    return ChangeLinType.GroundToBridge;
                }
            }
            else if (tRaycastHit.transform.name == "race_bridge_002")
            {
                if (name == "race_bridge_001")
                {
                    return ChangeLinType.BridgeToLowBridge;
                }
                else if (name == "race_bridge_002")
                {
                    return ChangeLinType.LowBridgeToLowBridge;
                }
                else
                {
                    return ChangeLinType.GroundToLowBridge;
                }
            }
        }

        // No bridge in the target lane means ground, paired with the current surface.
        if (name == "race_bridge_001")
        {
            return ChangeLinType.BridgeToGround;
        }
        else if (name == "race_bridge_002")
        {
            return ChangeLinType.LowBridgeToGround;
        }
        return ChangeLinType.GroundToGround;

    }

    /// <summary>
    /// 设置Puppy角色的transform
    /// </summary>
    private void SetPuppyTransform()
    {
        // Run animation speed follows the applied speed: 4.5 gives 1.5 times normal.
        mCharacterTrans.GetComponent<Animation>()["run"].speed = mRealSpeed / 3f;
        // Moves forward first so that the bridge test and camera below use this frame's position.
        mCharacterRootTrans.localPosition += new Vector3(0, 0, mRealSpeed * Time.deltaTime);

        if (isOnBridgeJump())
        {
            // Camera x follows the lane at 75%: root x 0.75 gives 0.5625. It stays 2.9 behind the
            // root. Over a bridge jump its height only rises, using the larger of its current y
            // and the target y.
            mMainCamera.transform.localPosition = new Vector3((mCurMainCameraPos.x + mCharacterRootTrans.localPosition.x) * 0.75f, Mathf.Max(mMainCamera.transform.localPosition.y, mCurMainCameraPos.y + mCharacterRootTrans.localPosition.y), mCharacterRootTrans.localPosition.z - 2.9f);
        }
        else
        {
            mMainCamera.transform.localPosition = new Vector3((mCurMainCameraPos.x + mCharacterRootTrans.localPosition.x) * 0.75f, mCurMainCameraPos.y + mCharacterRootTrans.localPosition.y, mCharacterRootTrans.localPosition.z - 2.9f);
        }

        // Eases the body's side offset toward mCharterPosX, which BounceBack moves away from 0 and
        // back.
        float tCharacterTransLPosX = mCharacterTrans.localPosition.x;
        tCharacterTransLPosX = Mathf.Lerp(tCharacterTransLPosX, mCharterPosX, Time.deltaTime * 10);
        mCharacterTrans.localPosition = new Vector3(tCharacterTransLPosX, mCharacterTrans.localPosition.y, mCharacterTrans.localPosition.z);

        float tCharacterRootTransLPosX = mCharacterRootTrans.localPosition.x;
        // The root's target yaw decays to 0 while the body's yaw chases it, so a lane change turns
        // the puppy out and then straightens it.
        mCurCharacterRootTransEulY = Mathf.Lerp(mCurCharacterRootTransEulY, 0, Time.deltaTime * 10);
        mCurCharacterTransEulY = Mathf.Lerp(mCurCharacterTransEulY, mCurCharacterRootTransEulY, Time.deltaTime * 10);
        // Eases the root toward the lane's x at half the rate used for turning.
        switch (mCurTrackType)
        {
            case TrackType.LeftTrack:
                tCharacterRootTransLPosX = Mathf.Lerp(tCharacterRootTransLPosX, -0.75f, Time.deltaTime * 5);
                break;
            case TrackType.CenterTrack:
                tCharacterRootTransLPosX = Mathf.Lerp(tCharacterRootTransLPosX, 0, Time.deltaTime * 5);
                break;
            case TrackType.RightTrack:
                tCharacterRootTransLPosX = Mathf.Lerp(tCharacterRootTransLPosX, 0.75f, Time.deltaTime * 5);
                break;
        }
        mCharacterRootTrans.localPosition = new Vector3(tCharacterRootTransLPosX, mCharacterRootTrans.localPosition.y, mCharacterRootTrans.localPosition.z);
        mCharacterTrans.localEulerAngles = new Vector3(0, mCurCharacterTransEulY, 0);

        // Stored after the vertical moves, so the next frame's bridge test sees this frame's root
        // height.
        mFontPosY = mCharacterRootTrans.localPosition.y;
        setSpeed();
    }

    /// <summary>
    /// 执行换道
    /// </summary>
    /// <param name="pDire"></param>
    /// <returns></returns>
    private IEnumerator BounceBack(OperatDir pDire)
    {
        // A blocked lane change nudges the body sideways and turns it toward that side for 0.15
        // seconds, then returns it. Zeroing mCurSpeed makes setSpeed rebuild speed from zero.
        float tPosX = 0.35f;
        float tAngelY = 60f;
        
        if (pDire == OperatDir.Left)
        {
            tPosX = -0.35f;
            tAngelY = -90f;
        }
        else if (pDire == OperatDir.Right)
        {
            tPosX = 0.25f;
            tAngelY = 90f;
        }
        
        mCurSpeed = 0;
        mCharterPosX = tPosX;
        mCurCharacterRootTransEulY = tAngelY;

        yield return new WaitForSeconds(.15f);
        mCharterPosX = 0;
        mCurCharacterRootTransEulY = 0f;

        yield return new WaitForSeconds(.15f);

    }

    /// <summary>
    /// Moves the body up or down for Jump in fixed steps of 3 × the fixed step. With the default
    /// 0.02 s step that is 0.06 per tick; rising stops once the height passes 0.7, so it peaks at
    /// about 0.72 from ground.
    /// </summary>
    void FixedUpdate()
    {
        if (isjump)
        {
            if (heigh < 0.7)
            {
                heigh += Time.deltaTime * 3;
                mCharacterTrans.localPosition = new Vector3(mCharacterTrans.localPosition.x, heigh, mCharacterTrans.localPosition.z);
            }
        }
        if (isDown)
        {
            if (heigh > 0.01f)
            {
                heigh -= Time.deltaTime * 3;
                mCharacterTrans.localPosition = new Vector3(mCharacterTrans.localPosition.x, heigh, mCharacterTrans.localPosition.z);
            }
        }
    }
  

    /// <summary>
    /// 跳
    /// </summary>
    /// <returns></returns>
    private IEnumerator Jump()
    {
        // Jumps do not overlap and cannot start during a hurdle slowdown.
        if (mIsJumping) yield break;
        if (mIsSlowDown) yield break;
        mIsJumping = true;

        PlayEffectAudio(GameAudioClipType.Race_JumpAudio, false, true);
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Jump, WrapMode.Once);
        // The rise and fall each last 0.3 seconds. FixedUpdate does the actual movement from this
        // height.
        isjump = true;
        heigh = mCharacterTrans.localPosition.y;
        yield return new WaitForSeconds(0.3f);
        isjump = false;
        isDown = true;

        yield return new WaitForSeconds(0.3f);
        isDown = false;

        // If a hurdle was hit during the jump, the slowdown's own animations are kept instead of
        // the run animation.
        if (!mIsSlowDown)
        {
            mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Run, WrapMode.Loop);
        }

        mIsJumping = false;
    }

    /// <summary>
    /// 减速
    /// </summary>
    /// <returns></returns>
    private IEnumerator SlowDown()
    {
        // A hurdle hit: speed building stops, the target speed drops to 0 and the applied speed
        // halves. Example: 4 becomes 2.
        mIsSlowDown = true;
        mIsLimitSpeed = true;
        mCurSpeed = 0f;

        mRealSpeed /= 2f;
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Jump, WrapMode.Once);

        // A quick hop on the body, up to 0.5 in 0.1 s and back down in 0.1 s.
        iTween.MoveTo(mCharacterTrans.gameObject, iTween.Hash(
                        "y", 0.5f,
                        "islocal", true,
                        "time", 0.1f,
                        "easetype", iTween.EaseType.easeOutQuad));

        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(mCharacterTrans.gameObject, iTween.Hash(
                        "y", 0f,
                        "islocal", true,
                        "time", 0.1f,
                        "easetype", iTween.EaseType.easeInQuad));

        yield return new WaitForSeconds(0.1f);
        // Then the applied speed tweens from its current value to 0 over 1.4 s through
        // CollideSpeedDown, while the fall animation plays.
        iTween.ValueTo(gameObject, iTween.Hash(
                        "from", mRealSpeed,
                        "to", 0,
                        "time", 1.4f,
                        "onupdate", "CollideSpeedDown"));

        mCharacterTrans.localPosition = new Vector3(mCharacterTrans.localPosition.x, 0f, mCharacterTrans.localPosition.z);
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Fallover, WrapMode.Once);

        // After 1.5 s running resumes and setSpeed is allowed to rebuild speed from 0.
        yield return new WaitForSeconds(1.5f);
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Run, WrapMode.Loop);

        mIsLimitSpeed = false;
        mIsSlowDown = false;
    }

    /// <summary>
    /// Called by name from iTween with each tweened value. Once mRealSpeed has reached 0, later
    /// updates are ignored, so a speed already zeroed elsewhere stays zero.
    /// </summary>
    private void CollideSpeedDown(float pValue)
    {
        if (mRealSpeed > 0)
        {
            mRealSpeed = pValue;
        }
    }

    /// <summary>
    /// 触发障碍物
    /// </summary>
    /// <param name="pObstacleId"></param>
    private void OnPuppyTriggerObstacle(GameRaceObstacleId pObstacleId)
    {
        // Handles every obstacle the player's trigger touches.
        switch (pObstacleId)
        {
            case GameRaceObstacleId.Obstacle_Bone:
                PlayEffectAudio(GameAudioClipType.Race_GetBoneAudio, false, true);

                mBoneNum++;
                mPlayBoneNumObj.text = mBoneNum.ToString();
                break;

            case GameRaceObstacleId.Obstacle_Hurdles:
                // A hurdle is cleared only during the rising phase of a jump. In the falling
                // phase, or while already slowed, it causes no new slowdown.
                if (isjump)
                {
                    return;
                }
                if (!mIsSlowDown)
                {
                    PlayEffectAudio(GameAudioClipType.Race_CollideObstacleAudio, false, true);
                    StartCoroutine(SlowDown());
                }
                break;

            // The finish line moves to Race_Finish, which stops controls and rank updates, and
            // starts the ending.
            case GameRaceObstacleId.Obstacle_Finished:
                mPlayStatus = PlayStatus.Race_Finish;
                StartCoroutine(GameOverEffect());
                break;

            // Each tutorial marker stops the puppy, locks the speed and shows its tip until the
            // matching gesture or press clears it.
            case GameRaceObstacleId.Obstacle_Tutorial_01:
                mLeftTipObj.SetActive(true);
                mTutorial_01 = true;
                mIsLimitSpeed = true;
                mRealSpeed = 0f;
                break;

            case GameRaceObstacleId.Obstacle_Tutorial_02:
                mRightTipObj.SetActive(true);
                mTutorial_02 = true;
                mIsLimitSpeed = true;
                mRealSpeed = 0f;
                break;
            case GameRaceObstacleId.Obstacle_Tutorial_03:
                mTopTipObj.SetActive(true);
                mTutorial_03 = true;
                mIsLimitSpeed = true;
                mRealSpeed = 0f;
                break;
            case GameRaceObstacleId.Obstacle_Tutorial_04:
                mBottomTipObj.SetActive(true);
                mTutorial_04 = true;
                mIsLimitSpeed = true;
                mRealSpeed = 0f;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 触发AI角色
    /// </summary>
    /// <param name="pAI"></param>
    private void OnPuppyTriggerAI(GameAIPlayerController pAI)
    {
        // If the AI is ahead, the player ran into it from behind and is stopped. Otherwise the AI
        // was caught from behind and gets the player's speed.
        if (pAI.transform.localPosition.z > mCharacterRootTrans.localPosition.z)
        {
            mCurSpeed = Min_Speed;
            mRealSpeed = 0f;
        }
        else
        {
            pAI.AITriggerPuppy(mRealSpeed);
        }
    }

    /// <summary>
    /// Places the confetti prefab under the top anchor at zero offset and unit scale, on the
    /// anchor's layer so the UI camera draws it.
    /// </summary>
    private void CreateCompletePaperEffectObjs()
    {
        //测试：生成完成效果UI对象
        Transform tAnchor = GameObject.Find("Anchor (Top)").transform;
        GameObject tCompletePaperEffectObj = Instantiate(mCongratulationPrefab);
        tCompletePaperEffectObj.transform.parent = tAnchor;
        tCompletePaperEffectObj.transform.localPosition = Vector3.zero;
        tCompletePaperEffectObj.transform.localEulerAngles = Vector3.zero;
        tCompletePaperEffectObj.transform.localScale = Vector3.one;
        tCompletePaperEffectObj.layer = tAnchor.gameObject.layer;

    }

    private IEnumerator showEndCamera()
    {
        Transform tCameraEndTrans = GameObject.FindWithTag("Race_CameraEnd").transform;
        Transform tCameraEndPosTrans = GameObject.FindWithTag("Race_CameraEnd_Pos").transform;
        Transform tCameraEndFocusTrans = GameObject.FindWithTag("Race_CameraEnd_Focus").transform;

        tCameraEndTrans.GetComponent<Animation>().Play();
        yield return new WaitForEndOfFrame();

        while (tCameraEndTrans.GetComponent<Animation>().isPlaying)
        {
            // The ending camera replays its animated markers offset by the runner's x and z, so it
            // frames the puppy wherever it finished.
            mMainCamera.transform.position = new Vector3(tCameraEndPosTrans.position.x + mCharacterRootTrans.localPosition.x, tCameraEndPosTrans.position.y, tCameraEndPosTrans.position.z + mCharacterRootTrans.localPosition.z);
            mMainCamera.transform.LookAt(new Vector3(tCameraEndFocusTrans.position.x + mCharacterRootTrans.localPosition.x, tCameraEndFocusTrans.position.y, tCameraEndFocusTrans.position.z + mCharacterRootTrans.localPosition.z));
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator GameOverEffect()
    {
        // Zeroing mMaxSpeed and mCurSpeed means nothing rebuilds speed. The tween then slows
        // mRealSpeed from its value at the finish to 0 over 2 seconds.
        mMaxSpeed = 0;
        PlayEffectAudio(GameAudioClipType.Race_FinishedAudio, false, true);
        mCurSpeed = 0f;

        iTween.ValueTo(gameObject, iTween.Hash(
                        "from", mRealSpeed,
                        "to", 0,
                        "time", 2f,
                        "onupdate", "CollideSpeedDown"));

        // Fireworks are shown only for first place, using the rank frozen at the finish.
        if (mCurPuppyOrder == 1)
        {
            GameObject tAnchorCenter = GameObject.Find("Anchor (Center)");
            GameObject tFirework = TallenorGlobalDefs.AddChild(tAnchorCenter, null, mFireWorkPrefab);
            tFirework.transform.localPosition = Vector3.up * 100f;
            PlayEffectAudio(GameAudioClipType.FireWork_Audio, false, true);
        }

        StartCoroutine(showEndCamera());

        yield return new WaitForSeconds(2f);

        // A winner plays the win animation followed by idle, gets confetti and waits another 3.5
        // seconds before the popup. Others go to idle and see it at once.
        if (mCurPuppyOrder == 1)
        {
            mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Race_Win, GameCharacterAnimType.Race_Idle, true, AnimListPlayMode.OneByOneCycle);

            //生成完成效果
            CreateCompletePaperEffectObjs();

            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Idle, WrapMode.Loop);
        }

        showFinishPopup();

    }

    /// <summary>
    /// Does nothing when music is off. Adds an AudioSource to this object on first use.
    /// </summary>
    public void PlayEffectAudio(GameAudioClipType pTargetType, bool pIsLoop = false, bool pIsOneShot = false, float pVolume = 1f)
    {
        if (!mGameMainController.MusicIsOn) { return; }

        AudioSource tSource = transform.GetComponent<AudioSource>();

        if (tSource == null)
        {
            tSource = gameObject.AddComponent<AudioSource>();
        }

        // Types missing from the map built in initAudio log a warning and play nothing.
        if (!mRaceAudioClipDatas.ContainsKey(pTargetType))
        {
            Debug.LogWarning("not exist");
            return;
        }

        AudioClip tAudioClip = mRaceAudioClipDatas[pTargetType];

        // One-shot sounds alternate between the animation controller's player and this object's
        // source on each call, so back-to-back sounds can overlap on two different outputs.
        if (pIsOneShot)
        {
            if (!mIsChangeAudioSouce)
            {
                mCharacterAnimationController.PlayTargetAudio(tAudioClip);
            }
            else
            {
                tSource.PlayOneShot(tAudioClip);
            }

            mIsChangeAudioSouce = !mIsChangeAudioSouce;
        }
        else
        {
            // Non-one-shot sounds replace whatever clip this source is playing.
            tSource.volume = pVolume;
            tSource.loop = pIsLoop;
            tSource.clip = tAudioClip;
            tSource.Play();
        }
    }

    /// <summary>
    /// Firework effect shown for a first-place finish; CleanContent clears the reference.
    /// </summary>
    public GameObject mFireWorkPrefab;

    //换道旋转角度
    private const float mChangeLineRot = 60f;


    private PlayStatus mPlayStatus = PlayStatus.None;


    bool mPause;

    Vector3 mOldMainCameraPos;
    /// <summary>
    /// Camera offset from the runner. SetPuppyTransform uses its x and y, and the z distance of 2.9
    /// there matches it.
    /// </summary>
    Vector3 mCurMainCameraPos = new Vector3(0, 1.2f, -2.9f);

    Vector3 mOldMainCameraAng;
    Vector3 mCurMainCameraAng = new Vector3(15f, 0f, 0f);

    /// <summary>
    /// Character root, which is moved for forward, lane and bridge height. The character body under
    /// it is moved for jump height, sideways bounce and yaw.
    /// </summary>
    Transform mCharacterRootTrans;
    Transform mCharacterTrans;

    GameData mData;
    TallenorDressController mDressController;

    public string RaceLevelName;
    // 控制小狗赛跑
    public float mCurSpeed = 1.5f;
    /// <summary>
    /// mCurSpeed is the eased target and mRealSpeed is the speed actually applied to position and
    /// animation.
    /// </summary>
    public float mRealSpeed = 0.1f;
    public GameObject mPuppyPrefab;

    /// AI角色的数量
    private const int RoleNum = 2;

    public const float Normal_Speed = 3f;

    private float mIncreaseSpeed = 0;
    /// <summary>
    /// Speed cap that setSpeed eases toward; GameOverEffect sets it to 0.
    /// </summary>
    public float mMaxSpeed = 4.5f;
    /// <summary>
    /// Track distance the thumbnails treat as 100% progress.
    /// </summary>
    public const float TrackLengh = 174f;

    public const float Max_Speed = 4.5f;

    private GameObject[] mCurRaceObstacleModels;

    private TallenorRoleIdleAnimationPlayer mCharacterAnimPlayer;

    private float mCurCharacterTransEulY;
    /// <summary>
    /// Root yaw target set by ChangeLine and BounceBack and eased back to 0. The body yaw chases
    /// it.
    /// </summary>
    private float mCurCharacterRootTransEulY;

    //*************  生成的骨头总数 **************/
    private int mBoneNum = 0;
    //*************  是否可以拖拽 **************/
    private bool mIsCanDarg = false;

    private UILabel mPlayBoneNumObj;

    private GameObject mRacePauseObj;
    public GameObject mPopupRacePausePrefab;

    private GameObject mRaceReadyGOObj;
    public GameObject mPopupRaceReadyGOPrefab;

    private GameObject mPuppyThumbnailObj;
    private GameObject mAI1ThumbnailObj;
    private GameObject mAI2ThumbnailObj;
    private GameObject mPuppyOrderObj;

    /// <summary>
    /// Bones per gift: 30 for first place and 50 otherwise.
    /// </summary>
    private const int BoneUnit_Win = 30;
    private const int BoneUnit_Lost = 50;
    private const float ThumbnailLengh = 490f;
    /// <summary>
    /// Player's rank from 1 to 3, set only during Race_Play.
    /// </summary>
    private int mCurPuppyOrder;

    private GameObject mRaceFinishObj;
    public GameObject mPopupRaceFinishPrefab;

    private GameAIPlayerController[] mAIController;

    private RaceCurvedTool mRaceCurvedTool;
    /// <summary>
    /// Track bend step per unit of distance; its sign flips at the bounds.
    /// </summary>
    private float mAddAngle;
    private float mCurRaceCurvedX;

    private static GameRaceSceneManager mSharedRaceController;
    CapsuleCollider mCharacterCapsuleCollider;
    Rigidbody mCharacterRigidbody;

    private const float Init_Speed = 1.5f;

    private const int CurveNum = 4;
    private const float CurveAngle = 60f;


    private const float Min_Speed = 0.1f;
    /// <summary>
    /// When true, setSpeed leaves both speeds unchanged.
    /// </summary>
    private bool mIsLimitSpeed;
    //跳跃
    private bool mIsJumping;
    //碰到障碍物降速
    private bool mIsSlowDown;
    /// <summary>
    /// Set while a bridge is under the root and cleared after leaving it low enough.
    /// </summary>
    private bool mIsOnBridge;
    
    public AudioClip mTimeReadyAudio;
    public AudioClip mTimeGOAudio;
    public AudioClip mJumpAudio;
    public AudioClip mCollideObstacleAudio;
    public AudioClip mGetBoneAudio;
    public AudioClip mFinishedAudio;
    public AudioClip mSocreAddingAudio;
    public AudioClip mShowPopupAudio;
    public AudioClip mGetGiftAudio;
    public AudioClip mFireWorkAudio;
    // 胜利声音
    public AudioClip mWinAudio;

    private Dictionary<GameAudioClipType, AudioClip> mRaceAudioClipDatas;

    GameAnimPlayerController mCharacterAnimationController;

    /// <summary>
    /// 赢游戏、撒花飘落效果
    /// </summary>
    public GameObject mCongratulationPrefab;

    //偏移位置
    float mCharterPosX;
    private GameObject mSky;
    //mask
    private GameObject mMaskObj;
    //tutorials
    private GameObject mTopTipObj;
    private GameObject mBottomTipObj;
    private GameObject mLeftTipObj;
    private GameObject mRightTipObj;

    private bool mTutorial_01;
    private bool mTutorial_02;
    private bool mTutorial_03;
    private bool mTutorial_04;

    /// <summary>
    /// Root height at the end of the previous SetPuppyTransform, read by isOnBridgeJump.
    /// </summary>
    private float mFontPosY;
    private TrackType mCurTrackType = TrackType.CenterTrack;

    private TallenorSceneObjectShadow mShadow;

    /// <summary>
    /// Chooses the output for the next one-shot sound and flips after each one.
    /// </summary>
    private bool mIsChangeAudioSouce;

    /// <summary>
    /// Last bridge stood on; sets the sinking rate after leaving it.
    /// </summary>
    private string mCurBridge = string.Empty;
}
