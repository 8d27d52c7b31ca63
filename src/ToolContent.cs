/*
 * Each tool item in the paint toolbar runs one of these: it finds its badge children by name,
 * tints its colour parts, places the badges for its tool type and decides whether the item is
 * locked. initLockState runs at Start and again whenever the reward controller's RefreshRvEvent
 * fires; Awake subscribes to it and OnDestroy unsubscribes. A click on an unlocked item goes to
 * GameManager.uiEvents. A click on a locked item either plays a rewarded video that unlocks and
 * saves the item, or opens the mini store. Both run as coroutines, guarded by flags, with the
 * GameManager shield enlarged while they wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tools content.
/// </summary>
public class ToolContent : MonoBehaviour {

	/// <summary>
	/// The target tool tyep.
	/// </summary>
	[HideInInspector]
	public Tool.ToolType targetToolType = Tool.ToolType.Other;

	/// <summary>
	/// The color of the value.
	/// </summary>
	public Color value;

	/// <summary>
	/// The index.
	/// </summary>
	public int Index;

	/// <summary>
	/// The get free image.
	/// </summary>
	[HideInInspector]
	public GameObject getFreeImage;

	/// <summary>
	/// The select image.
	/// </summary>
	[HideInInspector]
	public GameObject selectImage;

	/// <summary>
	/// The lock image.
	/// </summary>
	[HideInInspector]
	public GameObject LockImage;

	/// <summary>
	/// The get free particle effect.
	/// </summary>
	public GameObject getFreeParticleEffect;

	/// <summary>
	/// Once true, this stays true, because initLockState ORs the new checks with its old value.
	/// </summary>
	public bool mIsUnlocked;

	/// <summary>
	/// When set, every initLockState call forces the item unlocked.
	/// </summary>
	public bool isNeverLock;

	/// <summary>
	/// Gets or sets the game manager.
	/// </summary>
	/// <value>The game manager.</value>
	public GameManager gameManage { get; set; }

	/// <summary>
	/// The change colorparts.
	/// </summary>
	public Image[] changeColorparts;

	/// <summary>
	/// The main sprite.
	/// </summary>
	public GameObject mainSprite;

	/// <summary>
	/// InitImage runs in Awake so the badge references exist before Start positions them. The flag
	/// records the subscription so that OnDestroy removes only a handler that was added.
	/// </summary>
	void Awake () {
		InitImage ();

		// 加入刷新事件
		if (gameObject.name != "EraserTool") {
			regestedRefreshRv = true;
			var rewardController = TallenorAdRewardController.SharedController;
			rewardController.RefreshRvEvent += initLockState;
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		selfname = gameObject.name;

        if(changeColorparts != null)
        {
            // 變更顏色
            foreach (var item in changeColorparts)
            {
                // Alpha is forced to 1, so a value of (1, 0, 0, 0) still paints the parts solid
                // red.
                Color buf = value;
                buf.a = 1f;
                item.color = buf;
            }
        }

		SetImageUI ();
		initLockState();
	}

	/// <summary>
	/// 設置物件在各工具中的 UI
	/// </summary>
	private void SetImageUI () {
		Vector3 freeImagePos = Vector3.zero;
		Vector3 freeImageScl = Vector3.one * 0.5f;

		Vector3 lockImagePos = Vector3.zero;
		Vector3 lockImageScl = Vector3.one * 0.6f;

		// Tool types not listed keep a zero offset. For example, Pencil moves both badges 25 units
		// down, with the free badge at half scale and the lock badge at 0.6.
		switch (targetToolType) {
			case Tool.ToolType.Pencil:
				freeImagePos = Vector3.down * 25f;
				lockImagePos = Vector3.down * 25f;
				break;
			case Tool.ToolType.WaterColor:
				freeImagePos = Vector3.down * 20f;
				lockImagePos = Vector3.down * 20f;
				break;
			case Tool.ToolType.Paint:
				freeImagePos = Vector3.down * 20f;
				lockImagePos = Vector3.down * 20f;
				break;
			case Tool.ToolType.PaintRoller:
				freeImagePos = Vector3.down * 15f;
				lockImagePos = Vector3.down * 15f;
				break;
			case Tool.ToolType.PaintingCan:
				freeImagePos = Vector3.down * 25f;
				lockImagePos = Vector3.down * 25f;
				break;
		}

		// These references are null for EraserTool or when the child is missing.
		if (getFreeImage != null) {
			getFreeImage.transform.localPosition = freeImagePos;
			getFreeImage.transform.localScale = freeImageScl;
		}
		if (LockImage != null) {
			LockImage.transform.localPosition = lockImagePos;
			LockImage.transform.localScale = lockImageScl;
		}
	}

	private void OnDestroy () {
		// 刪除刷新事件
		if (regestedRefreshRv) {
			var rewardController = TallenorAdRewardController.SharedController;
			rewardController.RefreshRvEvent -= initLockState;
		}
	}

	public void ReShowLockState()
	{
		initLockState();
	}

	/// <summary>
	/// Enables the selection.
	/// </summary>
	public void EnableSelection(){
		SetActive(selectImage,true);
	}

	/// <summary>
	/// Disables the selection.
	/// </summary>
	public void DisableSelection(){
		SetActive (selectImage, false);
	}

	/// <summary>
	/// Inits the image.
	/// </summary>
	public void InitImage(){
		// EraserTool keeps all four references null, and SetActive ignores null objects.
		if (gameObject.name == "EraserTool")
			return;
		
		// F resolves child paths with transform.Find and returns null when a child is absent.
		getFreeImage = F ("freeget");
		selectImage = F ("select");
		mainSprite = F ("bady");
		LockImage = F ("Lock");

		SetActive (selectImage, false);
	}

	/// <summary>
	/// The name of the rv.
	/// </summary>
	public string rvName;

	/// <summary>
	/// This key, not the object name, is what HasRvRewardItem and AddRvRewardItem use to store and
	/// check the video reward.
	/// </summary>
	public string selfName;

	private string selfname;

	private string pId;
	public void OnItemClick()
	{
		// mIsRvReady comes from the last initLockState call, not from a fresh query here.
		if (!mIsUnlocked) {
			// 記錄工具被點擊次數(可能沒準備好影片)
			var activityNameStr = mIsRvReady ? "Video_Item_Available_Clicked" : "Video_Item_Not_Available_Clicked";
			var activityValueDic = new Dictionary<string, object> ();
			activityValueDic.Add ("PaintGame", rvName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount (activityNameStr, activityValueDic);

			if (mIsRvReady) {
				// 處理影片事件
				if (!requestingRv) {
					// requestingRv stops a second video coroutine from starting while one is still
					// running.
					StartCoroutine (ResultRvEvent ());
				}
			} else {
				// 處理商店事件
				var gameSceneManager = GamePaintGameSceneManager.SharedController;

				// Returning here also skips the RefreshRvEvent call below.
				if (gameSceneManager == null) {
					return;
				}

				if (!requestingStore) {
					StartCoroutine (ProcessStoreEvent ());
					GameMainController.ActivitiesNumberCount ("Got_to_Store", "Source", GameData.SharedData.mSceneName [GameSceneId.PaintGame] + "_" + rvName);
				}
			}

			// 刷新影片畫面
			var rewardController = TallenorAdRewardController.SharedController;
			// RefreshRvEvent is null when nothing is subscribed. Invoking it makes every
			// subscribed item recompute its badges.
			if (rewardController.RefreshRvEvent != null) {
				rewardController.RefreshRvEvent ();
			}
		} else {
			GameManager.uiEvents.ToolContentClickEvent (this);
		}
	}

	/// <summary>
	/// 記錄影片廣告事件
	/// </summary>
	private const string rvFlurryEvent = "Rewarded_Videos";
	private const string rvFlurryAvailKey = "Video_Available_Impression";
	private const string rvFlurryClickKye = "Video_Clicked";

	/// <summary>
	/// 記錄刷新影片廣告事件
	/// </summary>
	private bool regestedRefreshRv = false;
	/// <summary>
	/// 判斷是否正在請求 Rv
	/// </summary>
	private bool requestingRv = false;
	/// <summary>
	/// 判斷是否正在請求商店
	/// </summary>
	private bool requestingStore = false;

	/// <summary>
	/// 初始化物件鎖定圖示
	/// </summary>
	public void initLockState()
	{
		if (gameObject.name == "EraserTool")
			return;
		if (isNeverLock)
		{
			mIsUnlocked = true;
		}
		// An item unlocks if any of three holds: it was already unlocked, its reward is saved, or
		// the SceneLimitation_Food_Dresses product is owned.
		mIsUnlocked = mIsUnlocked || GameData.SharedData.HasRvRewardItem(selfName) || GameData.SharedData.IsTargetProductContentsObtained(GameStoreProductId.SceneLimitation_Food_Dresses);

		// Each call while locked logs one impression and shows exactly one badge: the video badge
		// if a video is ready, otherwise the lock badge.
		if (!mIsUnlocked)
		{
			// 確認是否有 Rv 可撥放
			mIsRvReady = TallenorAdRewardController.SharedController.IsRvAdsReady();

			// 記錄工具可以解鎖的狀態
			var availStr = mIsRvReady ? "Video_Item_Available_Impression" : "Video_Item_Not_Available_Impression";
			var rvFlurryDic = new Dictionary<string, object>();
			rvFlurryDic.Add(availStr, rvName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount(rvFlurryEvent, rvFlurryDic);

			// 開啟影片圖示
			SetActive(getFreeImage, mIsRvReady);
			// 開啟商店圖示
			SetActive(LockImage, !mIsRvReady);
		}
		else
		{
			SetActive(LockImage, false);
			SetActive(getFreeImage, false);
			// gameManage is filled only on the unlocked path.
			gameManage = Object.FindObjectOfType<GameManager>();
		}
	}

	/// <summary>
	/// 是否準備好影片
	/// </summary>
	public bool mIsRvReady;

	/// <summary>
	/// 處理撥放影片事件
	/// </summary>
	/// <returns></returns>
	IEnumerator ResultRvEvent()
	{
		// The flag is set before the first yield, so clicks during the video do not start another
		// coroutine.
		requestingRv = true;

		var manager = Object.FindObjectOfType<GameManager>();
		if (manager != null)
		{
			// The shield is scaled to full size for as long as the video runs and collapsed to
			// zero afterwards.
			manager.uguiShieldTrans.localScale = Vector3.one;
		}

		yield return StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo(
				pResult => 
				{
					// Only a successful result spawns the effect, unlocks the item and saves the
					// reward under selfName.
					if (pResult) 
					{
						if (getFreeParticleEffect != null)
						{
							GameObject go = Instantiate(getFreeParticleEffect);
							if (go != null) {
								go.transform.SetParent (transform);
								go.transform.localPosition = Vector3.back * 1f;
								go.transform.localRotation = Quaternion.identity;
								go.transform.localScale = Vector3.one;
							}

							// GetComponentInChildren returns the first ParticleSystem under this
							// object, which may not be the one just instantiated.
							ParticleSystem particle = gameObject.GetComponentInChildren<ParticleSystem> ();
							if (particle != null) {
								if (GameMainController.SharedController.MusicIsOn &&
								    particle.GetComponent<AudioSource> () != null) {
									particle.GetComponent<AudioSource> ().Play ();
								}
								particle.Play ();
							}
						}
						mIsUnlocked = true;
						GameData.SharedData.AddRvRewardItem(selfName);
					}
				}
			));

		if (manager != null)
		{
			manager.uguiShieldTrans.localScale = Vector3.zero;
		}

		// The flag is cleared before the refresh, and the now-saved reward makes initLockState
		// hide both badges.
		requestingRv = false;

		// 刷新影片畫面
		if (TallenorAdRewardController.SharedController.RefreshRvEvent != null) {
			TallenorAdRewardController.SharedController.RefreshRvEvent ();
		}
	}

	/// <summary>
	/// 處理撥放商店事件
	/// </summary>
	/// <returns></returns>
	IEnumerator ProcessStoreEvent()
	{
		requestingStore = true;

		var manager = Object.FindObjectOfType<GameManager>();
		if (manager != null)
		{
			manager.uguiShieldTrans.localScale = Vector3.one;
		}

		yield return StartCoroutine(GamePaintGameSceneManager.SharedController.UpdateProductInfosAndShowMiniStore( GameStoreProductId.SceneLimitation_Food_Dresses, null));
		// After the store coroutine finishes, this waits frame by frame until
		// MainScreenMask.ColliderEnabled turns false before removing the shield.
		while (GameMainController.SharedController.MainScreenMask.ColliderEnabled)
		{
			yield return new WaitForEndOfFrame();
		}

		if (manager != null)
		{
			manager.uguiShieldTrans.localScale = Vector3.zero;
		}

		requestingStore = false;
	}

	/// <summary>
	/// Sets the rotation.
	/// </summary>
	/// <param name="rota">Euler angles.</param>
	public void RotationSelf(Vector3 rota){
		// Sets world rotation, not local rotation.
		transform.rotation = Quaternion.Euler (rota);
	}

	/// <summary>
	/// Sets the rotation.
	/// </summary>
	/// <param name="rota">Euler angles.</param>
	/// <param name="pos">Position.</param>
	public void RotationSelf(Vector3 rota,Vector2 pos){
		RotationSelf (rota);
	}

	public GameObject F(string name){
		Transform tran = transform.Find (name);
		if (!tran) {
			return null;
		}
		return tran.gameObject;
	}

	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="value">Value.</param>
	public void SetActive(GameObject go,bool value = true){
		// Unity's bool conversion also treats destroyed objects as null.
		if (!go) {
			return;
		}
		go.SetActive (value);
	}


}
