/*
 * Pops up a gift or food reward, spins its backdrops, then flies it into a category button. Init
 * picks the mode from the current scene, wires the buttons and tweens the object from a tenth of
 * its size to full size at the screen centre. A click, a ten-second timer in gift mode, or a
 * 5.5-second timer in food mode all lead to StartGiftDisappear. That method does its work only
 * once and sets the flag that DelayDestory waits on.
 */
using UnityEngine;
using System.Collections;
using RenreRia.GlobalCommon;

public class GameGiftEffect : MonoBehaviour {
	public AudioClip addFoodAudio;
	public GameObject mStrengthStarEffectPerfab;
	public Transform giftIconTrans;
	public Transform foodIconTrans;
	public UILabel label;
	public Transform background1Trans;
	public Transform background2Trans;
	public GameObject mFingerTips;
	bool mIsGiftEffectHide = false;
	public GameObject grayTexture;
	private Transform mUiCategoryButtonTrans;
	public bool playAudioEffect = true;
	/// <summary>
	/// Backdrop spin rate in degrees per second; the two backdrops turn in opposite directions.
	/// </summary>
	private float speed = 30f;
	private GameMainController mMainController = GameMainController.SharedController;
	private bool isFeed;

	void Start () {
		Init();
	}

	void Update() {
		background1Trans.Rotate(Vector3.forward, speed * Time.deltaTime);
		background2Trans.Rotate(Vector3.forward, -speed * Time.deltaTime);
	}

	private void Init() {
		if (mMainController.CurSceneId == GameSceneId.Bathroom) {
			transform.parent = GameObject.Find("Center").transform;
		}else if (GameMainController.SharedController.CurSceneId == GameSceneId.Feed) {
			isFeed = true;
			// In the Feed scene the popup starts over the gift button, so it appears to grow out
			// of it.
			transform.position = new Vector3(GameObject.Find("UI - Sprite Button - Gift").transform.position.x, 
			                                 GameObject.Find("UI - Sprite Button - Gift").transform.position.y,0);
			label.transform.localPosition = new Vector3(label.transform.localPosition.x, 0, label.transform.localPosition.z);
		}
		
		GameUISpriteIDButton[] buttons = GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton button in buttons) {
			button.onWidgetClicked += OnSpriteButtonClicked;
			button.onWidgetPressed += OnSpriteButtonPressed;
			UIPlaySound tmpSound = button.GetComponent<UIPlaySound>();
			if(tmpSound != null){
				tmpSound.enabled = GameMainController.SharedController.MusicIsOn;
			}
		}

		Vector3 screenPos = new Vector3(Screen.width / 2,Screen.height / 2,0);
		Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);
		Vector3 worldPos = camera.ScreenToWorldPoint(screenPos);
		iTween.MoveTo(gameObject, new Vector3(worldPos.x, worldPos.y, 0), 1f);
		transform.localScale = Vector3.one * 0.1f;
		iTween.ScaleTo(gameObject, Vector3.one, 1f);

		if (isFeed) {
			grayTexture.SetActive(false);
			// Started by name so the click handler can stop it with StopCoroutine using the same
			// name.
			StartCoroutine("StartFoodDisplay");
			giftIconTrans.gameObject.SetActive(false);
			foodIconTrans.gameObject.SetActive(true);
		} else {
			grayTexture.SetActive(true);
			giftIconTrans.gameObject.SetActive(true);
			foodIconTrans.gameObject.SetActive(false);
			StartCoroutine(autoDestory());
		}
	}

	public bool IsGiftEffectHide {
		get { return mIsGiftEffectHide; }
	}

	public Transform UiCategoryButtonTrans {
		set { mUiCategoryButtonTrans = value; }
	}

	private void OnSpriteButtonClicked (TallenorUIWidget<TallenorUISpriteButtonData> pButton) {
		if (isFeed) {
			if (mFingerTips != null) {
				Destroy(mFingerTips);
			}
			// Halting the food timer keeps it from calling StartGiftDisappear a second time.
			StopCoroutine("StartFoodDisplay");
		}
		StartCoroutine(StartGiftDisappear());
	}
	
	private void OnSpriteButtonPressed (TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown) {
		pButton.Pressed = pIsDown;
	}

	public IEnumerator StartGiftDisappear() {
		// The first call hides the backdrops, so any later call finds background1 inactive and
		// does nothing.
		if (background1Trans.gameObject.activeSelf) {
			background1Trans.gameObject.SetActive(false);
			background2Trans.gameObject.SetActive(false);
			grayTexture.SetActive(false);

			// Without a target button the popup simply hides, with no fly-out and no star effect.
			if (mUiCategoryButtonTrans != null) {
				Vector3 targetPos = mUiCategoryButtonTrans.position;
				iTween.MoveTo(this.gameObject, iTween.Hash("position", targetPos, "time", 1f, "easetype", iTween.EaseType.easeOutCubic));
				iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one * 0.1f, "time", 1f, "easetype", iTween.EaseType.easeOutCubic));
				yield return new WaitForSeconds(1f);
				if (isFeed) {
					GameObject obj = Instantiate(mStrengthStarEffectPerfab);
					obj.transform.parent = mUiCategoryButtonTrans;
					obj.transform.localPosition = new Vector3(-100f, 0, 0);
					obj.transform.localScale = Vector3.one;
					// The count is parsed after trimming X characters from both ends of the label,
					// so "X5" passes 5 to the star effect.
					obj.GetComponent<GameStrengthStarEffect>().init(int.Parse(label.text.Trim(new char[]{'X'})));
					NGUITools.PlaySound(addFoodAudio);
				}
			}
			mIsGiftEffectHide = true;
			gameObject.SetActive(false);
		}
	}

	private IEnumerator autoDestory() {
		yield return new WaitForSeconds(10f);
		StartCoroutine(StartGiftDisappear());
	}

	private IEnumerator StartFoodDisplay() {
		yield return new WaitForSeconds(0.5f);
		if (mFingerTips != null) {
			mFingerTips.SetActive(true);
			// Records in PlayerPrefs that the finger tip has been shown.
			PlayerPrefs.SetInt("isFingerTip", 1);
		}
		
		yield return new WaitForSeconds(5f);
		if (mFingerTips != null) {
			Destroy(mFingerTips);
		}
		StartCoroutine(StartGiftDisappear());
	}

	public IEnumerator DelayDestory () {
		// Polls every frame until StartGiftDisappear has finished, so the object is not destroyed
		// in the middle of its animation.
		while (!IsGiftEffectHide) {
			yield return new WaitForEndOfFrame();
		}
		Destroy(gameObject);
	}
}
