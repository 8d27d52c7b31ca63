/*
 * Adds video callbacks to the native campaign, and only OnShown also receives a location.
 */
namespace TabTale.Plugins.PSDK
{
    internal interface IPsdkNativeCampaignInternal : IPsdkNativeCampaign, IPsdkService
    {
        string GetVideoProperties(string location);

        void OnShown(string videoId, string location);

        void OnHide(string videoId);

        void OnClick(string videoId);
    }
}
