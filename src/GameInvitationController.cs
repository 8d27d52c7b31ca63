/*
 * Manages daily invitations: a countdown label, a timer that grants invitations, and a popup that
 * offers a trip to the park. CheckTime polls GameData every second and, while a daily present
 * interval is pending, adds an invitation, saves, and clears the static HadShowInvitation flag
 * that IsInvitationEnable checks. Update shows the countdown only while no invitations remain.
 * ShowPopup builds the popup, ignores button input until it has appeared, waits for it to
 * disappear, then unhooks handlers, calls onPopupFinished and destroys it. InitInvitationData must
 * run before the first Update, because the update path reads mData and the label that it sets up.
 */
using UnityEngine;
using System;
using System.Collections;
using RenreRia.GlobalCommon;
using UnityEngine.UI;

public class GameInvitationController : MonoBehaviour {
	private GameData mData;
	private UILabel mRemainingTimeLabel;
	private GameObject mInvitationParentObj;
	private bool mIsShouldShowRemainingTime;
	private string mInvitationPrefabResName = "InvatationPrefab";
	private float mTimeDuration;
	private bool  mIsStartCheck;
	/// <summary>
	/// Buttons respond only in StorePlay, which is set once the popup finishes appearing.
	/// </summary>
	protected enum PlayStatus {
		None,
		StorePlay,
		StorePrepare,
	}
	private PlayStatus mPlayStatus;
	public delegate void OnPopupFinished();
	public OnPopupFinished onPopupFinished;
	public GameObject mPopupObjectPrefabs;

	#region Properties
	private TallenorUITransitionPlayer mPopupTransition;
	private GameObject mPopupObject;

	/// <summary>
	/// True while a popup is on screen; it blocks a second ShowPopup and is cleared by the
	/// disappear callback.
	/// </summary>
	public bool PopupIsProcessing { get; set; }
	/// <summary>
	/// Set when the player picks the go-now button, for callers to read after the popup closes.
	/// </summary>
	public bool NeedGoPark { get; set; }

	#endregion
	// Use this for initialization
	void Start () {
		mPlayStatus = PlayStatus.StorePrepare;
		PopupIsProcessing = false;
		NeedGoPark = false;
		StartCoroutine(CheckTime());
	}
	
	void Update () {
		ResetInvitationDatas();
	}

	public void InitInvitationData() {
		mData = GameData.SharedData;
		GameObject _tmpInvitationObj = Resources.Load(mInvitationPrefabResName,typeof(GameObject)) as GameObject;
		if (_tmpInvitationObj == null) {
			Debug.LogWarning("GameInvitationController -> invitation prefab is null !!!");
			return;
		}
		mInvitationParentObj = Instantiate(_tmpInvitationObj,Vector3.zero,Quaternion.identity);
		mRemainingTimeLabel = GameObject.Find("Label_Invitation_Time").GetComponent<UILabel>();

		// Parents the instance under the sprite-button panel with a neutral local position and
		// scale.
		mInvitationParentObj.transform.parent = GameObject.Find("Panel - Sprite Buttons").transform;
		mInvitationParentObj.transform.localPosition = Vector3.zero;
		mInvitationParentObj.transform.localScale = Vector3.one;
		mRemainingTimeLabel.text = string.Empty;
		mRemainingTimeLabel.gameObject.transform.Find("Sprite").gameObject.SetActive(false);
	}

	private void ResetInvitationDatas() {
		// While invitations remain, the countdown and its sprite are hidden; otherwise they are
		// shown and refreshed.
		if (mData.InvitationHasRemainingTimes) {
			mIsShouldShowRemainingTime = false;
			mRemainingTimeLabel.gameObject.SetActive(false);
			mRemainingTimeLabel.gameObject.transform.Find("Sprite").gameObject.SetActive(false);
		} else {
			if (mRemainingTimeLabel != null) {
				mRemainingTimeLabel.gameObject.SetActive(true);
				mRemainingTimeLabel.gameObject.transform.Find("Sprite").gameObject.SetActive(true);
			}
			mIsShouldShowRemainingTime = true;
		}

		if (mIsShouldShowRemainingTime) {
			// mTimeDuration holds the next refresh time, which limits label updates to once per
			// second.
			if (mTimeDuration < Time.time) {
				SetRemaingDateTimeData();
				mTimeDuration = Time.time + 1f;
			}
		}
	}

	private void SetRemaingDateTimeData() {
		DateTime tomorrow = DateTime.Today.AddDays(1);
		// Time left until local midnight: at 21:15:30 it is 2:44:30, shown as "02:44:30".
		TimeSpan remainingTime = tomorrow - DateTime.Now;
		mRemainingTimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
	}

	private void StopRemaingTime() {
		mIsShouldShowRemainingTime = false;
		mRemainingTimeLabel.text = string.Empty;
	}

	public GameObject InvitationObj {
		get { return mInvitationParentObj; }
	}

	public bool IsInvitationEnable {
		get {
			// True only when invitations are left and none has been shown since the last grant.
			return mData.InvitationHasRemainingTimes && !HadShowInvitation;
		}
	}

	//make sure don't show invitation if not go to app.
	private static bool HadShowInvitation = true;
	
	private IEnumerator CheckTime() {
		while (true) {
			// Runs for as long as the object lives, checking once per second.
			if (mData.DailyPresentIntervalDays != 0) {
				mData.InvitationAddRemainingTimes(1);
				mData.DailyRaceTicketSaveDate();
				mData.SaveRecord();
				HadShowInvitation = false;
			}
			yield return new WaitForSeconds(1);
		}
	}

	public IEnumerator ShowPopup() {
		if (PopupIsProcessing) {
			yield break;
		}
		PopupIsProcessing = true;
		HadShowInvitation = true;
		GameMainController pMainController = GameMainController.SharedController;
		pMainController.ShowScreenMask(true);
		// The popup is added under the screen root, behind a screen mask that ShowPopup removes at
		// the end.
		mPopupObject = TallenorGlobalDefs.AddChild(pMainController.ScreenRootTrans.gameObject, mPopupObjectPrefabs);
		mPopupTransition = mPopupObject.GetComponent<TallenorUITransitionPlayer>();
		mPopupTransition.onUIAppeared += OnPreviewPopupAppeared;
		mPopupTransition.onUIDisappeared += OnPreviewPopupDisappeared;
		
		GameUISpriteIDButton[] buttons = mPopupObject.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton button in buttons) {
			button.onWidgetClicked += OnPopupButtonClicked;
			button.onWidgetPressed += OnPopupButtonPressed;
			UIPlaySound tmpSound = button.GetComponent<UIPlaySound>();
			if(tmpSound != null){
				tmpSound.enabled = pMainController.MusicIsOn;
			}
		}
		// Subclasses fill in the popup here, before it begins to appear.
		InitPopup();
		mPopupTransition.Appear();
		
		// Waits for OnPreviewPopupDisappeared, which a button click or ClosePopup triggers through
		// Disappear.
		while (PopupIsProcessing) {
			yield return new WaitForEndOfFrame();
		}
		
		mPopupTransition.onUIAppeared -= OnPreviewPopupAppeared;
		mPopupTransition.onUIDisappeared -= OnPreviewPopupDisappeared;
		
		foreach (GameUISpriteIDButton button in buttons) {
			button.onWidgetClicked -= OnPopupButtonClicked;
			button.onWidgetPressed -= OnPopupButtonPressed;
		}

		pMainController.ShowScreenMask(false);
		PopupFinished();
		Destroy(mPopupObject);
	}

	private void OnPreviewPopupAppeared(TallenorUITransitionPlayer pPanel) {
		mPlayStatus = PlayStatus.StorePlay;
	}
	
	private void OnPreviewPopupDisappeared(TallenorUITransitionPlayer pPanel) {
		PopupIsProcessing = false;
	}
	
	protected virtual void PopupFinished() {
		if (onPopupFinished != null) {
			onPopupFinished();
		}
	}
	
	protected virtual void InitPopup() {
		
	}
	
	private void OnPopupButtonClicked (TallenorUIWidget<TallenorUISpriteButtonData> pItem) {
		if (mPlayStatus != PlayStatus.StorePlay) {
			return;
		}
		
		GameMapSceneManager tSceneManager = (GameMapSceneManager)GameMainController.SharedController.mCurrSceneManager;
		GameUISpriteIDButton tSpriteButton = (GameUISpriteIDButton)pItem;
		GameButtonId tButtonId = tSpriteButton.buttonId;
		switch (tButtonId) {
		case GameButtonId.Race_Pause_Continue:
			// Each choice logs an analytics count before closing the popup.
			GameMainController.ActivitiesNumberCount("Animation_Scene", "PopUp_Clicks", "Go_Now");
			NeedGoPark = true;
			mPopupTransition.Disappear();
			break;
		case GameButtonId.Race_Pause_Close:
			GameMainController.ActivitiesNumberCount("Animation_Scene", "PopUp_Clicks", "Later");
			mPopupTransition.Disappear();
			break;
		}
	}
	
	public void ClosePopup() {
		// Depends on mPopupTransition, which is set only once ShowPopup has run.
		mPopupTransition.Disappear();
	}

	private void OnPopupButtonPressed (TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown) {
		if (mPlayStatus != PlayStatus.StorePlay) {
			return;
		}
		pItem.Pressed = pIsDown;
	}
}
