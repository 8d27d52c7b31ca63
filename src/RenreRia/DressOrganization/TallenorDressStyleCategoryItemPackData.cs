namespace RenreRia.DressOrganization
{
    /// <summary>
    /// All items of one style category together with the category's global settings.
    /// </summary>
    public class TallenorDressStyleCategoryItemPackData : TallenorDressCategoryItemPackData
    {
        private TallenorDressGlobalCatetoryInfo mInfo;

        internal TallenorDressStyleCategoryItemPackData(TallenorDressGlobalCatetoryInfo pInfo)
        {
            mInfo = pInfo;
        }

        public TallenorDressGlobalCatetoryInfo Info
        {
            get { return mInfo; }
        }
    }
}
