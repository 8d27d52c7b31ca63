// Stand-in for TabTale PSDK: only the members this game calls.
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    public interface IPsdkAnalytics
    {
        void LogEvent(long targets, string eventName, IDictionary<string, object> eventParams, bool timed);
        void EndLogEvent(string eventName, IDictionary<string, object> eventParams);
        void ReportPurchase(string price, string currency, string productId);
    }
}
