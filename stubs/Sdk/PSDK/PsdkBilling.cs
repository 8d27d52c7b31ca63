// Stand-in for TabTale PSDK: only the members this game calls.
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The billing service PSDKMgr.GetBilling() hands out. Every purchase answers unpaid unless
    /// the host marked the product paid with MarkPaid; Restore gives back the marked ids.
    /// </summary>
    public class PsdkBilling
    {
        static readonly List<string> sPaid = new List<string>();

        public static bool IsInitialized { get; private set; }

        public void InitBilling()
        {
            IsInitialized = true;
        }

        /// <summary>False (unpaid) unless the host marked the product paid.</summary>
        public bool Purchase(string productId)
        {
            return sPaid.Contains(productId);
        }

        public List<string> Restore()
        {
            return new List<string>(sPaid);
        }

        // === Host side ===

        public static void MarkPaid(string productId)
        {
            if (!sPaid.Contains(productId))
                sPaid.Add(productId);
        }

        public static void Reset()
        {
            sPaid.Clear();
            IsInitialized = false;
        }
    }
}
