// Stand-in for TabTale PSDK: only the members this game calls.
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// No location (interstitial, session start, more apps) is ready until the host calls
    /// MakeLocationReady. Show uses it up: onShownEvent at once, onClosedEvent on the next frame.
    /// Built with the game because it raises PsdkEventSystem events.
    /// </summary>
    public class PsdkLocationManager : IPsdkLocationManagerService
    {
        static readonly List<string> sReady = new List<string>();

        /// <summary>Host side: the locations shown, in order.</summary>
        public static readonly List<string> Shown = new List<string>();

        public void ReportLocation(string location)
        {
        }

        public bool IsLocationReady(string location)
        {
            return sReady.Contains(location);
        }

        /// <summary>LOCATION_MGR_ATTR_SOURCE_EXIST when shown, LOCATION_MGR_ATTR_NO_SOURCE (0) when not.</summary>
        public long Show(string location)
        {
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            if (!sReady.Contains(location) || events == null)
                return LocationMgrAttributes.LOCATION_MGR_ATTR_NO_SOURCE;

            sReady.Remove(location);
            Shown.Add(location);
            if (events.onShownEvent != null)
                events.onShownEvent(location, LocationMgrAttributes.LOCATION_MGR_ATTR_SOURCE_EXIST);
            events.RaiseNextFrame(() =>
            {
                if (events.onClosedEvent != null)
                    events.onClosedEvent(location, LocationMgrAttributes.LOCATION_MGR_ATTR_SOURCE_EXIST);
            });
            return LocationMgrAttributes.LOCATION_MGR_ATTR_SOURCE_EXIST;
        }

        // === Host side ===

        /// <summary>The location becomes ready (e.g. "sceneTransitions", "sessionStart",
        /// "moreApps"); onLocationLoadedEvent is raised.</summary>
        public static void MakeLocationReady(string location)
        {
            if (!sReady.Contains(location))
                sReady.Add(location);
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            if (events != null && events.onLocationLoadedEvent != null)
                events.onLocationLoadedEvent(location, LocationMgrAttributes.LOCATION_MGR_ATTR_SOURCE_EXIST);
        }

        public static void Reset()
        {
            sReady.Clear();
            Shown.Clear();
        }
    }
}
