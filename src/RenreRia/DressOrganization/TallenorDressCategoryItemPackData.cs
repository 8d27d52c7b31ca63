/*
 * Collects the items of one dress category by name and works out, only when asked, the slot layers
 * they all share. AddItemData stores an item and marks the shared slot info stale, and the
 * LinkedSlotItemInfo getter recomputes it through CommonSlotItemInfo on its next read, so several
 * adds in a row cost one recomputation.
 */
using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// All items of one dress category, keyed by item name.
    /// </summary>
    public class TallenorDressCategoryItemPackData
    {
        private Dictionary<string, TallenorDressIconCategoryItemData> mItemDatas;
        private TallenorDressSlotItemInfo mLinkedSlotItemInfo;
        /// <summary>
        /// Set by AddItemData and cleared by the getter after recomputing; it starts false because
        /// the shared info of an empty pack is null anyway.
        /// </summary>
        private bool mLinkedSlotItemInfoIsDirty;

        internal TallenorDressCategoryItemPackData()
        {
            mItemDatas = new Dictionary<string, TallenorDressIconCategoryItemData>();
            mLinkedSlotItemInfo = null;
            mLinkedSlotItemInfoIsDirty = false;
        }

        public Dictionary<string, TallenorDressIconCategoryItemData> ItemDatas
        {
            get { return mItemDatas; }
        }

        /// <summary>
        /// The slot layers every item of the category takes (null when an item takes none): if
        /// these clash with what is worn, every item of the category clashes.
        /// </summary>
        public TallenorDressSlotItemInfo LinkedSlotItemInfo
        {
            get
            {
                if (mLinkedSlotItemInfoIsDirty)
                {
                    mLinkedSlotItemInfo = CommonSlotItemInfo();
                    mLinkedSlotItemInfoIsDirty = false;
                }
                return mLinkedSlotItemInfo;
            }
        }

        internal void AddItemData(TallenorDressIconCategoryItemData pItemData)
        {
            // An item whose name is already present replaces the earlier one instead of adding a
            // second entry.
            mItemDatas[pItemData.itemInfo.name] = pItemData;
            mLinkedSlotItemInfoIsDirty = true;
        }

        private TallenorDressSlotItemInfo CommonSlotItemInfo()
        {
            TallenorDressSlotItemInfo commonInfo = null;
            foreach (TallenorDressIconCategoryItemData itemData in mItemDatas.Values)
            {
                TallenorDressSlotItemInfo itemSlotInfo = itemData.linkedSlotItemInfo;
                // If any one item takes no slots, the category has nothing in common, so the whole
                // result is null.
                if (itemSlotInfo == null || itemSlotInfo.slotLayerMaskCodes == null)
                {
                    return null;
                }
                if (commonInfo == null)
                {
                    commonInfo = new TallenorDressSlotItemInfo();
                    commonInfo.slotMaskCode = itemSlotInfo.slotMaskCode;
                    // The first item's array is cloned so that the AND below never writes into
                    // that item's own slot info.
                    commonInfo.slotLayerMaskCodes = (byte[])itemSlotInfo.slotLayerMaskCodes.Clone();
                    continue;
                }
                commonInfo.slotMaskCode &= itemSlotInfo.slotMaskCode;
                // A bit survives only if every item sets it: layer bytes 0b0110 and 0b0011 leave
                // 0b0010. The result keeps the first item's length, and any byte missing from a
                // shorter item counts as 0.
                for (int i = 0; i < commonInfo.slotLayerMaskCodes.Length; i++)
                {
                    commonInfo.slotLayerMaskCodes[i] &= (i < itemSlotInfo.slotLayerMaskCodes.Length) ? itemSlotInfo.slotLayerMaskCodes[i] : (byte)0;
                }
            }
            // Null when the pack holds no items.
            return commonInfo;
        }
    }
}
