/*
 * Runs the feeding scene. The player drags food buttons onto a bowl, which plays matched
 * animations on the character, a spawned container and a spawned food item, then sends star icons
 * toward the scene's status value. The same class handles gift boxes that grant random food
 * counts, locked items that lead to a reward ad or a mini store, and a tap reaction on the
 * character. PlayStart starts CreatePuppyProgress, which waits for the scene transition, starts
 * OpenTip and caches the bowl collider and animation controller that the feeding path needs.
 * mIsDrag acts as a shared busy flag: it is set while a feeding or tap animation runs, and it
 * blocks the drag handlers, the character tap and OpenTip's move to the next scene.
 */
using RenreRia.GlobalCommon;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.DressOrganization;
using RenreRia.SceneManagement;

[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameFeedSceneManager : GameStatusSceneManagerBase
{
    /// <summary>
    /// Tracks the session: None outside PlayStart/PlayEnd, Play while idle, and PlayingAni while
    /// playItemsAni runs a feeding sequence. OnItemDragDorpRelease reads it to decide whether the
    /// prompt may come back.
    /// </summary>
    PlayStatus mPlayStatus;
    /// <summary>
    /// Each food has a container prefab and an item prefab. OnItemDragDorp instantiates both at the
    /// dragged button's screen position for that food's animation.
    /// </summary>
    public GameObject mFeedDogFoodContainerObj; 
    public GameObject mFeedDogFoodItemObj;
    public GameObject mFeedMilkContainerObj;
    public GameObject mFeedMilkItemObj;
    public GameObject mFeedBeefContainerObj;
    public GameObject mFeedBeefItemObj;
    public GameObject mFeedEggContainerObj;
    public GameObject mFeedEggItemObj;
    public GameObject mFeedSausageContainerObj;
    public GameObject mFeedSausageItemObj;
    public GameObject mFeedCakeContainerObj;
    public GameObject mFeedCakeItemObj;
    public GameObject mFeedIcecreamContainerObj;
    public GameObject mFeedIcecreamItemObj;
    public GameObject mFeedPopsicleContainerObj;
    public GameObject mFeedPopsicleItemObj;

    /// <summary>
    /// Scene-side shield. It is enabled when a drop onto the bowl is accepted and disabled at the
    /// end of playItemsAni. InitUI replaces the inspector value with a lookup by name.
    /// </summary>
    public GameObject mUIToolShieldObj;
    public GameObject mGetGiftPrefab;

    /// <summary>
    /// NGUI sprite depth for a button while pressed or dragged (11). The button drops back to
    /// resumeUIDepths (6) on release or once its drop is accepted.
    /// </summary>
    private int targetUIDepths = 11;
    private int resumeUIDepths = 6;
    
    /// <summary>
    /// Only this collider is tested when deciding whether a dragged food is over the bowl. It is
    /// set in CreatePuppyProgress, so drops do nothing useful before that coroutine has run.
    /// </summary>
    private Collider mFeedBowlCollider;

    private GameTipController mTipController;

	/// <summary>
	/// Cached in InitUI from the Feed_Gift button. UpdateGiftCount writes the remaining gift count
	/// into the label and toggles the button's tween.
	/// </summary>
	GameObject mGiftButtonObject ;
	UILabel mGiftCountLabel;

    /// <summary>
    /// Hint object shown with a gift. mCurrentGift is the gift currently on screen, and ShowGift,
    /// ProcessBackEvent and OnItemPressed compare it with null to decide whether a gift must be
    /// dismissed first.
    /// </summary>
    GameObject mGiftTip;
    GameObject mCurrentGift;

    /// <summary>
    /// Prefix for each drag item's new-flag key. The item id is appended, and the same key is used
    /// when the flag is set up in InitUI and when it is hidden after a feeding.
    /// </summary>
    private const string newFlagPrefixString = "NewFlag_Feed_";

    /// <summary>
    /// Cleared once a stored PlayerPrefs "isFingerTip" value of 1 is found, or once the gift tip
    /// has been destroyed. After that the gift tip is no longer attached to new gifts.
    /// </summary>
    bool isCanFingerTip = true;

    /// <summary>
    /// Star budgets for each food. GetStarCount draws from and lowers these, and initStarCount
    /// restores them to the same starting values after each feeding's star run.
    /// </summary>
    private int BeefValue = 32;
    private int EggValue = 15;
    private int DogFoodValue = 20;
    private int MilkValue = 17;
    private int SausageVaule = 23;
    private int CakeValue = 23;
    private int IcecreamValue = 23;
    private int PopsicleValue = 23;
    /// <summary>
    /// Hides the base member of the same name. Here it is true while a feeding animation or the tap
    /// reaction plays, and every drag handler, the character tap and OpenTip wait on it.
    /// </summary>
    private new bool mIsDrag = false;
    // Set when a drag start has run the unlock check, so the press release does not run it again.
    private bool mIsDragStarted;

    private GameAnimPlayerController mCharacterAnimPlayerController;

    /// <summary>
    /// Food type of the gift currently shown. ShowGift overwrites it for each new gift, so an older
    /// gift's category has to be captured before that happens.
    /// </summary>
    private GameConsumeCategory mGiftFoodCategory;

    public GameObject mFireWorkPrefab;
    private ParticleSystem mFinishedParitlce;

    private bool isPlayTapingAnimation = false;
    /// <summary>
    /// Panel that holds the food buttons. It is moved between local y 0 and y 768 to show one of
    /// two pages: dog food, cake, ice cream and popsicle are shown at 768, and the others at 0.
    /// </summary>
    GameObject foodUIParent;
    /// <summary>
    /// Adds Tap and Drag to the gesture mask that the base class sets up, so this scene receives
    /// both kinds of gesture.
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        mValidGestureTypes |= TallenorGestureType.Tap;
        mValidGestureTypes |= TallenorGestureType.Drag;
    }
    
    /// <summary>
    /// Caches the character transforms from the main controller, plus the shared dress controller
    /// and game data. The rest of the class reads these cached fields.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
        mCharacterTrans = mGameMainController.SceneCharacterTrans;
        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
    }
    
    protected override void Clean()
    {
        base.Clean();
    }
    
    protected override void InitContent()
    {
        base.InitContent();
    }

    /// <summary>
    /// Polls once per frame until the main controller reports that the scene transition has
    /// finished, then prepares the feeding state.
    /// </summary>
    IEnumerator CreatePuppyProgress()
    {
        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        // Started by its string name because PlayEnd stops it with StopCoroutine("OpenTip"). Unity
        // only stops a coroutine by name when it was started by name.
        StartCoroutine("OpenTip");

        GameObject mFeedBowl = GameObject.Find("feed_bowl_001");
        mFeedBowlCollider = mFeedBowl.GetComponent<Collider>();
        //init character animation player controller
        mCharacterAnimPlayerController = mCharacterTrans.gameObject.AddComponent<GameAnimPlayerController>();
        mCharacterAnimPlayerController.InitAnimationCompoment(mCharacterTrans);
        mCharacterAnimPlayerController.PlayCharacterAnimLoop(GameCharacterAnimType.FeedEatby);

        // Particle played once each feeding sequence completes. It is found by name, so the object
        // must be active in the scene at this point.
        mFinishedParitlce = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Undoes what CreatePuppyProgress added to the character: any AudioSource and the animation
    /// controller component. It then drops the particle reference before calling the base cleanup.
    /// </summary>
    protected override void CleanContent()
    {
        if (mCharacterTrans.GetComponent<AudioSource>() != null)
        {
            Destroy(mCharacterTrans.GetComponent<AudioSource>());
        }
        
        if (mCharacterAnimPlayerController.GetComponent<GameAnimPlayerController>() != null)
        {
            Destroy(mCharacterAnimPlayerController.GetComponent<GameAnimPlayerController>());
            mCharacterAnimPlayerController = null;
        }
        mFinishedParitlce = null;

        base.CleanContent();
    }

    /// <summary>
    /// Wires every sprite-id button to the shared click and press handlers, and every drag item to
    /// the three drag callbacks and an NGUI press listener. It also looks up the scene objects that
    /// later code expects to exist.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        GameUISpriteIDButton[] allIdButtonCompoment = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton idButton in allIdButtonCompoment)
        {
            idButton.onWidgetClicked += new Action<TallenorUIWidget<TallenorUISpriteButtonData>>(OnSpriteButtonClicked);
            idButton.onWidgetPressed += new Action<TallenorUIWidget<TallenorUISpriteButtonData>, bool>(OnSpriteButtonPressed);

            // The feed entry in the scene selector is shown as selected while this scene is
            // active.
            if (idButton.buttonId == GameButtonId.Common_Scene_Feed)
            {
                mCurSelectSceneBtn = idButton.gameObject.GetComponent<GameUISlectSceneButton>();
                mCurSelectSceneBtn.Select = true;
            }

			// Only the gift button's label shows the gift count. The count is filled in at once so
			// the label is correct before any gift is opened.
			if (idButton.buttonId == GameButtonId.Feed_Gift) 
			{
				mGiftButtonObject = idButton.gameObject;
				mGiftCountLabel = idButton.gameObject.GetComponentInChildren<UILabel>();
				UpdateGiftCount();
			}
           
        }

        GameUIDragDropItem[] allDragItemCompoment = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem dragItemCompoment in allDragItemCompoment)
        {
            dragItemCompoment.onDragDorpItemStart += new Action<GameUIDragDropItem>(OnItemDragDorpStart);
            dragItemCompoment.onDragDorpItem += new Action<GameUIDragDropItem>(OnItemDragDorp);
            dragItemCompoment.onDragDorpItemRelease += new Action<GameUIDragDropItem>(OnItemDragDorpRelease);

            // Assignment, not +=, so it replaces any press handler already on that listener.
            UIEventListener.Get(dragItemCompoment.gameObject).onPress = OnItemPressed;
            
            GameNewFlagButton mGameNewFlagButton = dragItemCompoment.GetComponent<GameNewFlagButton>();
            if (mGameNewFlagButton != null)
            {
                // Example: an item whose mItemId is Feed_Beef gets the key newFlagPrefixString
                // followed by that id's text. playItemsAni uses the same key to hide the flag
                // after the item is fed.
                mGameNewFlagButton.InitFlag(newFlagPrefixString + dragItemCompoment.mItemId);
            }
        }

        mTipController = mUiRootTrans.GetComponentInChildren<GameTipController>();
        // GameObject.Find only returns active objects, so the shield and the gift tip must be
        // found before they are deactivated here. Later lookups by name would fail once they are
        // inactive.
        mUIToolShieldObj = GameObject.Find("Feed_Sprite_ToolShield");
        mUIToolShieldObj.SetActive(false);

        // A stored value of 1 turns the gift finger tip off for this session. Any other stored
        // value, or no key at all, leaves it on.
        if (PlayerPrefs.HasKey("isFingerTip") && PlayerPrefs.GetInt("isFingerTip") == 1)
        {
            isCanFingerTip = false;
        }
        mGiftTip = GameObject.Find("GiftTips");
        mGiftTip.SetActive(false);        

        mUiPromptPanel = GameObject.FindWithTag("UIPanel_FeedPrompt");
        foodUIParent = GameObject.Find("UI - Obj - Foods");
    }

    /// <summary>
    /// Removes the handlers added in InitUI. Each new delegate built from the same method compares
    /// equal, so -= removes the one that was added.
    /// </summary>
    protected override void CleanUI()
    {
        GameUISpriteIDButton[] allIdButtonCompoment = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton idButton in allIdButtonCompoment)
        {
            idButton.onWidgetClicked -= new Action<TallenorUIWidget<TallenorUISpriteButtonData>>(OnSpriteButtonClicked);
            idButton.onWidgetPressed -= new Action<TallenorUIWidget<TallenorUISpriteButtonData>, bool>(OnSpriteButtonPressed);
        }

        GameUIDragDropItem[] allDragItemCompoment = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem dragItemCompoment in allDragItemCompoment)
        {
            dragItemCompoment.onDragDorpItemStart -= new Action<GameUIDragDropItem>(OnItemDragDorpStart);
            dragItemCompoment.onDragDorpItem -= new Action<GameUIDragDropItem>(OnItemDragDorp);
            dragItemCompoment.onDragDorpItemRelease -= new Action<GameUIDragDropItem>(OnItemDragDorpRelease);
        }
        mUIToolShieldObj = null;
        // The status value is truncated to an int when it is stored, for example 87.6 becomes 87.
        mData.mFeedStarCount = (int)mCurStatusValue;
        base.CleanUI();
    }

    /// <summary>
    /// Subscribes UpdateFeedButtonState to the reward-ad refresh event, and PlayEnd removes it, so
    /// the two calls must stay paired. The lock states are refreshed at once as well.
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();

        TallenorAdRewardController.SharedController.RefreshRvEvent += UpdateFeedButtonState;

        mPlayStatus = PlayStatus.Play;
        // Writes 0 under the map's new-flag key for this scene id.
        PlayerPrefs.SetInt("NewFlag_Map_" + GameSceneId.Feed, 0);

        StartCoroutine(CreatePuppyProgress());

        UpdateFeedButtonState();
    }

    protected override void PlayEnd()
    {
        TallenorAdRewardController.SharedController.RefreshRvEvent -= UpdateFeedButtonState;

        mPlayStatus = PlayStatus.None;
        StopCoroutine("OpenTip");
        base.PlayEnd();
    }

    /// <summary>
    /// A back press first goes to the base class, then dismisses an open gift, and only otherwise
    /// returns to the Map scene. It reports true in every case.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        if (mCurrentGift != null)
        {
            StartCoroutine(mCurrentGift.GetComponent<GameGiftEffect>().StartGiftDisappear());
            return true;
        }

        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
        return true;
    }
    
    /// <summary>
    /// The item argument is not read. The test casts a ray from the main camera through the current
    /// pointer position and checks only the bowl collider, up to 100 units away.
    /// </summary>
    private bool IsDragNearCharacter(GameUIDragDropItem pItem)
    {
        Ray touchRay = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        return mFeedBowlCollider.Raycast(touchRay, out hit, 100.0f);
    }

    /// <summary>
    /// Press handler for each food button. It raises the button's depth while pressed and restores
    /// it on release. On press it also dismisses any open gift and shows tip effects for unlocked
    /// items.
    /// </summary>
    protected void OnItemPressed(GameObject pObj, bool pIsPress)
    {
        TweenRotation mRot = pObj.GetComponent<TweenRotation>();
        if (mRot != null)
        {
            mRot.enabled = false;
            // Rotating by a zero vector leaves the transform unchanged. Disabling the tween is
            // what stops the button's idle rotation.
            mRot.transform.Rotate(Vector3.zero);
        }

        GameUIDragDropItem pItem = pObj.GetComponent<GameUIDragDropItem>();
        pItem.GetComponent<UISprite>().depth = pIsPress ? targetUIDepths : resumeUIDepths;

        if (pIsPress)
        {
            pItem.transform.localScale = Vector3.one * 1.1f;
            if (mCurrentGift != null)
            {
                if (mGiftTip != null && mGiftTip.activeSelf && isCanFingerTip)
                {
                    isCanFingerTip = false;
                    Destroy(mGiftTip);
                }
                StartCoroutine(mCurrentGift.transform.GetComponent<GameGiftEffect>().StartGiftDisappear());
            }

            GameFeedButtonData mGameFeedButtonData = pItem.gameObject.GetComponent<GameFeedButtonData>();
            // Locked items get the press scale and depth, but no tip effect. The unlock flow runs
            // on release or on drag start instead.
            if (mGameFeedButtonData.isLock)
            {
                return;
            }
            StartCoroutine(mTipController.StartTipEffect());
            mTipController.StartFingerTip(pObj.transform.position);
        }
        else
        {
            // While a feeding runs the button stays at scale zero, so the scale is only restored
            // when no feeding is in progress. A release without any drag runs the unlock check,
            // which is how a plain tap on a locked item opens the ad or store flow.
            if (!mIsDrag) 
            {
                pItem.transform.localScale = Vector3.one;
                if (!mIsDragStarted) isButtonEnable (pItem);
            }
            mIsDragStarted = false;

            mTipController.StopTipEffect();
        }
    }

    /// <summary>
    /// Runs at drag start. isButtonEnable stops the drag for a locked item and may open the ad or
    /// store flow, and the depth is raised only for an unlocked item.
    /// </summary>
    protected void OnItemDragDorpStart(GameUIDragDropItem pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }

        if (mIsDrag)
        {
            return;
        }

        mIsDragStarted = true;
        if (!isButtonEnable(pItem))
        {
            return;
        }

        pItem.GetComponent<UISprite>().depth = targetUIDepths;

       
    }

    /// <summary>
    /// Called while an item is dragged. Until the pointer is over the bowl it only hides the
    /// prompt. On the first call over the bowl it accepts the drop, sets mIsDrag so later calls
    /// return early, and starts the animation sequence for that food.
    /// </summary>
    protected void OnItemDragDorp(GameUIDragDropItem pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }

        if (mIsDrag)
        {
            return;
        }

        StartCoroutine(HidePrompt());
        AllowShowPrompt = false;

        if (!IsDragNearCharacter(pItem))
        {
            return;
        }

        mIsDrag = true;
        mUIToolShieldObj.SetActive(true);
        GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
        if (pFeedData != null)
        {
            // Uses up one of the item's counts as soon as the drop is accepted, before any
            // animation plays.
            pFeedData.ReduceOne();
        }

        mCurSelectItem = pItem;
        mCurSelectItem.IsCollision = true;
        // Scale zero hides the button while it is being fed. playItemsAni scales it back to one
        // when the sequence ends.
        mCurSelectItem.transform.localScale = Vector3.zero;
        pItem.GetComponent<UISprite>().depth = resumeUIDepths;

        Camera mMyCamera = NGUITools.FindCameraForLayer(mUiRootTrans.gameObject.layer);
        // Each case builds three entries: the character, a container and a food item. Each spawned
        // object is placed at the button's screen position and moved to local position (-0.4, 0.2,
        // 0.32) unless its target is zero. The entries are stepped through in lockstep by index,
        // so each clip array must be at least as long as the character's.
        switch (pItem.mItemId)
        {
            case GameItemId.Feed_DogFood:
                StartCoroutine(playItemsAni(new GameItemAniData[]
                {
                    new GameItemAniData(mGameMainController.SceneCharacterTrans.gameObject, mData.FeedDogFoodAni, Vector3.zero),
                    new GameItemAniData(InstantiateItemObj(mFeedDogFoodContainerObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedDogFoodContainerAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                    new GameItemAniData(InstantiateItemObj(mFeedDogFoodItemObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedDogFoodItemAni, Vector3.zero),
                }));                
                break;
                
            case GameItemId.Feed_Milk:
                StartCoroutine(playItemsAni(new GameItemAniData[]
                {
                    new GameItemAniData(mGameMainController.SceneCharacterTrans.gameObject, mData.FeedMilkAni, Vector3.zero),
                    new GameItemAniData(InstantiateItemObj(mFeedMilkContainerObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedMilkContainerAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                    new GameItemAniData(InstantiateItemObj(mFeedMilkItemObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedMilkItemAni, Vector3.zero),
                }));
                break;
            case GameItemId.Feed_Beef:
                StartCoroutine(playItemsAni(new GameItemAniData[]
                {
                    new GameItemAniData(mGameMainController.SceneCharacterTrans.gameObject, mData.FeedBeefAni, Vector3.zero),
                    new GameItemAniData(InstantiateItemObj(mFeedBeefContainerObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedBeefContainerAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                    new GameItemAniData(InstantiateItemObj(mFeedBeefItemObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedBeefItemAni,new Vector3(-0.4F, 0.2F, 0.32F)),
                }));
                break;
            case GameItemId.Feed_Egg:
                StartCoroutine(playItemsAni(new GameItemAniData[]
                {
                    new GameItemAniData(mGameMainController.SceneCharacterTrans.gameObject, mData.FeedEggAni, Vector3.zero),
                    new GameItemAniData(InstantiateItemObj(mFeedEggContainerObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedEggContainerAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                    new GameItemAniData(InstantiateItemObj(mFeedEggItemObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedEggItemAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                }));
                break;
            case GameItemId.Feed_Sausage:
                StartCoroutine(playItemsAni(new GameItemAniData[]
                {
                    new GameItemAniData(mGameMainController.SceneCharacterTrans.gameObject, mData.FeedSausageAni, Vector3.zero),
                    new GameItemAniData(InstantiateItemObj(mFeedSausageContainerObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedSausageContainerAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                    new GameItemAniData(InstantiateItemObj(mFeedSausageItemObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedSausageItemAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                }));
                break;
            case GameItemId.Feed_Cake:
                StartCoroutine(playItemsAni(new GameItemAniData[]
                {
                    new GameItemAniData(mGameMainController.SceneCharacterTrans.gameObject, mData.FeedCakeAni, Vector3.zero),
                    new GameItemAniData(InstantiateItemObj(mFeedCakeContainerObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedCakeContainerAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                    new GameItemAniData(InstantiateItemObj(mFeedCakeItemObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), new string[]{"Take 001_d1","Take 0010"}, new Vector3(-0.4F, 0.2F, 0.32F)),
                }));
                break;
            case GameItemId.Feed_Popsicle:
                 StartCoroutine(playItemsAni(new GameItemAniData[]
                {
                    new GameItemAniData(mGameMainController.SceneCharacterTrans.gameObject, mData.FeedPopsicleAni, Vector3.zero),
                    new GameItemAniData(InstantiateItemObj(mFeedPopsicleContainerObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedPopsicleContainerAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                    new GameItemAniData(InstantiateItemObj(mFeedPopsicleItemObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), new string[]{"Take 001_d3","Take 0010_d2"}, new Vector3(-0.4F, 0.2F, 0.32F)),
                }));
                break;
            case GameItemId.Feed_IceCream:
                 StartCoroutine(playItemsAni(new GameItemAniData[]
                {
                    new GameItemAniData(mGameMainController.SceneCharacterTrans.gameObject, mData.FeedIcecreamAni, Vector3.zero),
                    new GameItemAniData(InstantiateItemObj(mFeedIcecreamContainerObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), mData.FeedIcecreamContainerAni, new Vector3(-0.4F, 0.2F, 0.32F)),
                    new GameItemAniData(InstantiateItemObj(mFeedIcecreamItemObj, mMyCamera.WorldToScreenPoint(mCurSelectItem.transform.position)), new string[]{"Take 001_d2","Take 0010_d1"}, new Vector3(-0.4F, 0.2F, 0.32F)),
                }));
                break;
        }
    }

    /// <summary>
    /// Only acts when the drop was not accepted (mIsDrag false). It then brings the prompt back
    /// unless a feeding is playing, lowers the depth and stops the tip. An accepted drop is cleaned
    /// up by playItemsAni instead.
    /// </summary>
    protected void OnItemDragDorpRelease(GameUIDragDropItem pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        
        if (mIsDrag)
        {
            return;
        }

        if (mPlayStatus != PlayStatus.PlayingAni)
        {
            AllowShowPrompt = true;
        }
        
        pItem.GetComponent<UISprite>().depth = resumeUIDepths;
        mTipController.StopTipEffect();
    }

    /// <summary>
    /// Handles the buttons specific to this scene and passes any other id to the base class. Paging
    /// buttons slide the food panel to y 768 or y 0 over 0.3 seconds.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool rIsButtonHit = true;
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Effect:
                iTween.MoveTo(foodUIParent,iTween.Hash("position",Vector3.up * 768f,"time",0.3f,"islocal",true));
                break;
            case GameButtonId.Common_Scene_Down:
                iTween.MoveTo(foodUIParent,iTween.Hash("position",Vector3.zero,"time",0.3f,"islocal",true));
                break;
            case GameButtonId.Feed_Gift:
            // Started by name, so each click starts another ShowGift run. ShowGift itself
            // dismisses the gift already on screen.
            StartCoroutine("ShowGift");
                break;
            case GameButtonId.Map_PaintGame:
                {
                    //Call Painting Action in Kitchen Scene Clicked;
                    Dictionary<string,object> tDictionary = new Dictionary<string, object>();
                    tDictionary.Add("Click", "Click");
                    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Kitchen_Click_Painting", tDictionary);

                    // Records Feed as the scene to come back to, then switches to the painting
                    // scene and ends this session.
                    GameData.SharedData.targetSceneIdToPainting = GameSceneId.Feed;
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.PaintGame);

                    PlayEnd();
                }
                break;
            default:
                rIsButtonHit = false;
                break;
        }
        
        if (!rIsButtonHit)
        {
            rIsButtonHit = base.ProcessButtonClick(pButton);
        }
        
        return rIsButtonHit;
    }

    protected override bool AllowUITouch
    {
        get
        {
            return base.AllowUITouch;
        }
    }

    /// <summary>
    /// Each of these virtual drag hooks only checks AllowUITouch in this class. An override can add
    /// behaviour after that check.
    /// </summary>
    protected virtual void OnSpriteButtonDragStart(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (!AllowUITouch)
        {
            return;
        }
        Vector2 pos = UICamera.currentTouch.pos;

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
    /// After the base shake, slides the food panel to the page that holds the shaken item, over 0.2
    /// seconds. The split matches the page choice in ShowGift.
    /// </summary>
    protected override void ShakeItemButton(GameUIDragDropItem pItem)
    {
        base.ShakeItemButton(pItem);

        switch (pItem.mItemId)
        {
            case GameItemId.Feed_DogFood:
            case GameItemId.Feed_Cake:
            case GameItemId.Feed_Popsicle:
            case GameItemId.Feed_IceCream:
                iTween.MoveTo(foodUIParent,iTween.Hash("position",Vector3.up * 768f,"time",0.2f,"islocal",true));
                break;
            case GameItemId.Feed_Milk:
            case GameItemId.Feed_Beef:
            case GameItemId.Feed_Egg:
            case GameItemId.Feed_Sausage:
                iTween.MoveTo(foodUIParent,iTween.Hash("position",Vector3.zero,"time",0.2f,"islocal",true));
                break;
        }
    }

    /// <summary>
    /// Plays one feeding. Spawned objects move to their target positions, then clips play step by
    /// step across all entries, each step timed by the character's clip. Afterwards it restores the
    /// button, starts the stars, destroys the spawned objects and clears the busy state.
    /// </summary>
    private IEnumerator playItemsAni(GameItemAniData[] pItemAniDatas)
    {
        mTipController.StopTipEffect();
        mCharacterAnimPlayerController.StopLoopAnimAndAudio();

        mPlayStatus = PlayStatus.PlayingAni;
        Debug.LogWarning("playItemsAni mPlayStatus is :" + mPlayStatus);

        if(pItemAniDatas == null)
            Debug.LogError("ItemAniDatas is null, please checkout it!!!");
           

        bool isWaitItemMoveToPos = false;
        foreach (GameItemAniData itemAniData in pItemAniDatas)
        {
            // The character entry has a zero position, so it is never moved. A single 0.2 second
            // wait covers every move, because all the tweens start together and last 0.2 seconds.
            if(itemAniData.mItemPos != Vector3.zero)
            {
                iTween.MoveTo(itemAniData.mItem, iTween.Hash("position", itemAniData.mItemPos, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
                isWaitItemMoveToPos = true;
            }
        }
        if (isWaitItemMoveToPos)
        {
            yield return new WaitForSeconds(0.2f);
        }

        int i = 0;
		AnimationClip tAnimationClip = null;

		Debug.LogWarning ("pItemAniDatas[0].mItemAnis.Length is:" + pItemAniDatas[0].mItemAnis.Length);
        // The number of steps comes from the first entry, the character's clip array. Example with
        // three character clips: step 0 plays the look-to and pour sounds, step 1 plays none, and
        // step 2 plays the eat sound. With one clip only the step-0 sounds play, because the eat
        // sound sits in the else branch.
        while (i < pItemAniDatas[0].mItemAnis.Length)
        {
			foreach (GameItemAniData itemAniData in pItemAniDatas)
			{
				// An empty name skips that entry for this step. tAnimationClip then keeps the
				// character clip from an earlier step, and its length still sets this step's wait.
				if (itemAniData.mItemAnis[i] != string.Empty)
				{
					PlayAniStartEvent(itemAniData.mItem, itemAniData.mItemAnis[i]);
					itemAniData.mItem.GetComponent<Animation>().Play(itemAniData.mItemAnis[i]);
					if(itemAniData.mItem == mGameMainController.SceneCharacterTrans.gameObject)
					{
						tAnimationClip=itemAniData.mItem.GetComponent<Animation>().GetClip(itemAniData.mItemAnis[i]);
					}
				}
			}
			if (tAnimationClip == null)
			{
				Debug.LogError ("AnimationClip is null, please checkout it!!!");
			}
			if(i==0)
			{
				PlayTargetEffectAudio(GameAudioClipType.Feed_LookTo);
				StartCoroutine(playPourEffectAudio());
			}
			else
			{
				if(i==(pItemAniDatas[0].mItemAnis.Length-1))
					playEatEffectAudio(mCurSelectItem.mItemId);
			}
            yield return new WaitForSeconds(tAnimationClip.length);
           
            foreach (GameItemAniData itemAniData in pItemAniDatas)
            {
                PlayAniFinshEvent(itemAniData.mItem, itemAniData.mItemAnis[i]);
            }
            i++;
        }

        //show item status
        mCurSelectItem.transform.localPosition = Vector3.zero;
        mCurSelectItem.transform.localScale = Vector3.zero;
        iTween.ScaleTo(mCurSelectItem.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
        mFinishedParitlce.Play();
        PlayTargetEffectAudio(GameAudioClipType.Shower_StarsAudio);

        StartCoroutine(PlayStar(mCurSelectItem.mItemId));

        GameNewFlagButton pNewFlagButton = mCurSelectItem.GetComponent<GameNewFlagButton>();
        if (pNewFlagButton != null)
        {
            pNewFlagButton.HideNewFlag(newFlagPrefixString + mCurSelectItem.mItemId);
        }

        // Only the spawned container and food objects are destroyed. The character entry is
        // skipped because it is the scene's own character.
        foreach (GameItemAniData itemAniData in pItemAniDatas)
        {
            if (itemAniData.mItem != mGameMainController.SceneCharacterTrans.gameObject)
            {
                Destroy(itemAniData.mItem);
            }
        }
        pItemAniDatas = null;

        mCharacterAnimPlayerController.PlayCharacterAnimLoop(GameCharacterAnimType.FeedEatby);
        
        
        // Clearing mIsDrag last releases the drag handlers, the character tap and OpenTip's wait,
        // after everything else has been reset.
        mIsDrag = false;
        mPlayStatus = PlayStatus.Play;
        mUIToolShieldObj.SetActive(false);
        mCurSelectItem.IsCollision = false;
        mCurSelectItem.ForceResume();
        AllowShowPrompt = true;
        
    }

    /// <summary>
    /// Empty hooks called before each clip starts and after each step ends, for every entry.
    /// </summary>
    void PlayAniStartEvent(GameObject pItem, string pAniName) 
	{

    }

    void PlayAniFinshEvent(GameObject pItem, string pAniName) 
	{

    }

    /// <summary>
    /// Resets the budget of the given item to the same starting value as its field initializer.
    /// Items that are not food leave every budget unchanged.
    /// </summary>
    void initStarCount(GameUIDragDropItem pItem){
        switch(pItem.mItemId)
        {
        case GameItemId.Feed_DogFood:
            DogFoodValue = 20;
            break;
        case GameItemId.Feed_Milk:
            MilkValue = 17;
            break;
        case GameItemId.Feed_Beef:
            BeefValue = 32;
            break;
        case GameItemId.Feed_Egg:
            EggValue = 15;
            break;
        case GameItemId.Feed_Sausage:
            SausageVaule = 23;
            break;
        case GameItemId.Feed_Cake:
            CakeValue = 23;
            break;
        case GameItemId.Feed_Popsicle:
            PopsicleValue = 23;
            break;
        case GameItemId.Feed_IceCream:
            IcecreamValue = 23;
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Draws one star value from the item's remaining budget using the base class's
    /// RandomOneStarValue. A positive draw is taken off the budget, and the draw is returned as is.
    /// Ids that are not food return 0, which ends PlayStar's loop at once.
    /// </summary>
    int GetStarCount(GameItemId pItemId)
    {
        switch(pItemId)
        {
        case GameItemId.Feed_DogFood:
            int dogFoodPlus = RandomOneStarValue(DogFoodValue);
            if(dogFoodPlus >0){
                DogFoodValue -=  dogFoodPlus;
                return dogFoodPlus;
            }else
            {
               return dogFoodPlus;
            }
        case GameItemId.Feed_Milk:
            int MilkPlus = RandomOneStarValue(MilkValue);
            if(MilkPlus >0){
                MilkValue -=  MilkPlus;
                return MilkPlus;
            }else
            {
               return MilkPlus;
            }
        case GameItemId.Feed_Beef:
            int BeefPlus = RandomOneStarValue(BeefValue);
            if(BeefPlus >0){
                BeefValue -=  BeefPlus;
                return BeefPlus;
            }else
            {
               return BeefPlus;
            }
        case GameItemId.Feed_Egg:
            int EggPlus = RandomOneStarValue(EggValue);
            if(EggPlus >0){
                EggValue -=  EggPlus;
                return EggPlus;
            }else
            {
               return EggPlus;
            }
        case GameItemId.Feed_Sausage:
            int SausageVaulePlus = RandomOneStarValue(SausageVaule);
            if(SausageVaulePlus >0){
                SausageVaule -=  SausageVaulePlus;
                return SausageVaulePlus;
            }else
            {
               return SausageVaulePlus;
            }
        case GameItemId.Feed_Cake:
            int CakeValuePlus = RandomOneStarValue(CakeValue);
            CakeValue -=CakeValuePlus>0? CakeValuePlus : 0;
            return CakeValuePlus;
        case GameItemId.Feed_Popsicle:
            int PopsicleValuePlus = RandomOneStarValue(PopsicleValue);
            PopsicleValue -=PopsicleValuePlus>0? PopsicleValuePlus : 0;
            return PopsicleValuePlus;
        case GameItemId.Feed_IceCream:
            int IcecreamValuePlus = RandomOneStarValue(IcecreamValue);
            IcecreamValue -=IcecreamValuePlus>0? IcecreamValuePlus : 0;
            return IcecreamValuePlus;
        default:
            return 0;
        }
    }
    /// <summary>
    /// Sends star icons until a draw is not positive, starting one icon every 0.4 seconds. Example
    /// for dog food with draws 5, 3 and 0: the budget goes 20, 15, 12, two icons carrying 5 and 3
    /// fly from (0, 300) to the status icon, and the budget is then reset to 20.
    /// </summary>
    IEnumerator PlayStar(GameItemId pItem) 
    {
        // Captured before the first wait, because a new drop can change mCurSelectItem while this
        // coroutine is still running.
        GameUIDragDropItem tFedItem = mCurSelectItem;
        int itemCount = GetStarCount(pItem );

        while (itemCount > 0) 
        {
            StartCoroutine(ItemStatusSingleFinished(new Vector3(0, 300),
                GameObject.FindWithTag("Scene_StatusIcon").transform.position, itemCount));

            itemCount = GetStarCount(pItem);
            yield return new WaitForSeconds(.4f);
        }

        // Refills the budget of the item fed, even if another item is selected by now.
        initStarCount(tFedItem);
    }

	/// <summary>
	/// Shows the gift count, capped at display as "99+". For example 7 shows "7" and 150 shows
	/// "99+". The button's tween plays while at least one gift remains and is disabled at zero.
	/// Nothing happens before InitUI has found the label.
	/// </summary>
	void UpdateGiftCount ()
	{
		if(mGiftCountLabel!=null)
		{
			int theGiftCount = mData.GiftCount;
			string giftCountString = (theGiftCount != int.MaxValue && theGiftCount <= 99) ? theGiftCount.ToString() : "99+";		
			mGiftCountLabel.text = giftCountString;
			bool isActive = theGiftCount > 0; 
			UITweener mTween =mGiftButtonObject.GetComponent<UITweener>();
			if (isActive) 
			{
				mTween.enabled = true;
				mTween.PlayForward();
			}
			else
			{
				mTween.enabled=false;
			}
		}
	}

	/// <summary>
	/// Opens one gift when any remain. The gift carries a random food and an amount from 1 to 3, is
	/// shown over the scene, and credits that amount once its effect has hidden. A gift still on
	/// screen is dismissed and credited through DelayAddGiftCount before the new one appears.
	/// </summary>
	private IEnumerator ShowGift()
	{
        if (mData.GiftCount > 0)
        {
            GameObject tempGift = null;
            if (mCurrentGift != null)
            {
                if (mGiftTip != null && mGiftTip.activeSelf && isCanFingerTip)
                {
                    isCanFingerTip = false;
                    Destroy(mGiftTip);
                }
                StartCoroutine(mCurrentGift.transform.GetComponent<GameGiftEffect>().StartGiftDisappear());
                // Passes mGiftFoodCategory before the switch below overwrites it, so the old gift is
                // credited with its own food type.
                StartCoroutine(DelayAddGiftCount(mCurrentGift, mGiftFoodCategory));
                // Waits one frame after starting the old gift's dismissal, before the new gift
                // replaces mCurrentGift.
                yield return new WaitForEndOfFrame();
            }
            mData.GiftAdd(-1);
            UpdateGiftCount();

            // The integer overload of Random.Range excludes its maximum, so this gives 1, 2 or 3,
            // and the range for randomType gives 1 through 8, one case each.
            int randomCount = UnityEngine.Random.Range(1, 4);

			GameObject pGiftParentObj = GameObject.Find("Anchor (Center)");
			mCurrentGift = TallenorGlobalDefs.AddChild(pGiftParentObj, (string)null, mGetGiftPrefab);
            mCurrentGift.transform.localPosition = Vector3.zero;
            PlayTargetEffectAudio(GameAudioClipType.common_GetGiftAudio);
            int randomType = UnityEngine.Random.Range(1, 9);
            tempGift = mCurrentGift;
            string name = string.Empty;
            bool isInFirstPage = true;
            switch (randomType)
            {
                case 1:
                    isInFirstPage = true;
                    mGiftFoodCategory = GameConsumeCategory.DogFood;
                    name = "puppy_feed_btn_cookies";
        		    // Each case gives the gift effect the transform of the matching food button
        		    // and picks the sprite for the gift icon.
        		    mCurrentGift.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Feed - DogFood").transform;
                    break;
                case 2:
                    isInFirstPage = false;
                    mGiftFoodCategory = GameConsumeCategory.Milk;
                    name = "puppy_feed_btn_milk";
        		    mCurrentGift.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Feed - Milk").transform;
                    break;
                case 3:
                    isInFirstPage = false;
                    mGiftFoodCategory = GameConsumeCategory.Egg;
                    name = "puppy_feed_btn_eggs";
        		    mCurrentGift.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Feed - Egg").transform;
                    break;
                case 4:
                    isInFirstPage = false;
                    mGiftFoodCategory = GameConsumeCategory.Beef;
                    name = "puppy_feed_btn_steak";
        		    mCurrentGift.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Feed - Beef").transform;
                    break;
                case 5:
                    isInFirstPage = false;
                    mGiftFoodCategory = GameConsumeCategory.Sausage;
                    name = "puppy_feed_btn_sausage";
        		    mCurrentGift.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Feed - Sausage").transform;
                    break;
                case 6:
                    isInFirstPage = true;
                    mGiftFoodCategory = GameConsumeCategory.Cake;
                    name = "cake";
        		    mCurrentGift.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Feed - Cake").transform;
                    break;
                case 7:
                    isInFirstPage = true;
                    mGiftFoodCategory = GameConsumeCategory.Icecream;
                    name = "icecream";
        		    mCurrentGift.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Feed - IceCream").transform;
                    break;
                case 8:
                    isInFirstPage = true;
                    mGiftFoodCategory = GameConsumeCategory.Popsicle;
                    name = "popside";
        		    mCurrentGift.GetComponent<GameGiftEffect>().UiCategoryButtonTrans = GameObject.Find("UI - Sprite Button (Id) - Feed - Popsicle").transform;
                    break;
            }

            // Scrolls the food panel to the page that holds the granted food, so its button can be
            // seen when the gift resolves.
            Vector3 pPos = isInFirstPage?Vector3.up*768f : Vector3.zero;
            iTween.MoveTo(foodUIParent,iTween.Hash("position",pPos,"time",0.15f,"islocal",true));
            if (name != string.Empty)
            {
                mCurrentGift.GetComponent<GameGiftEffect>().foodIconTrans.GetComponent<UISprite>().spriteName = name;
                mCurrentGift.GetComponent<GameGiftEffect>().foodIconTrans.GetComponent<UISprite>().MakePixelPerfect();
                mCurrentGift.GetComponent<GameGiftEffect>().foodIconTrans.localScale = new Vector3(1.2f,1.2f,1f);
            }
           
            // The amount is stored only in this label as "X" followed by the number. Both
            // crediting paths read it back by trimming 'X' and parsing, so the format here must
            // stay parseable.
            mCurrentGift.GetComponent<GameGiftEffect>().label.text = string.Format("X{0}", randomCount);
            mCurrentGift.GetComponent<GameGiftEffect>().label.fontSize = 70;
            mCurrentGift.GetComponent<GameGiftEffect>().label.MakePixelPerfect();

            // The finger tip is handed to the gift only while the tip object still exists, is not
            // already shown, and the tip has not been turned off.
            if (mGiftTip != null && !mGiftTip.activeSelf && isCanFingerTip)
            {
                mCurrentGift.GetComponent<GameGiftEffect>().mFingerTips = mGiftTip;
            }
            yield return new WaitForSeconds(1f);
            PlayTargetEffectAudio(GameAudioClipType.common_GiftEffectAudio);
            // Polls each frame until the gift effect reports that it is hidden. If another
            // ShowGift has replaced mCurrentGift meanwhile, this run exits, and the older gift is
            // credited by DelayAddGiftCount instead, so it is not counted twice.
            while (!mCurrentGift.GetComponent<GameGiftEffect>().IsGiftEffectHide)
            {
                if(tempGift != mCurrentGift)
                    yield break;
                yield return new WaitForEndOfFrame();
            }
            if (mCurrentGift != null)
            {
                GameData.SharedData.AddConsumeRemainingCount(mGiftFoodCategory, int.Parse(mCurrentGift.GetComponent<GameGiftEffect>().label.text.Trim(new char[] { 'X' })));
                Destroy(mCurrentGift);
            }
            UpdateFeedButtonState();
            // With pIsStop set, PlayTargetEffectAudio only clears the clip on this object's
            // AudioSource and returns.
            PlayTargetEffectAudio(GameAudioClipType.common_GiftEffectAudio,false,true);
        }
	}

    /// <summary>
    /// Waits for the dismissed gift's effect to hide, then credits its amount to the category
    /// captured when it was dismissed. It then refreshes the buttons and starts the gift's own
    /// delayed destroy.
    /// </summary>
    IEnumerator DelayAddGiftCount(GameObject gift, GameConsumeCategory type)
    {
        while (!gift.GetComponent<GameGiftEffect>().IsGiftEffectHide)
        {
            yield return new WaitForEndOfFrame(); 
        }
        GameData.SharedData.AddConsumeRemainingCount(type, int.Parse(gift.GetComponent<GameGiftEffect>().label.text.Trim(new char[] { 'X' })));
        UpdateFeedButtonState();
        StartCoroutine(gift.transform.GetComponent<GameGiftEffect>().DelayDestory());
        yield break;
    }

	/// <summary>
	/// Plays the pour sound for the food being fed. The egg sound is delayed by 0.6 seconds. Cake,
	/// ice cream and popsicle have no pour sound.
	/// </summary>
	private IEnumerator playPourEffectAudio(){
		switch (mCurSelectItem.mItemId) {
		case GameItemId.Feed_DogFood:
			PlayTargetEffectAudio(GameAudioClipType.Feed_PourDogfood);
			break;
		case GameItemId.Feed_Milk:
			PlayTargetEffectAudio(GameAudioClipType.Feed_PourMilk);
			break;
		case GameItemId.Feed_Beef:
			PlayTargetEffectAudio(GameAudioClipType.Feed_PourBeef);
			break;
		case GameItemId.Feed_Egg:
			yield return new WaitForSeconds(0.6f);
			PlayTargetEffectAudio(GameAudioClipType.Feed_PourEggs);
			break;
		case GameItemId.Feed_Sausage:
			PlayTargetEffectAudio(GameAudioClipType.Feed_PourSausage);
			break;
		}
        yield break;
	}
	
	/// <summary>
	/// Picks one of three general eating sounds at random (Range 1 to 4 gives 1, 2 or 3). Cake, ice
	/// cream and popsicle override this with their own sounds, 4, 5 and 6.
	/// </summary>
	private void playEatEffectAudio(GameItemId pTargetItemId=GameItemId.None){
		int tEffestNumberIndex = UnityEngine.Random.Range (1, 4);
        switch (pTargetItemId)
		{
		case GameItemId.Feed_Cake:
			tEffestNumberIndex=4;
			break;
		case GameItemId.Feed_IceCream:
			tEffestNumberIndex=5;
			break;
		case GameItemId.Feed_Popsicle:
			tEffestNumberIndex=6;
			break;
		}
		switch(tEffestNumberIndex)
		{
		case 1:
			PlayTargetEffectAudio(GameAudioClipType.Feed_Eat01);
			break;
		case 2:
			PlayTargetEffectAudio(GameAudioClipType.Feed_Eat02);
			break;
		case 3:
			PlayTargetEffectAudio(GameAudioClipType.Feed_Eat03);
			break;
		case 4:
			PlayTargetEffectAudio(GameAudioClipType.Feed_EatCake);
			break;
		case 5:
			PlayTargetEffectAudio(GameAudioClipType.Feed_EatIcecream);
			break;
		case 6:
			PlayTargetEffectAudio(GameAudioClipType.Feed_EatPopsicle);
			break;
		}
	}

    /// <summary>
    /// Waits until the status value reaches 100 and no feeding or tap animation is running, then
    /// plays fireworks 100 units above the center anchor. After 2 seconds, and once no scene-select
    /// popup is open, it moves on to the Race scene. PlayEnd stops it by name.
    /// </summary>
    IEnumerator OpenTip()
    {
        while (mCurStatusValue < 100f)
        {
            yield return new WaitForEndOfFrame();
        }

        while (mIsDrag)
        {
            yield return new WaitForEndOfFrame();
        }

		GameObject pGiftParentObj = GameObject.Find("Anchor (Center)");
		GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(pGiftParentObj, (string)null, mFireWorkPrefab);
		pFireWorkObj.transform.localPosition = Vector3.up * 100;
        PlayTargetEffectAudio(GameAudioClipType.FireWork_Audio);
        yield return new WaitForSeconds(2F);
        while (GameObject.Find("Popup - Obj - SelectScene(Clone)") != null)
        {
            yield return new WaitForEndOfFrame();
        }
        
        StartCoroutine(EnterNextSceneOnTip(GameSceneId.Race));
    }
    
    /// <summary>
    /// Looks up the resource path for the clip type and does nothing when that path is empty or the
    /// clip cannot be loaded. A one-shot call plays through NGUITools.PlaySound. A looping call
    /// uses this object's AudioSource, which is added on first use.
    /// </summary>
    private void PlayTargetEffectAudio(GameAudioClipType pTargetType, bool pIsLoop = false,bool pIsStop = false)
    {
        string audioClip = mData.GameSceneAudioClipData(pTargetType);
        if (audioClip == string.Empty)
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
        AudioClip targetAudioClip = Resources.Load(audioClip, typeof(AudioClip)) as AudioClip;
        if (targetAudioClip== null)
        {
            return;
        }
        if (pIsLoop)
        {
            // A looping clip that is already assigned is left alone, so calling again does not
            // restart it.
            if (GetComponent<AudioSource>().clip != targetAudioClip)
            {
                GetComponent<AudioSource>().loop = true;
                GetComponent<AudioSource>().clip = targetAudioClip;
                GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            NGUITools.PlaySound(targetAudioClip);
        }

    }	
    
    /// <summary>
    /// Called after a store purchase succeeds, so that unlocked items lose their lock state on the
    /// buttons.
    /// </summary>
    public override void OnStoreSuccessful()
    {
        UpdateFeedButtonState();
    }

    /// <summary>
    /// recheck button state like free/lock
    /// </summary>
    private void UpdateFeedButtonState()
    {
        // Refreshes each button's data and allows it to move again. This undoes the IsCanMove =
        // false set by isButtonEnable, and it runs from PlayStart, the reward-ad refresh event,
        // store success and gift crediting.
        GameUIDragDropItem[] allDragItemCompoment = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem dragItemCompoment in allDragItemCompoment)
        {
            GameFeedButtonData mFeedData = dragItemCompoment.gameObject.GetComponent<GameFeedButtonData>();
            mFeedData.updateStatus();
            dragItemCompoment.IsCanMove = true;
        }
    }
    /// <summary>
    /// Returns true for an unlocked item. A locked item has its drag stopped and its movement
    /// blocked, then either the reward-ad unlock flow or the mini store opens, depending on its
    /// state. Both locked paths return false.
    /// </summary>
    private bool isButtonEnable(GameUIDragDropItem pItem)
    {
        GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
        bool isLock = pFeedData.isLock;
        if (isLock)
        {
            pItem.StopDraging();
            pItem.IsCanMove = false;
            if (pFeedData.isGetFreeState)
            {
				GameMainController.ActivitiesNumberCount("Video_Item_Available_Clicked", mData.mSceneName[GameSceneId.Feed], pFeedData.name);
  
                GameUnlockItemController pUnlockItemController = pItem.GetComponent<GameUnlockItemController>();
                // Grants one count only when the ad succeeds. The buttons are refreshed and
                // movement is restored in either case, so a failed ad does not leave the item
                // stuck.
                StartCoroutine(pUnlockItemController.ShowRewardAdsUnlockItem((bool pResult) => { if (pResult) pFeedData.AddOne(); UpdateFeedButtonState(); pItem.IsCanMove = true; }));
            }
            else if (pFeedData.isLcokState)
            {
				GameMainController.ActivitiesNumberCount("Video_Item_Not_Available_Clicked", mData.mSceneName[GameSceneId.Feed], pFeedData.name);
            	StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.SceneLimitation_Food_Dresses, null));
				GameMainController.ActivitiesNumberCount("Got_to_Store","Source",mData.mSceneName[SceneId] + "_" + pItem.name);
            }
        }
        return !isLock;
    }

    /// <summary>
    /// After the base class declines the tap, a physics raycast from the main camera checks whether
    /// the character root was hit. If so, and nothing is busy, it sets mIsDrag and plays the tap
    /// reaction, which also holds off feeding and OpenTip. The method returns false even when the
    /// tap is handled.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
        else
        {
            Ray mTouchRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit mHit;
            if (Physics.Raycast(mTouchRay, out mHit))
            {
                if (mHit.transform.tag == "Scene_Character_Root")
                {
                    if (!mIsDrag && !isPlayTapingAnimation)
                    {
                        mCharacterAnimPlayerController.StopLoopAnimAndAudio();
                        mIsDrag = true;
                        isPlayTapingAnimation = true;
                        StartCoroutine(PlayTapAnimation());
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Cross-fades to the tap clip over 0.1 seconds and plays the head-tap sound. After 1 second it
    /// clears both busy flags and resumes the character's looping eating-idle animation.
    /// </summary>
    IEnumerator PlayTapAnimation()
    {
        mCharacterTrans.GetComponent<Animation>().CrossFade("eat_click", 0.1F);

        PlayTargetEffectAudio(GameAudioClipType.Park_TapHeadAudio);
        yield return new WaitForSeconds(1f);
        mIsDrag = false;
        isPlayTapingAnimation = false;
        mCharacterAnimPlayerController.PlayCharacterAnimLoop(GameCharacterAnimType.FeedEatby);
        yield break;
    }

    private enum PlayStatus
    {
        None,
        Play,
        PlayingAni,
    }
}
