/*
 * Runs the scene's opening menu. InitUI finds its buttons and hooks their events, and CleanUI
 * unhooks them. PlayStart sets the status to Play, shows the app shelf, reveals the start button
 * and starts a coroutine that keeps a puppy model playing random animations while the status stays
 * Play. Pressing start requests the Map scene and calls PlayEnd, which resets the status, hides
 * the shelf and plays the start sound. UI touch and the back-key quit both depend on the status
 * being Play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;

[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class GameMainSceneManager : GameSceneManagerBase
{
	/// <summary>
	/// The status controls UI touch, the back key and how long the puppy coroutine runs; only Play
	/// enables them.
	/// </summary>
	private enum PlayStatus
	{
		None,
		Play,
		VerifyParentalGate
	}

	public AudioClip startAudio;
	public string backgroundResourceName = "cover_page_bg";

	/// <summary>
	/// Starts as None, so touches are refused until PlayStart runs.
	/// </summary>
	private GameMainSceneManager.PlayStatus mPlayStatus = GameMainSceneManager.PlayStatus.None;

	private GameUISwitchSpriteIDButton mMusicButton;
	private TallenorUITransitionPlayer mStartButtonTransPlayer;

	public GameObject puppyAnimPrefab;

	protected override void InitSceneElementTypes ()
	{
		base.InitSceneElementTypes ();
		mOwnedSceneElementTypes |= SceneElementType.UI;
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		// Takes the first switch button under the UI root, and the next line dereferences it, so
		// InitUI needs one to exist.
		mMusicButton = mUiRootTrans.GetComponentInChildren<GameUISwitchSpriteIDButton> ();
		mMusicButton.onWidgetClicked += OnSwitchSpriteButtonClicked;
		mMusicButton.onWidgetPressed += OnSwitchSpriteButtonPressed;

		{
			GameUISpriteIDButton[] pIDButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton> ();
			foreach (GameUISpriteIDButton pButton in pIDButtons) {
				if (pButton.buttonId == GameButtonId.Main_Start) {
					// The start button's object is hidden here and shown again with its appear
					// transition in PlayStart.
					mStartButtonTransPlayer = pButton.GetComponent<TallenorUITransitionPlayer> ();
					if (mStartButtonTransPlayer != null) {
						mStartButtonTransPlayer.gameObject.SetActive (false);
					}
				}
				// Each sprite ID button found, the start button included, routes its click and
				// press events to the shared handlers.
				pButton.onWidgetClicked += OnSpriteButtonClicked;
				pButton.onWidgetPressed += OnSpriteButtonPressed;
			}
		}
		// Stop player's idle animation
		TallenorDressController.SharedController.StopCharacterIdleAnimation(true);

		GameMainController.SharedController.SceneCharacterRootTrans.gameObject.SetActive(false);
	}

	protected override void CleanUI ()
	{
		// Skips unhooking if the UI root was never set; the handlers are removed from the buttons
		// found under that root.
		if (mUiRootTrans != null) {
			mMusicButton.onWidgetClicked -= OnSwitchSpriteButtonClicked;
			mMusicButton.onWidgetPressed -= OnSwitchSpriteButtonPressed;

			{
				GameUISpriteIDButton[] pIDButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton> ();
				foreach (GameUISpriteIDButton pButton in pIDButtons) {
					pButton.onWidgetClicked -= OnSpriteButtonClicked;
					pButton.onWidgetPressed -= OnSpriteButtonPressed;
				}
			}
		}
		base.CleanUI ();
	}

	public override void SwitchSceneSound (bool pEnabled)
	{
		base.SwitchSceneSound (pEnabled);
	
		if (mMusicButton != null) {
			mMusicButton.IsOn = pEnabled;
			// The button's own UIPlaySound is enabled only while scene sound is off.
			mMusicButton.GetComponent<UIPlaySound> ().enabled = !pEnabled;
		}
	}

	protected override void PlayStart ()
	{
		base.PlayStart ();
		mPlayStatus = GameMainSceneManager.PlayStatus.Play;

		mGameMainController.ShowOrHideAppShelf (true);
		if (mStartButtonTransPlayer != null) {
			mStartButtonTransPlayer.gameObject.SetActive (true);
			mStartButtonTransPlayer.Appear ();
		}
		StartCoroutine (CreatePuppyAndPlayAnim ());
	}

	protected override void PlayUpdate ()
	{
		base.PlayUpdate ();
	}

	protected override void PlayEnd ()
	{
		mPlayStatus = GameMainSceneManager.PlayStatus.None;

		mGameMainController.ShowOrHideAppShelf (false);
		// The start sound plays before base.PlayEnd, and only if music is on and both the clip and
		// an AudioSource exist.
		if (mMainController.MusicIsOn && startAudio != null && GetComponent<AudioSource> () != null) {
			GetComponent<AudioSource> ().PlayOneShot (startAudio);
		}
		base.PlayEnd ();
	}

	public override bool ProcessBackEvent ()
	{
		if (base.ProcessBackEvent ()) {
			return true;
		}
		// If the base does not handle the back key, it quits the application only in Play; in any
		// other status it reports the key as unhandled.
		if (mPlayStatus == PlayStatus.Play) {
			Application.Quit ();
			return true;
		}
		return false;
	}

	//IDButton Clicked
	protected override bool ProcessButtonClick (IGameUIButtonIdentifier pButton)
	{
		bool pProcessed = true;
		switch (pButton.ButtonId) {
		case GameButtonId.Common_ForParent:
			{
				Dictionary<string, object> param = new Dictionary<string, object> ();
				param.Add ("Clicks", "For_Parents");
				TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Cover_Page", param);
				GamePluginManager.ShareManager.ShowForParents ();
			}
			break;

		case GameButtonId.Common_TermsOfUse:
			{
				GamePluginManager.ShareManager.ShowTermsOfUse ();
			}
			break;

		case GameButtonId.Main_Start:
			{
				Dictionary<string, object> param = new Dictionary<string, object> ();
				param.Add ("Clicks", "Play");
				TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Cover_Page", param);
				GameMainController.SharedController.WillSwitchNextScene (GameSceneId.Map);

				// PlayEnd sets the status to None, which ends the puppy loop and blocks further UI
				// touch.
				PlayEnd ();
			}
			break;

		default:
			pProcessed = false;
			break;
		}

		// Unrecognised button IDs go to the base handler.
		if (!pProcessed) {
			pProcessed = base.ProcessButtonClick (pButton);
		}
		return pProcessed;
	}

	protected override bool AllowUITouch {
		get {
			return mPlayStatus == PlayStatus.Play && base.AllowUITouch;
		}
	}

	private IEnumerator CreatePuppyAndPlayAnim ()
	{
		if (puppyAnimPrefab == null) {
			yield break;
		}
		GameObject pPuppyObj = GameObject.Instantiate (puppyAnimPrefab);
		Animation pAnimation = pPuppyObj.GetComponentInChildren<Animation> ();
		if (pAnimation == null) {
			yield break;
		}
		pAnimation.playAutomatically = false;
		// Standby fills five of the nine slots, so each pick has a 5/9 chance of choosing it; the
		// other four each have a 1/9 chance.
		string[] pAllAnims = new string [] {
			"Standby",
			"Standby",
			"Standby",
			"Standby",
			"Standby",
			"win",
			"pose01",
			"pose02",
			"pose05"
		};
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to 8.
		string pAnimName = pAllAnims [UnityEngine.Random.Range (0, pAllAnims.Length)];
		pAnimation.Play (pAnimName);

		// Checked once per frame; when the current clip stops, a new random one starts, and it may
		// be the same clip again.
		while (mPlayStatus == PlayStatus.Play) {
			if (!pAnimation.IsPlaying (pAnimName)) {
				pAnimName = pAllAnims [UnityEngine.Random.Range (0, pAllAnims.Length)];
				pAnimation.Play (pAnimName);
			}
			yield return new WaitForEndOfFrame ();
		}

		// After the status leaves Play, the model lasts one more frame before it is destroyed.
		yield return new WaitForEndOfFrame ();
		GameObject.Destroy (pPuppyObj);
		yield break;
	}
}
