using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A dress panel category listing style (clothing) items.
    /// </summary>
    public class TallenorUIDressStyleCategoryData : TallenorUIDressCategoryData
    {
        public TallenorUIDressStyleCategoryData(string pName, TallenorUIWidgetData pUIItemData, string[] pCategories)
            : base(pName, pUIItemData, pCategories)
        {
        }
    }
}
