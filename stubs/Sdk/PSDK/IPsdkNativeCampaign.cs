// Stand-in for TabTale PSDK: only the members this game calls.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public interface IPsdkNativeCampaign
    {
        bool ShowLocation(string location, float xPosition, float yPosition, float width, float height, float angle);
        bool ShowLocation(string location, RectTransform rectTransform, Camera camera);
        bool HideLocation(string location);
        bool IsReady(string location);
    }
}
