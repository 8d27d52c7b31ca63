namespace RenreRia.DressOrganization
{
    /// <summary>
    /// An item shown as an icon in the dress panel: its catalogue info, the pack bundle holding its
    /// icon atlas, the slots it takes and the icon widget currently showing it.
    /// </summary>
    public class TallenorDressIconCategoryItemData
    {
        public TallenorDressItemInfo itemInfo;
        public TallenorDressIconPackBundleRefData linkedIconPackBundleData;
        public TallenorDressSlotItemInfo linkedSlotItemInfo;
        public ITallenorUIDressIconWidget linkedUiIconItem;

        internal TallenorDressIconCategoryItemData(TallenorDressItemInfo pItemInfo, TallenorDressIconPackBundleRefData pIconPackBundleData, TallenorDressSlotItemInfo pSlotItemInfo)
        {
            itemInfo = pItemInfo;
            linkedIconPackBundleData = pIconPackBundleData;
            linkedSlotItemInfo = pSlotItemInfo;
            linkedUiIconItem = null;
        }
    }
}
