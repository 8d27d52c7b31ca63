using UnityEngine;
using System;
using System.Collections;

using RenreRia.GlobalCommon;

/// <summary>
/// The mask over a locked scene (Resources "common_scene_lock_mask"), created by the owner
/// scene's manager. Its buttons lead away (Common_Map, Common_Store) or open the mini store of
/// the scene (SceneLock_UnLock); Map_Home opens the home popup of a room scene. The mask
/// finishes once, with the id of the way it was left, through onSceneLockMaskProcessFinished,
/// and then destroys itself. Buying the scene in the mini store finishes it with
/// Store_Mini_BuySucceed.
/// </summary>
[AddComponentMenu("Game/Common/Scene Lock Mask")]
public class GameSceneLockMask : MonoBehaviour
{
    public Action<GameButtonId> onSceneLockMaskProcessFinished;

    #region Data
    private GameSceneId mOwenerSceneId = GameSceneId.Non;
    private bool mAutoShowMiniStore = true;

    private GameMainController mMainController;
    private GameUISpriteIDButton[] mButtons;

    private bool mSceneLockMaskIsProcessing;
    private bool mMiniStoreIsProcessing;
    private GameMiniStoreManager mMiniStoreManager;

    private static string mMiniStoreObjectPrefabName = "common_mini_store";
    #endregion

    #region UNITY_MB_METHODS
    void Awake()
    {
        // Processing from the moment the mask exists, so the owner routes the back key here.
        mSceneLockMaskIsProcessing = true;
    }

    void Start()
    {
        mMainController = GameMainController.SharedController;

        if (transform.parent == null && mMainController.ScreenRootTrans != null)
        {
            transform.parent = mMainController.ScreenRootTrans;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            gameObject.layer = mMainController.ScreenRootTrans.gameObject.layer;
        }

        bool soundOn = mMainController.MusicIsOn;
        mButtons = GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in mButtons)
        {
            button.onWidgetClicked += OnMaskButtonClicked;
            button.onWidgetPressed += OnMaskButtonPressed;

            UIPlaySound buttonSound = button.GetComponent<UIPlaySound>();
            if (buttonSound != null)
            {
                buttonSound.enabled = soundOn;
            }

            // The way home exists only in the rooms.
            if (button.buttonId == GameButtonId.Map_Home)
            {
                button.gameObject.SetActive(OwnerIsRoomScene);
            }
        }

        if (mAutoShowMiniStore)
        {
            StartCoroutine(ShowMiniStore());
        }
    }

    void Update()
    {
        // The owner scene was left another way (e.g. through the home popup): the mask goes too.
        if (!mSceneLockMaskIsProcessing || mMainController == null)
        {
            return;
        }
        GameSceneManagerBase currSceneManager = mMainController.mCurrSceneManager;
        if (currSceneManager == null || currSceneManager.SceneId != mOwenerSceneId)
        {
            mSceneLockMaskIsProcessing = false;
            Destroy(gameObject);
        }
    }
    #endregion

    #region Properties
    public GameSceneId OwenerSceneId
    {
        set { mOwenerSceneId = value; }
    }

    /// <summary>
    /// When set (before Start), the mini store of the scene opens as soon as the mask shows.
    /// </summary>
    public bool AutoShowMiniStore
    {
        set { mAutoShowMiniStore = value; }
    }

    public bool SceneLockMaskIsProcessing
    {
        get { return mSceneLockMaskIsProcessing; }
    }

    private bool OwnerIsRoomScene
    {
        get
        {
            return mOwenerSceneId == GameSceneId.Feed
                || mOwenerSceneId == GameSceneId.Bedroom
                || mOwenerSceneId == GameSceneId.Bathroom;
        }
    }
    #endregion

    #region Buttons
    private void OnMaskButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (!mSceneLockMaskIsProcessing || mMiniStoreIsProcessing)
        {
            return;
        }

        GameUISpriteIDButton gameUIButton = (GameUISpriteIDButton)pButton;
        switch (gameUIButton.buttonId)
        {
            case GameButtonId.SceneLock_UnLock:
                StartCoroutine(ShowMiniStore());
                break;

            case GameButtonId.Common_Map:
            case GameButtonId.Common_Back:
                FinishProcess(GameButtonId.Common_Map);
                break;

            case GameButtonId.Common_Store:
            case GameButtonId.Map_Store:
                FinishProcess(GameButtonId.Common_Store);
                break;

            case GameButtonId.Map_Home:
                ShowHomePopup();
                break;
        }
    }

    private void OnMaskButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if (!mSceneLockMaskIsProcessing || mMiniStoreIsProcessing)
        {
            return;
        }
        pButton.Pressed = pIsDown;
    }

    /// <summary>
    /// The back key closes an open mini store first; otherwise it leaves for the map.
    /// </summary>
    public void ProcessBackEvent()
    {
        if (!mSceneLockMaskIsProcessing)
        {
            return;
        }

        if (mMiniStoreIsProcessing)
        {
            if (mMiniStoreManager != null)
            {
                mMiniStoreManager.ProcessBackEvent();
            }
            return;
        }

        FinishProcess(GameButtonId.Common_Map);
    }
    #endregion

    #region Mini Store
    /// <summary>
    /// Offers the scene's own unlock (and unlock-all) in the mini store. Closing it leaves the
    /// mask in place; buying, the store or the map finish the mask.
    /// </summary>
    private IEnumerator ShowMiniStore()
    {
        if (mMiniStoreIsProcessing)
        {
            yield break;
        }
        mMiniStoreIsProcessing = true;

        while (mMainController.ScreenPopupIsShowing)
        {
            yield return new WaitForEndOfFrame();
        }

        GameMiniStoreManager.FinishedState closeState = GameMiniStoreManager.FinishedState.None;

        UnityEngine.Object miniStorePrefab = Resources.Load(mMiniStoreObjectPrefabName);
        GameObject miniStoreObject = (miniStorePrefab == null) ? null : Instantiate(miniStorePrefab) as GameObject;
        mMiniStoreManager = (miniStoreObject == null) ? null : miniStoreObject.GetComponent<GameMiniStoreManager>();
        if (mMiniStoreManager == null)
        {
            Debug.LogWarning("GameSceneLockMask->ShowMiniStore: no mini store.");
            if (miniStoreObject != null)
            {
                Destroy(miniStoreObject);
            }
            mMiniStoreIsProcessing = false;
            yield break;
        }

        mMainController.ScreenPopupIsShowing = true;

        // Set before the mini store's Start, which builds its product buttons.
        mMiniStoreManager.SetSingleStoreProductId(mOwenerSceneId);
        mMiniStoreManager.onMiniStoreFinished += (GameMiniStoreManager.FinishedState pState) =>
        {
            closeState = pState;
            mMiniStoreIsProcessing = false;
        };

        while (mMiniStoreIsProcessing)
        {
            yield return new WaitForEndOfFrame();
        }

        // The mini store destroys itself.
        mMiniStoreManager = null;
        mMainController.ScreenPopupIsShowing = false;

        if (TallenorAdRewardController.SharedController.RefreshRvEvent != null)
        {
            TallenorAdRewardController.SharedController.RefreshRvEvent();
        }

        switch (closeState)
        {
            case GameMiniStoreManager.FinishedState.BuySuccessful:
                FinishProcess(GameButtonId.Store_Mini_BuySucceed);
                break;

            case GameMiniStoreManager.FinishedState.EnterStore:
                FinishProcess(GameButtonId.Common_Store);
                break;

            case GameMiniStoreManager.FinishedState.EnterMap:
                FinishProcess(GameButtonId.Common_Map);
                break;

            case GameMiniStoreManager.FinishedState.ShowHomePop:
                ShowHomePopup();
                break;
        }
    }
    #endregion

    /// <summary>
    /// The home popup lets the player walk to another room; the mask stays until the scene is
    /// left.
    /// </summary>
    private void ShowHomePopup()
    {
        GameStatusSceneManagerBase roomManager = mMainController.mCurrSceneManager as GameStatusSceneManagerBase;
        if (roomManager != null && roomManager.SceneId == mOwenerSceneId)
        {
            roomManager.showHomePopup(null);
        }
    }

    private void FinishProcess(GameButtonId pButtonId)
    {
        if (!mSceneLockMaskIsProcessing)
        {
            return;
        }
        mSceneLockMaskIsProcessing = false;

        if (mButtons != null)
        {
            foreach (GameUISpriteIDButton button in mButtons)
            {
                button.onWidgetClicked -= OnMaskButtonClicked;
                button.onWidgetPressed -= OnMaskButtonPressed;
            }
        }

        if (onSceneLockMaskProcessFinished != null)
        {
            onSceneLockMaskProcessFinished(pButtonId);
        }
        Destroy(gameObject);
    }
}
