// Stand-in for TabTale PSDK: only the members this game calls.
namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// No rewarded ad is ready until the host calls MakeAdReady. ShowAd uses that ad up: it
    /// raises onRewardedAdWillShowEvent at once and onRewardedAdDidClosedWithResultEvent
    /// (RewardResult) on the next frame. Built with the game because it raises PsdkEventSystem events.
    /// </summary>
    public class PsdkRewardedAds : IPsdkRewardedAds
    {
        static bool sAdReady;
        static bool sAdPlaying;

        /// <summary>Host side: the result the next closing ad reports (true = reward).</summary>
        public static bool RewardResult = true;

        /// <summary>Host side: how many ads were shown.</summary>
        public static int ShownCount;

        public bool IsAdReady()
        {
            return sAdReady;
        }

        public bool IsAdPlaying()
        {
            return sAdPlaying;
        }

        public bool ShowAd()
        {
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            if (!sAdReady || sAdPlaying || events == null)
                return false;

            sAdReady = false;
            sAdPlaying = true;
            ShownCount++;
            if (events.onRewardedAdWillShowEvent != null)
                events.onRewardedAdWillShowEvent();
            events.RaiseNextFrame(() =>
            {
                sAdPlaying = false;
                if (events.onRewardedAdDidClosedWithResultEvent != null)
                    events.onRewardedAdDidClosedWithResultEvent(RewardResult);
            });
            return true;
        }

        // === Host side ===

        /// <summary>One rewarded ad becomes ready; onRewardedAdIsReadyEvent is raised.</summary>
        public static void MakeAdReady()
        {
            sAdReady = true;
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            if (events != null && events.onRewardedAdIsReadyEvent != null)
                events.onRewardedAdIsReadyEvent();
        }

        public static void Reset()
        {
            sAdReady = false;
            sAdPlaying = false;
            RewardResult = true;
            ShownCount = 0;
        }
    }
}
