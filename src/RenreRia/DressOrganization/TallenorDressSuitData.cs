using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A suit: a set of style items that, all worn together, show the suit effect.
    /// </summary>
    public class TallenorDressSuitData
    {
        private HashSet<string> mItemNames;
        private HashSet<string> mDressedItemNames;

        internal TallenorDressSuitData(IEnumerable<string> pItemNames)
        {
            mItemNames = new HashSet<string>(pItemNames);
            mDressedItemNames = new HashSet<string>();
        }

        public bool AllItemIsDressed
        {
            get { return mItemNames.Count > 0 && mDressedItemNames.IsSupersetOf(mItemNames); }
        }

        // Kept by the items of the suit as they are put on and taken off.
        internal void SetItemDressed(string pItemName, bool pIsDressed)
        {
            if (!mItemNames.Contains(pItemName))
            {
                return;
            }
            if (pIsDressed)
            {
                mDressedItemNames.Add(pItemName);
            }
            else
            {
                mDressedItemNames.Remove(pItemName);
            }
        }
    }
}
