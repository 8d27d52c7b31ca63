// Stand-in for TabTale PSDK: only the members this game calls.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Nothing is played: Play succeeds only when the host gave the player a video id.
    /// </summary>
    public class PsdkNativeCampaignVideoPlayer : MonoBehaviour
    {
        public string videoId;
        public bool IsPlaying { get; private set; }

        public string VideoId
        {
            get { return videoId; }
        }

        public bool Play(bool syncVideoPlayer)
        {
            IsPlaying = videoId != null;
            return IsPlaying;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
