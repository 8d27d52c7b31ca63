/*
 * Wraps the PSDK plugin behind a lazily created singleton MonoBehaviour, covering rewarded videos,
 * cross-promotion locations, analytics and purchase reporting. InitAdReward must run first: it
 * subscribes the handlers to PsdkEventSystem and, once PSDKMgr setup succeeds, caches the
 * services. Rewarded-video playback is a coroutine. It shows the ad and polls isRvAdsClosed,
 * mResultNotified and mShouldReward; the close callback sets these flags, and ResetRvAdsStatus
 * clears them before each show. Locations are shown through ShowLocation, and the session-start
 * popup retries it every second, running queued finish callbacks once it succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TabTale.Plugins.PSDK;
using UnityEngine;


public class TallenorAdRewardController : MonoBehaviour
{
    /// <summary>
    /// Becomes true when the sessionStart location loads and false when it fails to load.
    /// </summary>
    public bool IsSessionStartLocationSucceed;
    /// <summary>
    /// Becomes true when an interstitial or sceneTransitions location closes or fails to load; this
    /// class never sets it back to false.
    /// </summary>
    public bool isSceneTransitionLocationEnd;

    private static TallenorAdRewardController mTallenorAdRewardController;
    private IPsdkRewardedAds _rewardedAdsService;
    private IPsdkLocationManagerService _locationManager;
    private bool _logMgrVisible;

    private IPsdkAnalytics analyticsService = null;
    private IPsdkAppsFlyer appFlyerService = null;

    private GameMainController mGameMainController;
    /// <summary>
    /// These three flags pass the result from OnRewardedVideoClosedWithResult to PlayRewardVideo.
    /// ResetRvAdsStatus clears them before a show, and the close callback or a failed ShowAd sets
    /// them.
    /// </summary>
    private bool isRvAdsClosed;
    private bool mResultNotified;
    private bool mShouldReward;
    /// <summary>
    /// While true, ShowSceneTransitionLocation refuses to show. InitAdReward copies it from
    /// GameData and, when it is set, starts a coroutine that clears it after 120 seconds.
    /// </summary>
    private bool mIsFirstOpenGame = true;
    /// <summary>
    /// Stops PlayRewardVideo from overlapping itself and makes the session-start popup wait until
    /// the video ends.
    /// </summary>
    private bool mIsRvAdsPlaying;
    private bool mIsBannerShowing;

    /// <summary>
    /// Raised on both the ready and the not-ready event so listeners can refresh rewarded-video UI.
    /// </summary>
    public Action RefreshRvEvent;
    /// <summary>
    /// Passed as the first argument of every LogEvent call.
    /// </summary>
    private long _targets = 1L;


    /// <summary>
    /// The static field is assigned only here, so the first access creates a new GameObject
    /// carrying this component.
    /// </summary>
    public static TallenorAdRewardController SharedController
    {
        get
        {
            if (mTallenorAdRewardController == null)
            {
                GameObject g = new GameObject("TallenorAdRewardController");
                mTallenorAdRewardController = g.AddComponent<TallenorAdRewardController>();
            }
            return mTallenorAdRewardController;
        }
    }

    public void InitAdReward()
    {
        // Any instance other than the one the getter created destroys itself here, so call
        // InitAdReward on SharedController. Call it only once, because the handlers below are
        // added and never removed.
        if (SharedController != null && SharedController != this)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this);

        ResetRvAdsStatus();

        mGameMainController = GameMainController.SharedController;
        mIsFirstOpenGame = GameData.SharedData.IsFristCheckNewVersion;
        // The argument of 120 makes the coroutine clear mIsFirstOpenGame after about 120 seconds.
        if (mIsFirstOpenGame)
            StartCoroutine(DontShowInterstitialLimitProcess(120));
        PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdWillShowEvent += OnRvWillShow;
        PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdIsNotReadyEvent += OnRvNotReady;
        PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdIsReadyEvent += OnRvReady;
        PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdDidClosedWithResultEvent += OnRewardedVideoClosedWithResult;

        PsdkSingleton<PsdkEventSystem>.Instance.onLocationLoadedEvent += OnLocationLoaded;
        PsdkSingleton<PsdkEventSystem>.Instance.onLocationFailedEvent += OnLocationFailed;
        PsdkSingleton<PsdkEventSystem>.Instance.onShownEvent += OnLocationShown;
        PsdkSingleton<PsdkEventSystem>.Instance.onClosedEvent += OnLocationClosed;
        PsdkSingleton<PsdkEventSystem>.Instance.onConfigurationLoadedEvent += OnConfigurationLoaded;

        PsdkSingleton<PsdkEventSystem>.Instance.pauseGameMusicEvent += OnPauseGameMusicEvent;
        PsdkSingleton<PsdkEventSystem>.Instance.onBlockTouches += OnBlockTouchesEvent;
        PsdkSingleton<PsdkEventSystem>.Instance.onPlaySoundEvent += OnPlaySoundEvent;

        PsdkSingleton<PsdkEventSystem>.Instance.onResumeEvent += onPsdkResumeEvent;

        if (PSDKMgr.Instance.Setup(null, null))
        {
            _rewardedAdsService = PSDKMgr.Instance.GetRewardedAdsService();
            _locationManager = PSDKMgr.Instance.GetLocationManagerService();
            appFlyerService = PSDKMgr.Instance.GetAppsFlyerService();
            analyticsService = PSDKMgr.Instance.GetAnalyticsService();

            // When analytics is missing, the method returns before the lifecycle manager and
            // billing are set up.
            if (analyticsService == null)
            {
                Debug.LogError("PSDK Analytics was not initialized, please check psdk json configuration !");
                return;
            }

            IPsdkAppLifeCycleManager appLifecycleManager = PSDKMgr.Instance.GetAppLifecycleManager();
            if (appLifecycleManager != null)
            {
                appLifecycleManager.SetConfigParams((long)300, (long)3600, (long)10);
            }
            PSDKMgr.Instance.GetBilling().InitBilling();
        }
    }

    public IPsdkAppsFlyer AppFlyerService {
        get {
            return appFlyerService;
        }
    }

    /// <summary>
    /// Waits one second per step, so a limit of 120 takes about 120 seconds. With the default of 0
    /// the loop never runs and the flag clears on the coroutine's first step.
    /// </summary>
    IEnumerator DontShowInterstitialLimitProcess(float pLimitTime = 0.0f)
    {
        int pTime = 0;
        while (pTime < pLimitTime)
        {
            yield return new WaitForSeconds(1);
            ++pTime;
        }
        mIsFirstOpenGame = false;
        yield break;
    }

    public void ReportPurchase(string price, string currency, string productId)
	{
        // Each analytics call fetches the service again, so a service that becomes available after
        // InitAdReward is still used.
        analyticsService = PSDKMgr.Instance.GetAnalyticsService();

        if (analyticsService == null)
            return;

        analyticsService.ReportPurchase(price, currency, productId);
	}

	public void ActivitiesNumberCountNotWithPara(string pEvent)
	{
        analyticsService = PSDKMgr.Instance.GetAnalyticsService();

        if (analyticsService == null)
            return;

        UnityEngine.Debug.Log("TallenorAdRewardController -> ActivitiesNumberCountNotWithPara");
        // The count and time-count variants differ only in the last LogEvent argument: false here,
        // true in the Time versions.
        analyticsService.LogEvent(_targets, pEvent, null, false);
	}

	public void ActivitiesTimeCountNotWithPara(string pEvent)
	{
        analyticsService = PSDKMgr.Instance.GetAnalyticsService();

        if (analyticsService == null)
            return;

        UnityEngine.Debug.Log("TallenorAdRewardController -> ActivitiesTimeCountNotWithPara");
        analyticsService.LogEvent(_targets, pEvent, null, true);
	}

	public void EndActivitiesTimeCountNotWithPara(string pEvent)
	{
        // Unlike its siblings, this uses the cached service without fetching it again, so it
        // returns early unless an earlier call stored one. The event is ended with an empty
        // parameter dictionary.
        if (analyticsService == null)
            return;

        UnityEngine.Debug.Log("TallenorAdRewardController -> EndActivitiesTimeCountNotWithPara");
        var tPara = new Dictionary<string, object>();
        analyticsService.EndLogEvent(pEvent, tPara);
	}

	public void ActivitiesNumberCount(string pEvent, Dictionary<string ,object> pPara)
	{
        analyticsService = PSDKMgr.Instance.GetAnalyticsService();

        if (analyticsService == null)
            return;

        analyticsService.LogEvent(_targets, pEvent, pPara, false);
	}

	public void ActivitiesTimeCount(string pEvent, Dictionary<string, object> pPara)
	{
        analyticsService = PSDKMgr.Instance.GetAnalyticsService();

        if (analyticsService == null)
            return;

        UnityEngine.Debug.Log("TallenorAdRewardController -> ActivitiesTimeCountWithPara");
        analyticsService.LogEvent(_targets, pEvent, pPara, true);
	}

	public void EndActivitiesTimeCount(string pEvent, Dictionary<string, object> pPara)
	{
        analyticsService = PSDKMgr.Instance.GetAnalyticsService();
        if (analyticsService == null)
            return;

        UnityEngine.Debug.Log("TallenorAdRewardController -> EndActivitiesTimeCountWithPara");
        analyticsService.EndLogEvent(pEvent, pPara);
	}

    /// <summary>
    /// A call made while a video is playing exits at once without invoking pEndAction. When no ad
    /// is ready, pEndAction receives false. Otherwise music is turned off, the ad is shown, and the
    /// coroutine polls each frame until the ad closes, restores music, waits for the result and
    /// then passes mShouldReward.
    /// </summary>
    public IEnumerator PlayRewardVideo(Action<bool> pEndAction)
    {
        if (mIsRvAdsPlaying)
            yield break;

        bool result = false;
        if (IsRvAdsReady())
        {
            mIsRvAdsPlaying = true;
            bool pIsMusicOn = mGameMainController.MusicIsOn;
            if (pIsMusicOn)
			    mGameMainController.MusicIsOn = false;
            // ShowRv clears the flags before ShowAd, and if ShowAd fails it sets both wait flags
            // itself, so the loops end and the result stays false.
            ShowRv();
            while(!isRvAdsClosed)
                yield return new WaitForEndOfFrame();

            // Music returns to the value saved before the ad, so a setting that was already off
            // stays off.
            mGameMainController.MusicIsOn = pIsMusicOn;
            while(!mResultNotified)
                yield return new WaitForEndOfFrame();

            mIsRvAdsPlaying = false;
            result = mShouldReward;

        }
        if (pEndAction != null)
            pEndAction.Invoke(result);

    }

    public bool IsRvAdsReady()
    {
        if (_rewardedAdsService == null)
        {
            UnityEngine.Debug.Log("Null -- appShelf");
            return false;
        }
        // When ads are removed, rewarded videos count as unavailable even if PSDK has one ready.
        return !GameData.SharedData.AdsIsRemoved && _rewardedAdsService.IsAdReady();
    }

    public bool IsRvAdsPlaying()
    {
        if (_rewardedAdsService == null)
        {
            Debug.Log("Null -- RewardedAds");
            return false;
        }
        return _rewardedAdsService.IsAdPlaying();
    }

    /// <summary>
    /// Sets every flag that PlayRewardVideo polls; shouldReward becomes the value handed to
    /// pEndAction.
    /// </summary>
    public void OnRewardedVideoClosedWithResult(bool shouldReward)
    {
        isRvAdsClosed = true;
        mResultNotified = true;
        mShouldReward = shouldReward;
        Debug.Log("ContinuePanel.OnRewardedVideoClosedWithResult " + mShouldReward);
    }

    void ShowRv()
    {
        // Fetches the service again instead of using the cached one.
        _rewardedAdsService = PSDKMgr.Instance.GetRewardedAdsService();
        if (_rewardedAdsService == null)
        {
            Debug.Log("Null --- rewardedAds service");
            return;
        }


        if (_rewardedAdsService.IsAdReady() == false)
        {
            Debug.Log("RewardedAd  not ready !!");
            return;
        }

        Debug.Log("Show Rewarded Ad");

        // Clearing the flags before ShowAd throws away any result left over from an earlier video.
        ResetRvAdsStatus();
        if (!_rewardedAdsService.ShowAd())
        {
            isRvAdsClosed = true;
            mResultNotified = true;
            return;
        }
    }

    void OnRvReady()
    {
        if (RefreshRvEvent != null)
            RefreshRvEvent();
        Debug.Log("DemoRewardedAds::adIsReady !");

    }

    void OnRvNotReady()
    {
        Debug.Log("DemoRewardedAds::adIsNotReady !");
        if (RefreshRvEvent != null)
            RefreshRvEvent();
    }

    void OnRvWillShow()
    {
        Debug.Log("DemoRewardedAds::adWillShow !");
    }

    void ResetRvAdsStatus()
    {
        mResultNotified = false;
        isRvAdsClosed = false;
        mShouldReward = false;
    }

	// === Cross Promotion ===
	public bool IsMoreAppsLocationReady
	{
		// Reading this property also reports the location, in the same order that ShowLocation
		// uses.
		get {
            string pLocation = "moreApps";

            _locationManager = PSDKMgr.Instance.GetLocationManagerService();
			if (_locationManager == null)
				return false;

			_locationManager.ReportLocation(pLocation);
        	return _locationManager.IsLocationReady(pLocation);
		}
	}

    public bool ShowMoreApps()
    {
        return ShowLocation("moreApps");
    }

	public bool ShowSceneTransitionLocation()
    {
        // Always refuses while mIsFirstOpenGame is set.
        if (mIsFirstOpenGame)
        {
            Debug.Log("IsFirstOpenGame " + mIsFirstOpenGame);
            return false;
        }
        
		return ShowLocation("sceneTransitions");
    }
    
    public bool ShowSessionStartLocation()
    {
        return ShowLocation("sessionStart");
    }
    
	/// <summary>
	/// Returns true only when the manager exists, the location is ready after being reported, and
	/// Show returns a nonzero value. For example, a Show result of 0 counts as failure.
	/// </summary>
	private bool ShowLocation(string pTargetLocation)
	{
        _locationManager = PSDKMgr.Instance.GetLocationManagerService();
		if (_locationManager == null)
		{
            Debug.Log("location manager ----- null");
			return false;
		}

		_locationManager.ReportLocation(pTargetLocation);
		if (!_locationManager.IsLocationReady(pTargetLocation))
		{
            Debug.Log(pTargetLocation + " not ready!!");
			return false;
		}
		long showResult = _locationManager.Show(pTargetLocation);
		bool tShowSucceed = (showResult != 0);

		UnityEngine.Debug.Log(pTargetLocation + "ShowSucceed " + tShowSucceed + " " + showResult);

		return tShowSucceed;
	}

	// === Location Event ===
	private void OnLocationLoaded(string location, long pStatus)
	{
        UnityEngine.Debug.Log("UnityLocationMgrDelegate::OnLocationLoaded " + location);
        if (location == "sessionStart")
            IsSessionStartLocationSucceed = true;
	}

	private void OnLocationFailed(string location, string message)
	{
		UnityEngine.Debug.Log("UnityLocationMgrDelegate::OnLocationFailed " + location + ", msg:" + message);
		if (location == "sessionStart")
            IsSessionStartLocationSucceed = false;

        // Both interstitial and sceneTransitions count as a finished transition, whether they
        // close or fail to load.
        if (location == "interstitial" || location == "sceneTransitions")
        {
            isSceneTransitionLocationEnd = true;
        }
	}

	private void OnLocationShown(string location, long pStatus)
	{
		_logMgrVisible = true;
		UnityEngine.Debug.Log("UnityLocationMgrDelegate::OnShown " + location);
	}

	private void OnLocationClosed(string location, long pStatus)
	{
		_logMgrVisible = false;
		UnityEngine.Debug.Log("UnityLocationMgrDelegate::OnClosed " + location);
        if (location == "interstitial" || location == "sceneTransitions")
        {
            isSceneTransitionLocationEnd = true;
        }
	}
		
	private void OnConfigurationLoaded()
	{
		UnityEngine.Debug.Log("UnityLocationMgrDelegate::OnConfigurationLoaded ");
	}

	// === Basic CallBack ===
    private bool recordMusicIsOn;

    /// <summary>
    /// On a pause the current music flag is saved and music is turned off. On a resume, music
    /// follows the saved flag; e.g. saved true then pPauseMusic false gives true. A resume with no
    /// earlier pause uses the default of false, so music stays off.
    /// </summary>
    void OnPauseGameMusicEvent(bool pPauseMusic)
    {
        if (pPauseMusic)
        {
            recordMusicIsOn = GameMainController.SharedController.MusicIsOn;
        }
		// Let Sound can turn on after ads
        GameMainController.SharedController.MusicIsOn = !pPauseMusic && recordMusicIsOn;
        UnityEngine.Debug.Log("OnPauseGameMusicEvent " + pPauseMusic);

    }

    void OnBlockTouchesEvent(bool pBlock)
    {
    }

    void OnPlaySoundEvent(AudioClip pAudioClip)
    {
        if (pAudioClip == null)
            return;
        UnityEngine.Debug.Log("OnPlaySoundEvent " + pAudioClip.name);
        // Reuses one AudioSource on this GameObject and adds it on first use; a new clip replaces
        // any clip that is playing.
        AudioSource tPlayer = GetComponent<AudioSource>();
        if (tPlayer == null)
            tPlayer = gameObject.AddComponent<AudioSource>();
        tPlayer.clip = pAudioClip;
        tPlayer.Play();
    }

    private List<Action> _finishDelegates = new List<Action>();
    private bool _showSessionStartCoroInProgress = false;
    /// <summary>
    /// While a popup coroutine is running, further calls return before their delegate is queued, so
    /// that delegate is not invoked.
    /// </summary>
    public void showPopUp(Action finishDelegate = null)
    {
        if (_showSessionStartCoroInProgress == true)
            return;
        _showSessionStartCoroInProgress = true;
        if (finishDelegate != null)
            _finishDelegates.Add(finishDelegate);
        StartCoroutine(showSessionStartCoro(finishDelegate));
    }

    /// <summary>
    /// Waits for any rewarded video to finish, then retries sessionStart once per second with no
    /// upper limit. Only after a successful show are the queued delegates run and the guard
    /// cleared.
    /// </summary>
    IEnumerator showSessionStartCoro(Action finishDelegate)
    {
        while (mIsRvAdsPlaying)
            yield return new WaitForEndOfFrame();

        float pTimeUse = 0;
        while (!ShowLocation("sessionStart"))
        {
            yield return new WaitForSeconds(1);
            ++pTimeUse;
        }
        Debug.LogWarning("Show CB Use Time : " + pTimeUse);
        // The delegates run before the list is cleared and the guard is reset, so any showPopUp
        // call made from a delegate returns early.
        foreach (var finishesDelegate in _finishDelegates)
            finishesDelegate();

        _finishDelegates.Clear();
        _showSessionStartCoroInProgress = false;
    }

    void onPsdkResumeEvent(AppLifeCycleResumeState rs) 
    {
        UnityEngine.Debug.Log("PSDK resumed with state: " + rs);
        // AppIsReady is called for every resume state, before the state is checked.
        PSDKMgr.Instance.AppIsReady();

        // Each of these three states opens the session-start popup unless ads are removed.
        if (rs == AppLifeCycleResumeState.ALCRS_NEW_SESSION ||
            rs == AppLifeCycleResumeState.ALCRS_RESTART_APP ||
            rs == AppLifeCycleResumeState.ALCRS_RESUME)
        {
			if (!GameData.SharedData.AdsIsRemoved)
        	{
            	showPopUp();
        	}
        }
    }
}
