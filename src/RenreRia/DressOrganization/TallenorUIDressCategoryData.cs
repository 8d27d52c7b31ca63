using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A category button of the dress panel: its name, its button sprites and the dress categories
    /// whose items it lists. The item packs are linked by the asset manager once its data is ready.
    /// </summary>
    public abstract class TallenorUIDressCategoryData
    {
        private string mName;
        private TallenorUIWidgetData mUIItemData;
        private string[] mCategories;
        private List<TallenorDressCategoryItemPackData> mCategoryItemPackDatas;

        protected TallenorUIDressCategoryData(string pName, TallenorUIWidgetData pUIItemData, string[] pCategories)
        {
            mName = pName;
            mUIItemData = pUIItemData;
            mCategories = pCategories;
            mCategoryItemPackDatas = new List<TallenorDressCategoryItemPackData>();
        }

        #region Properties

        public string Name
        {
            get { return mName; }
        }

        public TallenorUIWidgetData UIItemData
        {
            get { return mUIItemData; }
        }

        public string[] Categories
        {
            get { return mCategories; }
        }

        public List<TallenorDressCategoryItemPackData> CategoryItemPackDatas
        {
            get { return mCategoryItemPackDatas; }
            internal set { mCategoryItemPackDatas = value; }
        }

        /// <summary>
        /// Only categories with a button sprite are shown in the panel (the puppy's body, ears and
        /// tail have none).
        /// </summary>
        public bool ShouldShowInPanel
        {
            get { return mUIItemData != null && mUIItemData.HasContent; }
        }

        /// <summary>
        /// True while one of its items was newly unlocked and not yet tried on.
        /// </summary>
        public bool IsNew
        {
            get
            {
                TallenorDressAssetManager assetManager = TallenorDressAssetManager.SharedManager;
                foreach (TallenorDressCategoryItemPackData packData in mCategoryItemPackDatas)
                {
                    foreach (TallenorDressIconCategoryItemData itemData in packData.ItemDatas.Values)
                    {
                        TallenorDressStyleCategoryItemData styleItemData = itemData as TallenorDressStyleCategoryItemData;
                        if (styleItemData != null
                            && assetManager.DressStylePackIsItemNewUnlocked(styleItemData.linkedIconPackBundleData.IconPackInfo as TallenorDressStylePackInfo, styleItemData.StyleItemInfo.id))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        #endregion
    }
}
