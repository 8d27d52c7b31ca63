// Stand-in for TabTale PSDK: only the members this game calls.
namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Hands out the PSDK services. Setup always succeeds; there is no AppsFlyer service (null).
    /// Built with the game because GetAppsFlyerService names IPsdkAppsFlyer (IPsdkAppsFlyer.cs).
    /// </summary>
    public class PSDKMgr
    {
        static PSDKMgr sInstance;

        PsdkRewardedAds mRewardedAds = new PsdkRewardedAds();
        PsdkLocationManager mLocationManager = new PsdkLocationManager();
        PsdkAnalytics mAnalytics = new PsdkAnalytics();
        PsdkAppLifeCycleManager mAppLifeCycleManager = new PsdkAppLifeCycleManager();
        PsdkBilling mBilling = new PsdkBilling();

        public static PSDKMgr Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = new PSDKMgr();
                return sInstance;
            }
        }

        /// <summary>Host side: Setup was called.</summary>
        public bool IsSetUp { get; private set; }

        /// <summary>Host side: AppIsReady was called.</summary>
        public bool AppReady { get; private set; }

        public bool Setup(string configJson, string language)
        {
            IsSetUp = true;
            return true;
        }

        public void AppIsReady()
        {
            AppReady = true;
        }

        /// <summary>False: no PSDK view is open to take the back key.</summary>
        public bool OnBackPressed()
        {
            return false;
        }

        public IPsdkRewardedAds GetRewardedAdsService()
        {
            return mRewardedAds;
        }

        public IPsdkLocationManagerService GetLocationManagerService()
        {
            return mLocationManager;
        }

        public IPsdkAppsFlyer GetAppsFlyerService()
        {
            return null;
        }

        public IPsdkAnalytics GetAnalyticsService()
        {
            return mAnalytics;
        }

        public IPsdkAppLifeCycleManager GetAppLifecycleManager()
        {
            return mAppLifeCycleManager;
        }

        public PsdkBilling GetBilling()
        {
            return mBilling;
        }

        // === Host side ===

        /// <summary>A new PSDKMgr and every PSDK service back to its first state.</summary>
        public static void Reset()
        {
            sInstance = null;
            PsdkRewardedAds.Reset();
            PsdkLocationManager.Reset();
            PsdkAnalytics.Reset();
            PsdkAppLifeCycleManager.Reset();
            PsdkBilling.Reset();
        }
    }
}
