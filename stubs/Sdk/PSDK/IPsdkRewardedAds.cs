// Stand-in for TabTale PSDK: only the members this game calls.
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkRewardedAds
    {
        bool IsAdReady();
        bool IsAdPlaying();
        bool ShowAd();
    }
}
