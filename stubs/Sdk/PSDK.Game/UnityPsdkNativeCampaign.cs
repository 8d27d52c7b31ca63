// Stand-in for TabTale PSDK: only the members this game calls.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The editor's native campaign: no campaign is ever ready or shown. Built with the game because it
    /// implements the internal IPsdkNativeCampaignInternal.
    /// </summary>
    public class UnityPsdkNativeCampaign : IPsdkNativeCampaignInternal
    {
        public bool ShowLocation(string location, float xPosition, float yPosition, float width, float height, float angle)
        {
            return false;
        }

        public bool ShowLocation(string location, RectTransform rectTransform, Camera camera)
        {
            return false;
        }

        public bool HideLocation(string location)
        {
            return false;
        }

        public bool IsReady(string location)
        {
            return false;
        }

        public void psdkStartedEvent()
        {
        }

        public string GetVideoProperties(string location)
        {
            return null;
        }

        public void OnShown(string videoId, string location)
        {
        }

        public void OnHide(string videoId)
        {
        }

        public void OnClick(string videoId)
        {
        }
    }
}
