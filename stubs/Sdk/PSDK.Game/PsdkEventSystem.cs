// Stand-in for TabTale PSDK: only the members this game calls.
using System;
using System.Collections;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The PSDK's event hub, reached through PsdkSingleton&lt;PsdkEventSystem&gt;.Instance. Built with
    /// the game because it names AppLifeCycleResumeState (TTEnums.cs). The handlers are plain public
    /// delegates, so a host may also raise one itself (e.g. onResumeEvent).
    /// </summary>
    public class PsdkEventSystem : MonoBehaviour
    {
        public Action onRewardedAdWillShowEvent;
        public Action onRewardedAdIsReadyEvent;
        public Action onRewardedAdIsNotReadyEvent;
        public Action<bool> onRewardedAdDidClosedWithResultEvent;

        public Action<string, long> onLocationLoadedEvent;
        public Action<string, string> onLocationFailedEvent;
        public Action<string, long> onShownEvent;
        public Action<string, long> onClosedEvent;
        public Action onConfigurationLoadedEvent;

        public Action<bool> pauseGameMusicEvent;
        public Action<bool> onBlockTouches;
        public Action<AudioClip> onPlaySoundEvent;
        public Action<AppLifeCycleResumeState> onResumeEvent;

        /// <summary>Runs pAction on the next frame, as an ad closes some time after it showed.</summary>
        public void RaiseNextFrame(Action pAction)
        {
            StartCoroutine(NextFrame(pAction));
        }

        IEnumerator NextFrame(Action pAction)
        {
            yield return null;
            pAction();
        }
    }
}
