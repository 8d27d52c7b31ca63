using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A dress panel category listing skins.
    /// </summary>
    public class TallenorUIDressSkinCategoryData : TallenorUIDressCategoryData
    {
        public TallenorUIDressSkinCategoryData(string pName, TallenorUIWidgetData pUIItemData, string[] pCategories)
            : base(pName, pUIItemData, pCategories)
        {
        }
    }
}
