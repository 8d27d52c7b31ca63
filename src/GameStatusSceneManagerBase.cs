/*
 * Runs a Unity scene that shows the dressed character and a status bar that fills toward 100. Init
 * loads a level, InitContent moves the camera and shows the character, and CleanContent undoes
 * both and then loads "Empty". The bar total lives in mCurStatusValue and changes only in
 * AddStatusValue. That method is fed by the static GameUIStatusValueButton.sendStatusValue event,
 * which InitUI subscribes and CleanUI unsubscribes. Star buttons sit in the slots of
 * mData.StatusValueObjsPos and are tracked in mStatusValueObjs, while a home popup and an
 * idle-driven bubble prompt share the AllowShowPrompt flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 含有角色或盒子上下场景的基类
/// </summary>

[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameStatusSceneManagerBase : GameSceneManagerBase
{
    /// <summary>
    /// Holds the popup prefab itself, not a name; showHomePopup instantiates it under the screen
    /// root.
    /// </summary>
    public GameObject mHomePopupPrefabName;
    /// <summary>
    /// The live popup instance, non-null only while it is open; ProcessBackEvent uses that to
    /// decide whether Back closes it, and onHideHomePopupComplete clears it.
    /// </summary>
    private GameObject mHomePopup;
    /// <summary>
    /// Level that Init loads with SceneManager.LoadScene; CleanContent always loads the literal
    /// "Empty" instead.
    /// </summary>
    public string SceneLevelName = "Empty";
    /// <summary>
    /// Camera pose that InitContent applies; the previous pose is kept in mOldMainCameraPos/Ang and
    /// written back in CleanContent.
    /// </summary>
    public Vector3 mCurMainCameraPos = new Vector3(-0.25f, 0.42f, 1.829f);
    public Vector3 mCurMainCameraAng = new Vector3(5f, 180, 0);
    /// <summary>
    /// Prefab instantiated once for each star by ItemStatusSingleFinished.
    /// </summary>
    public GameObject StatusItemObjName;
    protected Vector3 mOldMainCameraPos;
    protected Vector3 mOldMainCameraAng;

    protected Transform mCharacterRootTrans;
    protected Transform mCharacterTrans;
    protected GameData mData;

    protected TallenorDressController mDressController;

    /// <summary>
    /// Running bar total shown as "value/100"; AddStatusValue clamps it at 100, and in the Feed
    /// scene InitUI seeds it from mData.mFeedStarCount.
    /// </summary>
    protected float mCurStatusValue;
    protected GameObject mCurStausLabel;

    //渐变Scale:23,用于状态条的
    protected GameObject mStatusObj;
    //渐变Scale:24，用于状态条上的图标
    protected GameObject mStatusIcon;
    //摇晃Scale:13，用于状态条上的小发光动画
    protected GameObject mStatusFG;
    protected GameUIDragDropItem mCurSelectItem;
    /// <summary>
    /// 用来存储场景上状态值的坐标
    /// </summary>
    protected Dictionary<Vector3, GameUIStatusValueButton> mStatusValueObjs;

    /// <summary>
    /// Only swapped in ProcessButtonClick; while it is null the selection swap and the early return
    /// for an already-selected scene are skipped.
    /// </summary>
    protected GameUISlectSceneButton mCurSelectSceneBtn;
    #region SceneObjects
    #endregion
    protected TallenorRoleIdleAnimationPlayer mCharacterAnimPlayer;
    #region GamePrompt
    public GameObject BubblePromptPrefab;
    /// <summary>
    /// Existence of this object is what IsFeedPromptVisible reports.
    /// </summary>
    protected GameObject mGamePrompt;
    protected GameObject mUiPromptPanel;
    /// <summary>
    /// The popup's close button, found in showHomePopup, so Back can run the same completion path
    /// as tapping close.
    /// </summary>
    protected IGameUIButtonIdentifier mCloseBtn;
    /// <summary>
    /// True when Feed opens with stars already stored; it makes the first StarItweenScale call skip
    /// the particle and sound, then it resets.
    /// </summary>
    private bool isFirstEnterFeed;
    /// <summary>
    /// Latch so the full-bar sound plays once; it is preset when Feed opens already at 100 or more.
    /// </summary>
    private bool isPlayStatusValueSound;
    private float autoAdd;
    private float time;

    //角色在待机时间
    private float mCharacterIdleTime;
    /// <summary>
    /// Cleared while the home popup is open and set again when the popup closes without a scene
    /// change; ShowPrompt and the idle timer both respect it.
    /// </summary>
    protected bool AllowShowPrompt = true;
    #endregion

    #region 继承方法
    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // ORs UI and Content into the flags the base set, keeping the base's own element types.
        mOwnedSceneElementTypes |= TallenorSceneManagerBase.SceneElementType.UI | TallenorSceneManagerBase.SceneElementType.Content;
    }
    protected override void Init()
    {
        base.Init();

        // Must exist before any star is placed or AddStatusValue looks up a slot.
        mStatusValueObjs = new Dictionary<Vector3, GameUIStatusValueButton>();

        mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
        mCharacterTrans = mGameMainController.SceneCharacterTrans;
        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
        //加载空场景
        SceneManager.LoadScene(SceneLevelName);
    }

    protected override void Clean()
    {
        base.Clean();

    }

    protected override void InitContent()
    {
        base.InitContent();
        // The old pose is saved before being overwritten so CleanContent can put the camera back.
        mOldMainCameraPos = mMainCamera.transform.transform.position;
        mMainCamera.transform.transform.position = mCurMainCameraPos;
        mOldMainCameraAng = mMainCamera.transform.localEulerAngles;
        mMainCamera.transform.localEulerAngles = mCurMainCameraAng;

        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);

        mDressController.UpdateStyleItems(true);
        // Turns the character to -35 degrees of yaw; CleanContent resets it to zero.
        mCharacterTrans.localEulerAngles = new Vector3(0, -35, 0);

        // Idle animation is stopped on the dress controller and on the character's own player, and
        // the player is disabled so it cannot restart while this scene runs.
        mDressController.StopCharacterIdleAnimation();
        mCharacterAnimPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
        mCharacterAnimPlayer.StopAnimation();
        mCharacterAnimPlayer.enabled = false;
        isPlayStatusValueSound = false;
    }

    protected override void CleanContent()
    {
        mMainCamera.transform.transform.position = mOldMainCameraPos;
        mMainCamera.transform.localEulerAngles = mOldMainCameraAng;
        //增加判空
        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        if(mCharacterTrans!=null)
        {
            mCharacterTrans.localEulerAngles = new Vector3(0, 0, 0);
            mCharacterTrans.gameObject.SetActive(false);
        }
        //循环播放角色待机动作，待机动画播放默认开启
        mDressController.StopCharacterIdleAnimation(true);
        mCharacterAnimPlayer.enabled = false;
        isPlayStatusValueSound = false;
        // Base cleanup runs after the camera and character are restored, and the empty level is
        // loaded last.
        base.CleanContent();

        //加载空场景
        UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
    }

    protected override void InitUI()
    {
        base.InitUI();
        mStatusObj = GameObject.FindWithTag("Scene_StatusObj");
        mStatusIcon = GameObject.FindWithTag("Scene_StatusIcon");
        mStatusFG = GameObject.FindWithTag("Scene_StatusFG");
        mCurStausLabel = GameObject.Find("Label-StarValue");

        // Outside Feed, a zero value only refreshes the label and bar foreground, since
        // AddStatusValue starts no animation for zero.
        if (mGameMainController.CurSceneId != GameSceneId.Feed)
        {
            AddStatusValue(0, Vector3.zero, false);

        }
        else
        {
            if (mData.mFeedStarCount > 0)
            {
                isFirstEnterFeed = true;
            }
            if(mData.mFeedStarCount >= 100)
            {
                isPlayStatusValueSound = true;
            }
            // In Feed the stored count is added once to animate the bar, and then the total is set
            // directly to the stored count.
            AddStatusValue(mData.mFeedStarCount, Vector3.zero, false);
            mCurStatusValue = mData.mFeedStarCount;

        }
        // Every star button report lands in AddStatusValue; CleanUI removes the handler so a
        // cleaned-up manager stops receiving reports.
        GameUIStatusValueButton.sendStatusValue += this.AddStatusValue;
    }

    protected override void CleanUI()
    {
        GameUIStatusValueButton.sendStatusValue -= this.AddStatusValue;
        base.CleanUI();
    }

    private void AddStatusValue(int pValue, Vector3 pPos, bool pIsRemoved)
    {
        // A reporting star frees its slot key. When pIsRemoved is true the star was already
        // evicted by ItemStatusSingleFinished and its key may hold a replacement, so nothing is
        // removed.
        if (mStatusValueObjs .ContainsKey (pPos) && !pIsRemoved)
		{
            mStatusValueObjs.Remove (pPos);
        } 
		// Adds then clamps, e.g. 96 + 7 = 103 becomes 100 and the label reads "100/100".
		mCurStatusValue += pValue;
        if (mCurStatusValue >= 100f)
            mCurStatusValue = 100f;

        if (mCurStausLabel != null)
        {
            mCurStausLabel.GetComponent<UILabel>().text = string.Format("{0}/100", mCurStatusValue);
        }

		UISlider slider = mStatusObj.GetComponent<UISlider>();
        GameObject sprite = mStatusObj.transform.Find("UI - Sprite - StatusIcon").gameObject;
        // A zero value changes neither the slider nor the icon animation.
        if (pValue != 0)
        {
			StartCoroutine(StarItweenScale(sprite));
			StartCoroutine (ValueAdd (pValue, slider,sprite));
        }

        // Slides the glow texture left by the missing fraction: width 400 at value 25 gives 400 ×
        // (0.25 − 1) = −300; at 100 the offset is 0.
        mStatusFG.transform.localPosition = new Vector3(mStatusFG.GetComponent<UITexture>().width * (mCurStatusValue / 100f - 1) , 0);

    }
	IEnumerator ValueAdd(float add,UISlider slider, GameObject sprite)
	{
        // The slider works in 0–1, so points are divided by 100; adding 7 moves 0.50 to 0.57.
        slider.value += add / 100f;
        yield return new WaitForEndOfFrame();
        // Checked after the frame ends; the sound latch means only the first time the total
        // reaches 100 plays it, while the light children are turned on each time.
        if (mCurStatusValue == 100f)
        {
            if(!isPlayStatusValueSound)
            {
                isPlayStatusValueSound = true;
                NGUITools.PlaySound(Resources.Load("1.05", typeof(AudioClip)) as AudioClip);
            }
			if (GameObject.Find ("LightEffect") != null) {
				foreach (Transform item in GameObject.Find ("LightEffect").transform) {

					if (!item.gameObject.activeSelf) {
						item.gameObject.SetActive (true);

					}
				}
			}
        }
    }
    IEnumerator StarItweenScale(GameObject sprite)
	{
        // Plays at most one idle particle system per call, with its sound, because of the break;
        // on the first Feed entry none is played.
        foreach (ParticleSystem star in sprite.GetComponentsInChildren<ParticleSystem>())
        {
            if(!star.isPlaying && !isFirstEnterFeed)
            {
                star.Play();
                NGUITools.PlaySound(Resources.Load(mData.GameSceneAudioClipData(GameAudioClipType.Shower_ToolFinishedAudio), typeof(AudioClip)) as AudioClip);
                break;
            }
                
        }
        if(isFirstEnterFeed)
        {
            isFirstEnterFeed = false;
        }
		// Pops the icon to 1.1 over 0.15 s, waits the same 0.15 s, then eases back to 1 over 0.25
		// s.
		iTween.ScaleTo(sprite,iTween.Hash("scale", new Vector3(1.1f,1.1f,1f),"islocal",true , "time", 0.15f,
        "easetype", iTween.EaseType.easeOutQuad));
		yield return new WaitForSeconds(0.15f);
		iTween.ScaleTo(sprite,iTween.Hash("scale", new Vector3(1f,1f,1f),"islocal",true , "time", 0.25f,
        "easetype", iTween.EaseType.easeOutQuad));
    }
    protected override void PlayStart()
    {
        base.PlayStart();
        // Starts the idle prompt loop, which runs only in the scenes listed in StartSHowPrompt.
        StartSHowPrompt();
    }

    protected override void PlayEnd()
    {
        base.PlayEnd();
    }

    public override bool ProcessBackEvent()
    {
        // Up overlay
        if (mHomePopup != null)
        {
            // Closes the popup as if its close button were tapped and returns true so the base
            // does not also handle Back.
            hideHomePopup(mCloseBtn);
            return true;
        }

        return base.ProcessBackEvent();
    }
    #endregion

    #region 业务方法
    protected virtual void OnItemDragDorp(GameUIDragDropItem pItem)
    {

    }

    protected virtual void OnItemDragDorpStart(GameUIDragDropItem pItem)
    {

    }


    protected virtual GameObject InstantiateItemObj(GameObject pObj, Vector3 pPosition)
    {
        // The clone has no parent, so setting localPosition places it in world space at the point
        // GetWorldPos computes from the camera.
        GameObject tObj = GameObject.Instantiate(pObj);
        tObj.transform.localPosition = TallenorGlobalDefs.GetWorldPos(mMainCamera, pPosition);

        return tObj;
    }
    #region ProcessButtonClick
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        // Assumed handled; only the default branch clears it, and then the base gets the click.
        // Common_Effect and Common_Scene_Down are consumed without action.
        bool tIsProcessed = true;
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Effect:
                break;
            case GameButtonId.Common_Scene_Down:
                break;
            case GameButtonId.Common_Scene_Feed:
                if (mCurSelectSceneBtn != null) {
                    GameUISpriteIDButton tButton = (GameUISpriteIDButton)pButton;
                    // Tapping the already-selected scene returns at once, so no analytics are sent
                    // and no switch happens.
                    if (mCurSelectSceneBtn.mButtonId == pButton.ButtonId) {
                        return true;
                    } else {
                        mCurSelectSceneBtn.Select = false;
                        mCurSelectSceneBtn = tButton.gameObject.GetComponent<GameUISlectSceneButton>();
                        mCurSelectSceneBtn.Select = true;
                    }
                }
                // The analytics event is sent only when the scene is unlocked, but the switch
                // below is requested either way.
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Feed)) {
                    Dictionary<string, object> tSpParam = new Dictionary<string, object>();
                    tSpParam.Add ("Click", "Click");
                    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Home_Selected_Kitchen", tSpParam);// "Home_Selected_Kitchen"
                }

                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Feed);
                PlayEnd();
                break;
            case GameButtonId.Common_Scene_Bedroom:
                if (mCurSelectSceneBtn != null) {
                    GameUISpriteIDButton tButton = (GameUISpriteIDButton)pButton;
                    if (mCurSelectSceneBtn.mButtonId == pButton.ButtonId) {
                        return true;
                    } else {
                        mCurSelectSceneBtn.Select = false;
                        mCurSelectSceneBtn = 
                            tButton.gameObject.GetComponent<GameUISlectSceneButton>();
                        mCurSelectSceneBtn.Select = true;
                    }
                }

                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Bedroom)) {
                    Dictionary<string, object> tSpParam = new Dictionary<string, object>();
                    tSpParam.Add ("Click", "Click");
                    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Home_Selected_Bedroom", tSpParam);// "Home_Selected_Bedroom"
                }

                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Bedroom);
                PlayEnd();

                break;
            case GameButtonId.Common_Scene_Bathroom:
                if (mCurSelectSceneBtn != null) {
                    GameUISpriteIDButton tButton = (GameUISpriteIDButton)pButton;
                    if (mCurSelectSceneBtn.mButtonId == pButton.ButtonId) {
                        return true;
                    } else {
                        mCurSelectSceneBtn.Select = false;
                        mCurSelectSceneBtn = 
                            tButton.gameObject.GetComponent<GameUISlectSceneButton>();
                        mCurSelectSceneBtn.Select = true;
                    }
                }
                if (GameData.SharedData.IsSceneAllowEnter(GameSceneId.Bathroom)) {
                    Dictionary<string, object> tSpParam = new Dictionary<string, object>();
                    tSpParam.Add ("Click", "Click");
                    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Home_Selected_Bath", tSpParam);// "Home_Selected_Bath"

                }
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Bathroom);
                PlayEnd();
                break;
            case GameButtonId.Common_Map:
                Debug.Log("离开当前场景前往主场景展示大banner");
                SdkManager.Instance.OnInMainSceneShowBigBanner();//加载并展示本地大banner （有特定时机刷新）
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                break;
            case GameButtonId.Map_Home:
                // Converts the current scene to the analytics label; any scene other than Bedroom,
                // Bathroom or Feed sends an empty string.
                GameSceneId curSceneId = GameMainController.SharedController.CurSceneId;
                string tSpParam2 = string.Empty;
                switch (curSceneId) {
                    case GameSceneId.Bedroom:
                        tSpParam2 = "Bedroom";
                        break;
                    case GameSceneId.Bathroom:
                        tSpParam2 = "Bath";
                        break;
                    case GameSceneId.Feed:
                        tSpParam2 = "Kitchen";
                        break;
                    default:
                        break;
                }
                Dictionary<string, object> tSp = new Dictionary<string, object>();
                tSp.Add ("Scene", tSpParam2);
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Clicks_on_Home_Button_within_a_Scene", tSp);
                // Hides any bubble and blocks new ones before the popup opens;
                // onHideHomePopupComplete re-enables them.
                StartCoroutine(HidePrompt());
                AllowShowPrompt = false;

                // Called with no callback, so any previous onHomeMapFinished is replaced by null.
                showHomePopup();

                break;
            default:
                tIsProcessed = false;
                break;
        }

        if (!tIsProcessed)
        {
            tIsProcessed = base.ProcessButtonClick(pButton);
        }

        return tIsProcessed;
    }
    #endregion
    /// <summary>
    /// Empty animation hooks; nothing here acts on the calls.
    /// </summary>
    void PlayAniStartEvent(GameObject pItem, string pAniName)
    {
    }

    // 动画播放完回调 ,暂时用不到
    void PlayAniFinshEvent(GameObject pItem, string pAniName)
    {
    }
    #region 吃的场景下，获取星星
    //单次显示吸星星动画
    protected IEnumerator ItemStatusSingleFinished(Vector3 pInitPos, Vector3 pEndPos, int starValue)
    {
        // Chooses a slot by free count (Length − Count). With 5 slots and 3 taken (2 free), it
        // retries random slots until one is free. With 4 taken (1 free), it scans for that slot.
        // With all 5 taken, it evicts a random star and reuses its slot.
        int slotIndex = 0;
        GameObject go = Instantiate(StatusItemObjName);
        // Assigning parent keeps world scale, so the local scale is reset to one afterwards.
        go.transform.parent = GameObject.FindWithTag("Scene_Feed_StatusValueObjs").transform ;
        go.transform.localScale = Vector3.one;
        //出现时候的位置随机在5个之中取一个
        if (mData.StatusValueObjsPos.Length - mStatusValueObjs.Count > 1)
        {
            do
            {
                // Random.Range with ints excludes the upper bound, so the index is a valid slot.
                slotIndex = Random.Range(0, mData.StatusValueObjsPos.Length);
            } while (mStatusValueObjs.ContainsKey(mData.StatusValueObjsPos[slotIndex % mData.StatusValueObjsPos.Length]));

            GameUIStatusValueButton tSatusButton = go.GetComponent<GameUIStatusValueButton>();
            // The star is drawn up to 30 units left or right of its slot, but it is stored under
            // the unjittered slot key.
            Vector3 tPos = mData.StatusValueObjsPos[slotIndex % mData.StatusValueObjsPos.Length] + new Vector3(Random.Range(-30f, 30f), 0, 0);
            tSatusButton.init(pInitPos, mData.StatusValueObjsPos[slotIndex % mData.StatusValueObjsPos.Length], tPos, pEndPos, starValue);
            mStatusValueObjs.Add(mData.StatusValueObjsPos[slotIndex %
                                                          mData.StatusValueObjsPos.Length], tSatusButton);
            yield break;
        } else if (mData.StatusValueObjsPos.Length - mStatusValueObjs.Count == 1) {
            for (int i = 0; i < mData.StatusValueObjsPos.Length; i++) {
                if (!mStatusValueObjs.ContainsKey(mData.StatusValueObjsPos[i 
                                                                           % mData.StatusValueObjsPos.Length])) {
                    GameUIStatusValueButton tSatusButton = go.GetComponent<GameUIStatusValueButton>();
                    Vector3 tPos = mData.StatusValueObjsPos[i % mData.StatusValueObjsPos.Length] + new Vector3(Random.Range(-30f, 30f), 0, 0);
                    tSatusButton.init(pInitPos, mData.StatusValueObjsPos[i % mData.StatusValueObjsPos.Length], tPos, pEndPos, starValue);
                    mStatusValueObjs.Add(mData.StatusValueObjsPos[i %
                                                                  mData.StatusValueObjsPos.Length], tSatusButton);
                    yield break;
                }
            }
        }

        slotIndex = Random.Range(0, mData.StatusValueObjsPos.Length);
        // The evicted star plays its finish animation and is flagged IsRemoved, so its later
        // report does not remove the key now held by the new star.
        mStatusValueObjs[mData.StatusValueObjsPos[slotIndex]].showFinishAni(true);
        mStatusValueObjs[mData.StatusValueObjsPos[slotIndex]].IsRemoved = true;
        mStatusValueObjs.Remove(mData.StatusValueObjsPos[slotIndex]);

        GameUIStatusValueButton tStatusButton = go.GetComponent<GameUIStatusValueButton>();
        Vector3 tNewPos = mData.StatusValueObjsPos[slotIndex % mData.StatusValueObjsPos.Length] + new Vector3(Random.Range(-30f, 30f), 0, 0);
        tStatusButton.init(pInitPos, mData.StatusValueObjsPos[slotIndex % mData.StatusValueObjsPos.Length], tNewPos, pEndPos, starValue);
        mStatusValueObjs.Add(mData.StatusValueObjsPos[slotIndex %
                                                      mData.StatusValueObjsPos.Length], tStatusButton);
        yield return new WaitForEndOfFrame();
    }   
    /// <summary>
    /// 随机一个星星
    /// </summary>
    /// <param name="mAllValue"></param>
    /// <returns></returns>
    protected int RandomOneStarValue(int mAllValue)
    {
        // Deals a share of 4–7, since the int Range excludes 8. With 10 left and a draw of 6, it
        // returns 6. With 3 left and a draw of 5, the remainder is −2, so it returns 3, the rest.
        // With 0 or less left, it returns 0.
        if (mAllValue> 0 )
        {
            int mValue1 = Random.Range(4, 8);
            int mValue2 = mAllValue-mValue1;
            if (mValue2 >= 0)
                return mValue1;
            else if (mValue2 < 0)
                return mValue2 + mValue1;
        }

        return 0;
    }
    #endregion
    #endregion

    #region 主菜单
    /// <summary>
    /// Invoked when the popup closes without moving to another scene.
    /// </summary>
    public delegate void OnHomeMapFinished();
    public OnHomeMapFinished onHomeMapFinished;
    public void showHomePopup(GameStatusSceneManagerBase.OnHomeMapFinished pOnHomeMapFinished = null)
    {
        // The popup grows from zero to full scale over 1 s with easeOutBack. A locked Bathroom
        // tile is tinted 0.6 grey and shows its lock.
        mHomePopup = TallenorGlobalDefs.AddChild(mGameMainController.ScreenRootTrans.gameObject, mHomePopupPrefabName);
        mHomePopup.transform.localScale = Vector3.zero;
        mHomePopup.transform.localPosition = Vector3.zero;
        if (GameData.SharedData.IsSceneAllowEnter (GameSceneId.Bathroom) ) {
            mHomePopup.transform.Find("Popup - Sprite - Bathroom").GetComponent<UISprite>().color = new Color (1f, 1f, 1f, 1f);
            mHomePopup.transform.Find("bathroom_lock").gameObject.SetActive (false);
        } else {
            mHomePopup.transform.Find("Popup - Sprite - Bathroom").GetComponent<UISprite>().color = new Color (0.6f, 0.6f, 0.6f, 1f);
            mHomePopup.transform.Find("bathroom_lock").gameObject.SetActive (true);
        }
        mGameMainController.ShowScreenMask(true);

		iTween.ScaleTo(mHomePopup, iTween.Hash("scale", Vector3.one, "time", 1f, 
            "easetype", iTween.EaseType.easeOutBack));

        GameUISpriteIDButton[] tButtons = mHomePopup.GetComponentsInChildren<GameUISpriteIDButton>();
        for (int i = 0; i < tButtons.Length; ++i)
        {
            if (tButtons[i].buttonId ==  GameButtonId.Common_Popup_Close)
            {
                mCloseBtn = tButtons[i];
            }
            // Every popup button routes to the same handlers, and the clicked button decides the
            // action after the close animation.
            tButtons[i].onWidgetClicked += this.OnHomePopupButtonClicked;
            tButtons[i].onWidgetPressed += this.OnHomePopupButtonPressed;
        }

        GameNewFlagButton tFlag = mHomePopup.GetComponentInChildren<GameNewFlagButton>();
        // The key is "Map_Feed", since the enum name is Feed.
        if (tFlag != null)
            tFlag.InitFlag("Map_" + GameSceneId.Feed.ToString());
        // Overwrites any earlier callback, so the null default clears it.
        onHomeMapFinished = pOnHomeMapFinished;
    }

    private void OnHomePopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        IGameUIButtonIdentifier tButton = pButton as IGameUIButtonIdentifier;
        // Any click closes the popup, and the clicked button travels to the completion handler.
        hideHomePopup(tButton);

    }
    private void OnHomePopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        pButton.Pressed = pIsDown;
    }

    private void hideHomePopup(IGameUIButtonIdentifier pButton)
    {
        // Shrinks to zero over 1 s. Only then does iTween call onHideHomePopupComplete on this
        // object, passing the button, so scene changes wait for the animation.
        iTween.ScaleTo(mHomePopup, iTween.Hash("scale", Vector3.zero, "time", 1f, 
           "easetype", iTween.EaseType.easeInBack, "oncomplete", "onHideHomePopupComplete", "oncompletetarget", gameObject, "oncompleteparams", pButton));
    }

    private void onHideHomePopupComplete(IGameUIButtonIdentifier pButton)
    {
        // Destroys the popup and drops the mask before acting, so a scene switch starts from a
        // clear screen.
        if (mHomePopup != null)
        {
            GameObject.Destroy(mHomePopup);
            mHomePopup = null;
        }

        mGameMainController.ShowScreenMask(false);

        switch (pButton.ButtonId)
        {
            case GameButtonId.Map_Feed:
                // Choosing another scene enters it and leaves prompts blocked. Choosing the
                // current scene, or close, re-enables prompts and calls the callback. Any other
                // button only closes the popup.
                if (mGameMainController.CurSceneId != GameSceneId.Feed)
                {
                    EnterGameScene(GameSceneId.Feed);
                } else {
                    AllowShowPrompt = true;
                    if (onHomeMapFinished != null)
                    {
                        onHomeMapFinished();
                    }
                }
                break;

            case GameButtonId.Map_Bedroom:
                if (mGameMainController.CurSceneId != GameSceneId.Bedroom)
                {
                    EnterGameScene(GameSceneId.Bedroom);
                } else {
                    AllowShowPrompt = true;
                    if (onHomeMapFinished != null)
                    {
                        onHomeMapFinished();
                    }
                }
                break;

            case GameButtonId.Map_Bathroom:
                if (mGameMainController.CurSceneId != GameSceneId.Bathroom)
                {
                    EnterGameScene(GameSceneId.Bathroom);
                } else {
                    AllowShowPrompt = true;
                    if (onHomeMapFinished != null)
                    {
                        onHomeMapFinished();
                    }
                }
                break;
            case GameButtonId.Common_Popup_Close:
                AllowShowPrompt = true;
                if (onHomeMapFinished != null)
                {
                    onHomeMapFinished();
                }
                break;
            default:
                break;

        }
    }
    #endregion
    #region GamePrompt

    protected void StartSHowPrompt()
    {
        // Only these five scenes run the idle prompt loop.
        if (mGameMainController.CurSceneId == GameSceneId.Bathroom ||
            mGameMainController.CurSceneId == GameSceneId.Bedroom ||
            mGameMainController.CurSceneId == GameSceneId.Feed ||
            mGameMainController.CurSceneId == GameSceneId.Clinic ||
            mGameMainController.CurSceneId == GameSceneId.Park)
        {
                    StartCoroutine(CheckShowFeedPrompt());
        }
    }
    IEnumerator CheckShowFeedPrompt()
    { 
        // Frame time accumulates and resets whenever prompts are blocked. Past 8 s the counter
        // resets, and a hidden prompt is shown and then removed 8 s later if it is still there,
        // while a visible one is removed after 8 s. A full cycle is about 8 s idle, 8 s shown,
        // then another 8 s idle, because the counter stands still during the waits.
        while (true) {
            yield return new WaitForEndOfFrame();
            mCharacterIdleTime += Time.deltaTime;
            if (!AllowShowPrompt) {
                mCharacterIdleTime = 0;
            }
            if (mCharacterIdleTime > 8f) {
                mCharacterIdleTime = 0;
                //如果提示没显示。那么显示并计时
                if (!IsFeedPromptVisible()) {
                    StartCoroutine(ShowPrompt());
                    yield return new WaitForSeconds(8f);
                    if (IsFeedPromptVisible()) {
                        StartCoroutine(HidePrompt());
                    }
                }
                    //显示后计时，要是没有超过8s 那么隐藏提醒 
                else {
                    yield return new WaitForSeconds(8f);
                    StartCoroutine(HidePrompt());
                }
            }
        }
    }

    
    //显示道具提醒的方法
    protected IEnumerator ShowPrompt()
    {
        // Nothing is shown while prompts are blocked or when the UI holds no drag items.
        if (!AllowShowPrompt)
            yield break;
        List<GameUIDragDropItem> tItems = GetGameUIDragDropItems();
        //如果发现场景中没有拖拽的物体 ，那么就不提醒
        if (tItems.Count == 0)
        {
            yield break;
        }
        //实例化提醒相关的 GameObject
        if (mGamePrompt == null)
        {
            // Created once and reused while it exists; its sound follows the music setting.
            GameObject tBubblePrompt = TallenorGlobalDefs.AddChild(mUiPromptPanel, null, BubblePromptPrefab);
            mGamePrompt = tBubblePrompt;
            AudioSource tAudio = tBubblePrompt.GetComponent<AudioSource>();
            if (tAudio != null)
            {
                tAudio.enabled = GameMainController.SharedController.MusicIsOn;
            }
        }
        //如果不为空，表示实例化成功，那么进行数据传递。传递给具体个脚本
        if (mGamePrompt != null)
        {
            // Placed at a fixed local point, given the items to show, and subscribed to its click.
            mGamePrompt.transform.localPosition = new Vector3(175, 168, 0);

            GamePrompt tFgp = mGamePrompt.GetComponent<GamePrompt>();
            tFgp.SetPromptSprite(tItems);
            tFgp.onFeedPromptClicked += this.OnPromptClicked;
        }
    }

    //提醒被点击的方法
    private void OnPromptClicked()
    {
        // /这里的方法主要是点击之后，零食的震动，以及提醒自动隐藏
        GameUIDragDropItem tItem = mGamePrompt.GetComponent<GamePrompt>().mCurItem;
        // The item is read before hiding, since HidePrompt destroys the prompt.
        StartCoroutine(HidePrompt());
        StartCoroutine(ShakeButton(tItem));
    }

    //提醒隐藏的方法
    protected IEnumerator HidePrompt()
    {
        //只有当提醒处于显示的状态，才做隐藏操作，其余状态空操作
        if (IsFeedPromptVisible())
        {
            // After the frame ends it checks again, because another HidePrompt started in the same
            // frame may already have destroyed the prompt.
            yield return new WaitForEndOfFrame();
            if (mGamePrompt == null)
            {
                yield break;
            }
            GameObject.Destroy(mGamePrompt.gameObject);
            mGamePrompt = null;
        }
    }

    //当提醒处于显示的状态，则返回TRUE
    protected bool IsFeedPromptVisible()
    {
        return (mGamePrompt != null);
    }

    //备用方法，获取场景上所有要放到宝宝身上的零食
    protected virtual List<GameUIDragDropItem> GetGameUIDragDropItems()
    {
        // GetComponentsInChildren without arguments skips inactive objects, so hidden items never
        // appear in the prompt.
        return new List<GameUIDragDropItem>(mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>());
    }


    //点击gameObject，零食抖动通知的方法
    private IEnumerator ShakeButton(GameUIDragDropItem pItem)
    {
        //零食抖动，各个场景根据自己的情况不同，各做各的
        ShakeItemButton(pItem);
        //计算零食道具走到宝宝嘴边所需要的时间
        float delaytime = MoveToButton(pItem);
        // Waits as long as MoveToButton reports (0 in this class) before the eating tween. It then
        // plays the tween for 1.8 s and restores the rotation saved before it.
        yield return new WaitForSeconds(delaytime);
        Quaternion rotation = pItem.transform.localRotation;
        //具体每个场景吃的方式不一样，做不同的动画
        UITweener tAnimation = pItem.GetComponent<UITweener>();
        tAnimation.enabled = true;
        tAnimation.PlayForward();
        yield return new WaitForSeconds(1.8f);
        tAnimation.enabled = false;
        pItem.transform.localRotation = rotation;
    }

    //具体每个场景对象不一样，相应做的抖动提示的方法,基类无任何动作
    protected virtual void ShakeItemButton(GameUIDragDropItem pItem) { }

    //不同的场景走到宝宝嘴边的方式也不一样 吃的场景需要具体去定义 其他场景需要相应去定义
    //主要是用道具和宝宝嘴边的距离去计算 时间 ，让道具按移动动画时间顺利执行 ，返回上面step3处的delaytime,这样时间就准确计算出来了
    protected virtual float MoveToButton(GameUIDragDropItem pItem) { return 0; }


    #endregion

}
