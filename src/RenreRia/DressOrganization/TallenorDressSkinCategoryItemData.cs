/*
 * Keeps a record of the worn style items that use this skin, keyed by item name. Style items add
 * themselves through UseByStyleItem and drop out through UnuseByStyleItem. The skin itself has no
 * slot info, since the base gets null.
 */
using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A skin (coat colour) of the puppy; it keeps the worn style items that are drawn with it.
    /// </summary>
    public class TallenorDressSkinCategoryItemData : TallenorDressIconCategoryItemData
    {
        private Dictionary<string, TallenorDressStyleCategoryItemData> mUsedStyleItemDatas;

        internal TallenorDressSkinCategoryItemData(TallenorDressItemInfo pItemInfo, TallenorDressIconPackBundleRefData pIconPackBundleData)
            : base(pItemInfo, pIconPackBundleData, null)
        {
            mUsedStyleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
        }

        public TallenorDressItemInfo SkinItemInfo
        {
            get { return itemInfo; }
        }

        public void UseByStyleItem(string pItemName, TallenorDressStyleCategoryItemData pItemData)
        {
            // The indexer assignment replaces an earlier entry under the same name instead of
            // throwing, so registering twice is harmless.
            mUsedStyleItemDatas[pItemName] = pItemData;
        }

        public void UnuseByStyleItem(string pItemName)
        {
            // Removing a name that was never registered does nothing.
            mUsedStyleItemDatas.Remove(pItemName);
        }
    }
}
