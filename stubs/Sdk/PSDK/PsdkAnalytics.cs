// Stand-in for TabTale PSDK: only the members this game calls.
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Keeps every event, end of a timed event and purchase it is told about; nothing is sent.
    /// </summary>
    public class PsdkAnalytics : IPsdkAnalytics
    {
        /// <summary>One call as the game made it. Kind is "log", "end" or "purchase".</summary>
        public class Entry
        {
            public string Kind;
            public string Name;
            public IDictionary<string, object> Params;
            public bool Timed;
            public long Targets;
        }

        public static readonly List<Entry> Logged = new List<Entry>();

        public void LogEvent(long targets, string eventName, IDictionary<string, object> eventParams, bool timed)
        {
            Logged.Add(new Entry { Kind = "log", Name = eventName, Params = Copy(eventParams), Timed = timed, Targets = targets });
        }

        public void EndLogEvent(string eventName, IDictionary<string, object> eventParams)
        {
            Logged.Add(new Entry { Kind = "end", Name = eventName, Params = Copy(eventParams) });
        }

        /// <summary>Kept with Name = productId and Params price/currency.</summary>
        public void ReportPurchase(string price, string currency, string productId)
        {
            var p = new Dictionary<string, object> { { "price", price }, { "currency", currency } };
            Logged.Add(new Entry { Kind = "purchase", Name = productId, Params = p });
        }

        static IDictionary<string, object> Copy(IDictionary<string, object> eventParams)
        {
            return eventParams == null ? null : new Dictionary<string, object>(eventParams);
        }

        // === Host side ===

        public static void Reset()
        {
            Logged.Clear();
        }
    }
}
