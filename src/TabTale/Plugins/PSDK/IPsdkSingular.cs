/*
 * Analytics service that logs named events with string-keyed, object-valued parameters.
 */
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    public interface IPsdkSingular : IPsdkService
    {
        void LogEvent(string eventName, IDictionary<string, object> eventParams);
        void TutorialComplete();
    }
}
