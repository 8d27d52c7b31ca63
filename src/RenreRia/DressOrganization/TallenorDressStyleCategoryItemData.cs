using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A style item ready to be worn: besides its icon data it links the model asset, the model
    /// pack item with its materials, the model pack bundle that loads them and the suits it is part of.
    /// </summary>
    public class TallenorDressStyleCategoryItemData : TallenorDressIconCategoryItemData
    {
        public TallenorDressAssetItemInfo linkedAssetItemInfo;
        public TallenorDressModelItemInfo linkedModelItemInfo;
        public TallenorDressModelPackBundleRefData linkedModelPackBundleData;
        public List<TallenorDressSuitData> linkedSuitDatas;

        internal TallenorDressStyleCategoryItemData(TallenorDressStyleItemInfo pItemInfo, TallenorDressIconPackBundleRefData pIconPackBundleData, TallenorDressSlotItemInfo pSlotItemInfo,
            TallenorDressAssetItemInfo pAssetItemInfo, TallenorDressModelItemInfo pModelItemInfo, TallenorDressModelPackBundleRefData pModelPackBundleData)
            : base(pItemInfo, pIconPackBundleData, pSlotItemInfo)
        {
            linkedAssetItemInfo = pAssetItemInfo;
            linkedModelItemInfo = pModelItemInfo;
            linkedModelPackBundleData = pModelPackBundleData;
            linkedSuitDatas = null;
        }

        public TallenorDressStyleItemInfo StyleItemInfo
        {
            get { return (TallenorDressStyleItemInfo)itemInfo; }
        }

        /// <summary>
        /// Whether one of its materials has properties of its own for the skin.
        /// </summary>
        public bool ContainSkin(string pSkinName)
        {
            foreach (TallenorDressMaterialInfo mtlInfo in linkedModelItemInfo.materialInfos)
            {
                if (mtlInfo.skinNames != null && System.Array.IndexOf(mtlInfo.skinNames, pSkinName) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tells the suits of this item that it was put on or taken off.
        /// </summary>
        public void LinkedSuitsDressed(bool pIsDressed)
        {
            if (linkedSuitDatas == null)
            {
                return;
            }
            foreach (TallenorDressSuitData suitData in linkedSuitDatas)
            {
                suitData.SetItemDressed(itemInfo.name, pIsDressed);
            }
        }
    }
}
