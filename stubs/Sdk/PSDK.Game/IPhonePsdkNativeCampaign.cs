// Stand-in for TabTale PSDK: only the members this game calls.
namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The iPhone native campaign: with no native side here it answers as the editor one does
    /// (nothing ready, nothing shown). Built with the game, as UnityPsdkNativeCampaign is.
    /// </summary>
    public class IPhonePsdkNativeCampaign : UnityPsdkNativeCampaign
    {
    }
}
