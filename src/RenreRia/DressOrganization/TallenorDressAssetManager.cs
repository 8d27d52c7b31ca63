/*
 * Holds the dress catalogue as lookup tables and turns them into linked item data for the dress
 * controller. SharedManager creates the single instance on first use, and its constructor parses
 * the embedded catalogue text line by line into category, pack, item, slot, model and material
 * tables. GameData then supplies UI categories and configuration. Bundle reference datas, and the
 * item datas built on them, are created lazily for the current TallenorDressController and are
 * dropped and rebuilt when that controller changes. Item readiness is the average load progress of
 * every model, material and texture an item needs, and unlock and "new" state lives in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// The dress catalogue and its bundles.
    /// The catalogue (global category info, style/skin/slot/model packs with their items, suits,
    /// backgrounds), which the game's info bundles carried, ships with the code as
    /// Data/dress_catalogue.txt; the art (icon atlases, models, materials, textures, backgrounds)
    /// is loaded from the asset bundles under TallenorDressAssetHelper's directories through WWW.
    /// GameData adds the UI categories and the game's configuration; once every data group is
    /// loaded the dress controller asks for the pack data relationships (item datas by category).
    /// Unlocked model packs and the "new" flags of style items are kept in PlayerPrefs.
    /// </summary>
    public class TallenorDressAssetManager
    {
        // 静态数据
        private static TallenorDressAssetManager mSharedManager;

        /// <summary>
        /// Matched as a suffix of the assembly's embedded resource names, so any namespace prefix
        /// the build puts in front of the resource name is still found.
        /// </summary>
        private const string CatalogueFileName = "dress_catalogue.txt";
        // Local bundles are read directly, never through the download cache.
        private const int BundleVersion = -1;
        /// <summary>
        /// Followed by the model pack name. The stored int is 1 once the pack is unlocked; 0 or a
        /// missing key means it is still locked if the catalogue marks it locked.
        /// </summary>
        private const string ModelPackUnlockedKeyPrefix = "dress_model_pack_unlocked_";
        /// <summary>
        /// The full key is this prefix plus style pack name, "_" and item id (see
        /// StyleItemNewUnlockedKey). For example, pack "basic" item 7 gives
        /// dress_style_item_new_basic_7.
        /// </summary>
        private const string StyleItemNewUnlockedKeyPrefix = "dress_style_item_new_";

        // 目录数据（来自服饰目录文件）
        private bool mCatalogueLoaded;
        /// <summary>
        /// Keyed by the name field of "category" records; a later record with the same name
        /// replaces the earlier one.
        /// </summary>
        private Dictionary<string, TallenorDressGlobalCatetoryInfo> mCategoryInfos;
        private Dictionary<string, TallenorDressStylePackInfo> mStylePackInfos;
        /// <summary>
        /// Holds the atlas name per pack. Style packs and skin packs both write here, keyed by pack
        /// name alone.
        /// </summary>
        private Dictionary<string, string> mPackUiAtlasNames;
        /// <summary>
        /// The list for a pack is created by its "stylepack" record. A "styleitem" record must
        /// therefore come after its pack, or PackList throws. Items keep catalogue order.
        /// </summary>
        private Dictionary<string, List<TallenorDressStyleItemInfo>> mStylePackItemInfos;
        private Dictionary<string, TallenorDressPackInfo> mSkinPackInfos;
        private Dictionary<string, List<TallenorDressItemInfo>> mSkinPackItemInfos;
        /// <summary>
        /// Skin categories come from each skin item's own "category" field, not from "category"
        /// records.
        /// </summary>
        private Dictionary<string, string> mSkinItemCategories;
        /// <summary>
        /// Name of the last skin item marked default=1 in the catalogue, or null if none is marked.
        /// </summary>
        private string mDefaultSkinName;
        private HashSet<string> mSlotPackNames;
        /// <summary>
        /// Filled from "slotitem" records. CreateStyleItemDatas also adds a bare main-asset entry
        /// here for any model asset that has no slot record.
        /// </summary>
        private Dictionary<string, TallenorDressAssetItemInfo> mAssetItemInfos;
        /// <summary>
        /// An asset with no slot record has no entry here, and its style item data then receives a
        /// null slot info.
        /// </summary>
        private Dictionary<string, TallenorDressSlotItemInfo> mAssetSlotItemInfos;
        private List<string> mModelPackNames;
        /// <summary>
        /// These flags come only from the catalogue. Whether a locked pack has since been unlocked
        /// is read from PlayerPrefs in DressModelPackIsLocked.
        /// </summary>
        private HashSet<string> mLockedModelPacks;
        private HashSet<string> mHiddenModelPacks;
        /// <summary>
        /// Model pack name to model item name to info. "material" records later add material infos
        /// to these model item infos.
        /// </summary>
        private Dictionary<string, Dictionary<string, TallenorDressModelItemInfo>> mModelPackItemInfos;
        /// <summary>
        /// Holds item names only, without the pack. An item in any pack whose name is listed here
        /// counts as an init candidate.
        /// </summary>
        private HashSet<string> mInitStyleItemNames;
        /// <summary>
        /// Maps suit name to member item names. Names that match no built style item are skipped
        /// when suits are linked.
        /// </summary>
        private Dictionary<string, string[]> mSuitItemNames;
        private List<string> mBackgroundNames;

        // 配置数据（来自 GameData）
        private Dictionary<string, TallenorUIDressCategoryData> mUICategoryDatas;
        /// <summary>
        /// Stays null until InitConfigurationDatas runs, and AllAssetDataInited depends on it being
        /// non-null.
        /// </summary>
        private Dictionary<string, TallenorDressModelPackConfigurationData> mConfigurationDatas;
        private Dictionary<string, bool> mLightEffectCategories;
        private HashSet<string> mPhotoLightEffectCategories;
        private TallenorRoleIdleAnimPlayerData mRoleIdleAnimPlayerData;

        // 资源包数据（由换装控制器的协程加载）
        private TallenorDressController mBundleDataOwner;
        private Dictionary<string, TallenorDressIconPackBundleRefData> mStylePackBundleDatas;
        private Dictionary<string, TallenorDressIconPackBundleRefData> mSkinPackBundleDatas;
        private Dictionary<string, TallenorDressModelPackBundleRefData> mModelPackBundleDatas;
        private Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>> mBackgroundBundleDatas;

        // 关系数据（所有数据准备好后建立）
        private bool mPackDataRelationshipsCreated;
        /// <summary>
        /// Keyed by style category name and rebuilt as a whole by CreateStyleItemDatas.
        /// </summary>
        private Dictionary<string, TallenorDressStyleCategoryItemPackData> mStyleCategoryItemPackDatas;
        private Dictionary<string, TallenorDressCategoryItemPackData> mSkinCategoryItemPackDatas;
        private TallenorDressSkinCategoryItemData mDefaultSkinItemData;

        /// <summary>
        /// Only SharedManager calls this, and the whole catalogue is parsed synchronously before it
        /// returns.
        /// </summary>
        private TallenorDressAssetManager()
        {
            mUICategoryDatas = new Dictionary<string, TallenorUIDressCategoryData>();
            mConfigurationDatas = null;
            mPackDataRelationshipsCreated = false;
            // A malformed record throws FormatException out of this call. mSharedManager is then
            // never assigned, so the next SharedManager access parses the catalogue again.
            LoadCatalogue();
        }

        public static TallenorDressAssetManager SharedManager
        {
            get
            {
                if (mSharedManager == null)
                {
                    mSharedManager = new TallenorDressAssetManager();
                }
                return mSharedManager;
            }
        }

        #region Configuration

        /// <summary>
        /// A later UI category with the same name replaces the earlier one. It is linked at once if
        /// the relationships already exist; otherwise CreatePackDataRelationships links it later.
        /// </summary>
        public void AddUICategoryData(TallenorUIDressCategoryData pUICategoryData)
        {
            if (pUICategoryData == null || string.IsNullOrEmpty(pUICategoryData.Name))
            {
                return;
            }
            // A category added again replaces the earlier one.
            mUICategoryDatas[pUICategoryData.Name] = pUICategoryData;
            // Until the relationships exist there are no pack datas to link to.
            if (mPackDataRelationshipsCreated)
            {
                LinkUICategoryData(pUICategoryData);
            }
        }

        /// <summary>
        /// A null argument becomes an empty map. AllAssetDataInited still turns true, and
        /// ModelPackBundleData then treats every model pack as unconfigured.
        /// </summary>
        public void InitConfigurationDatas(Dictionary<string, TallenorDressModelPackConfigurationData> pConfigurationDatas)
        {
            mConfigurationDatas = pConfigurationDatas ?? new Dictionary<string, TallenorDressModelPackConfigurationData>();
        }

        // pCategoryEffects: categories that sparkle when put on (value: the sparkle repeats);
        // pPhotoEffectCategories: categories that sparkle in the photo scene.
        public void InitLightEffectCategoryConfigurationDatas(Dictionary<string, bool> pCategoryEffects, HashSet<string> pPhotoEffectCategories)
        {
            // Both are kept as given and may be null; the query methods treat null as "no effect".
            mLightEffectCategories = pCategoryEffects;
            mPhotoLightEffectCategories = pPhotoEffectCategories;
        }

        public void InitRoleAnimationConfigurationDatas(TallenorRoleIdleAnimPlayerData pIdleAnimPlayerData)
        {
            mRoleIdleAnimPlayerData = pIdleAnimPlayerData;
        }

        public TallenorRoleIdleAnimPlayerData RoleAvailableIdleAnimPlayerData
        {
            get { return mRoleIdleAnimPlayerData; }
        }

        /// <summary>
        /// Returns false for a category with no sparkle. Otherwise it returns true and sets
        /// pIsRepeated from the map: a category mapped to true gives true with pIsRepeated true.
        /// </summary>
        public bool ShouldShowDressedEffect(string pCategory, out bool pIsRepeated)
        {
            pIsRepeated = false;
            if (mLightEffectCategories == null || pCategory == null || !mLightEffectCategories.ContainsKey(pCategory))
            {
                return false;
            }
            pIsRepeated = mLightEffectCategories[pCategory];
            return true;
        }

        public bool ShouldShowPhotoDressedEffect(string pCategory)
        {
            return mPhotoLightEffectCategories != null && pCategory != null && mPhotoLightEffectCategories.Contains(pCategory);
        }

        #endregion

        #region Data Progress

        /// <summary>
        /// The catalogue is read and GameData's configuration is set.
        /// </summary>
        public bool AllAssetDataInited
        {
            // This does not depend on the relationships or on any bundle being built or loaded.
            get { return mCatalogueLoaded && mConfigurationDatas != null; }
        }

        // The data groups are all read from the catalogue at once.
        public float GlobalDataProgress
        {
            // Every data group has the same progress, which is 0 before the catalogue is parsed
            // and 1 after.
            get { return CatalogueProgress; }
        }

        public float StylePackDatasProgress
        {
            get { return CatalogueProgress; }
        }

        public float SkinPackDatasProgress
        {
            get { return CatalogueProgress; }
        }

        public float SlotPackDatasProgress
        {
            get { return CatalogueProgress; }
        }

        public float ModelPackDatasProgress
        {
            get { return CatalogueProgress; }
        }

        private float CatalogueProgress
        {
            get { return mCatalogueLoaded ? 1.0f : 0.0f; }
        }

        #endregion

        #region Item Progress

        // 搭配项资源进度：模型（主体项）、材质球（主体项）、贴图（通用与指定皮肤）；读取进度即开始加载
        public float StyleItemProgress(TallenorDressStyleCategoryItemData pItemData, string pSkinName)
        {
            // Averages the progress of each piece the item needs. Example: a main item with one
            // material and two textures reporting model 1, material 0.5, textures 1 and 0 gives
            // (1+0.5+1+0)/4 = 0.625.
            TallenorDressModelPackBundleRefData bundleData = pItemData.linkedModelPackBundleData;
            float progressTotal = 0.0f;
            int count = 0;
            // An additional asset sets properties on another asset's model, so only its textures
            // are counted, not a model or material.
            bool isAdditional = pItemData.linkedAssetItemInfo.isAdditional;
            if (!isAdditional)
            {
                progressTotal += bundleData.ModelProgress(pItemData.linkedAssetItemInfo.name);
                ++count;
            }
            foreach (TallenorDressMaterialInfo mtlInfo in pItemData.linkedModelItemInfo.materialInfos)
            {
                if (!isAdditional)
                {
                    progressTotal += bundleData.MaterialProgress(mtlInfo.shaderName);
                    ++count;
                }
                // Gathers the common textures and, when the skin is listed, that skin's textures.
                // A texture named in both is added and counted twice.
                List<string> textureNames = new List<string>();
                AddTextureNames(textureNames, mtlInfo.commonPropertyInfo);
                if (mtlInfo.skinNames != null)
                {
                    // A skin that is not listed for this material adds no textures, so only the
                    // common ones are counted.
                    int skinIndex = System.Array.IndexOf(mtlInfo.skinNames, pSkinName);
                    if (skinIndex >= 0)
                    {
                        AddTextureNames(textureNames, mtlInfo.skinPropertyInfos[skinIndex]);
                    }
                }
                foreach (string textureName in textureNames)
                {
                    progressTotal += bundleData.TextureProgress(textureName);
                    ++count;
                }
            }
            // An item with nothing to count, for example an additional item without textures,
            // counts as fully loaded.
            return (count > 0) ? progressTotal / count : 1.0f;
        }

        /// <summary>
        /// Recomputes the average on every call, so the item is ready only once every counted piece
        /// reports at least 1.
        /// </summary>
        public bool StyleItemIsReady(TallenorDressStyleCategoryItemData pItemData, string pSkinName)
        {
            return StyleItemProgress(pItemData, pSkinName) >= 1.0f;
        }

        private static void AddTextureNames(List<string> pTextureNames, TallenorDressMaterialPropertyInfo pPropertyInfo)
        {
            if (pPropertyInfo != null && pPropertyInfo.textures != null)
            {
                pTextureNames.AddRange(pPropertyInfo.textures);
            }
        }

        #endregion

        #region Clean

        /// <summary>
        /// Nothing to clean before any model pack bundle data has been created.
        /// </summary>
        public void CleanAllUnusedModelDatas()
        {
            if (mModelPackBundleDatas == null)
            {
                return;
            }
            foreach (TallenorDressModelPackBundleRefData bundleData in mModelPackBundleDatas.Values)
            {
                bundleData.CleanAllUnusedDatas();
            }
        }

        /// <summary>
        /// Reading these properties builds the bundle datas if none exist yet, so a call here may
        /// create them before cleaning them.
        /// </summary>
        public void CleanAllUnusedUiAtlasDatas()
        {
            foreach (TallenorDressIconPackBundleRefData bundleData in StylePackBundleDatas.Values)
            {
                bundleData.CleanAllUnusedDatas();
            }
            foreach (TallenorDressIconPackBundleRefData bundleData in SkinPackBundleDatas.Values)
            {
                bundleData.CleanAllUnusedDatas();
            }
        }

        #endregion

        #region Categories And Items

        public Dictionary<string, TallenorUIDressCategoryData> DressUICategoryDatas
        {
            get { return mUICategoryDatas; }
        }

        /// <summary>
        /// Returns null for a null name or an unknown name.
        /// </summary>
        public TallenorUIDressCategoryData DressUICategoryData(string pName)
        {
            TallenorUIDressCategoryData uiCategoryData;
            if (pName == null || !mUICategoryDatas.TryGetValue(pName, out uiCategoryData))
            {
                return null;
            }
            return uiCategoryData;
        }

        /// <summary>
        /// Returns null for a null or unknown category. Callers such as CreateStyleItemDatas pass
        /// this null on as a category's info.
        /// </summary>
        public TallenorDressGlobalCatetoryInfo GetDressCategoryInfo(string pCategory)
        {
            TallenorDressGlobalCatetoryInfo categoryInfo;
            if (pCategory == null || !mCategoryInfos.TryGetValue(pCategory, out categoryInfo))
            {
                return null;
            }
            return categoryInfo;
        }

        // Null until the pack data relationships are created, or for a category without items.
        public TallenorDressStyleCategoryItemPackData StyleCategoryData(string pCategory)
        {
            TallenorDressStyleCategoryItemPackData packData;
            if (mStyleCategoryItemPackDatas == null || pCategory == null || !mStyleCategoryItemPackDatas.TryGetValue(pCategory, out packData))
            {
                return null;
            }
            return packData;
        }

        /// <summary>
        /// The items a character starts with: for each style category one of its items marked
        /// "init" in the catalogue, picked at random.
        /// </summary>
        public Dictionary<string, TallenorDressStyleCategoryItemData> DressRandomInitStyleItemDatas
        {
            get
            {
                // Builds or refreshes the relationships first, so this property also works before
                // anyone calls CreatePackDataRelationships.
                CreatePackDataRelationships();
                Dictionary<string, TallenorDressStyleCategoryItemData> initItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
                foreach (TallenorDressStyleCategoryItemPackData packData in mStyleCategoryItemPackDatas.Values)
                {
                    List<TallenorDressStyleCategoryItemData> candidates = new List<TallenorDressStyleCategoryItemData>();
                    foreach (TallenorDressIconCategoryItemData itemData in packData.ItemDatas.Values)
                    {
                        // Candidacy is decided by item name only, matched against the "init" set.
                        if (mInitStyleItemNames.Contains(itemData.itemInfo.name))
                        {
                            candidates.Add((TallenorDressStyleCategoryItemData)itemData);
                        }
                    }
                    if (candidates.Count > 0)
                    {
                        // The integer Random.Range excludes its upper bound, so the index always
                        // falls in [0, Count).
                        TallenorDressStyleCategoryItemData chosen = candidates[UnityEngine.Random.Range(0, candidates.Count)];
                        // The result is keyed by item name, with one entry per style category that
                        // has candidates. A category without init items gives no entry.
                        initItemDatas[chosen.itemInfo.name] = chosen;
                    }
                }
                return initItemDatas;
            }
        }

        // The skin a character has before any switch (the catalogue's default skin).
        internal TallenorDressSkinCategoryItemData DefaultSkinItemData
        {
            get
            {
                // May rebuild the skin item datas first, after a controller change, so the
                // returned object can differ between calls.
                CreatePackDataRelationships();
                return mDefaultSkinItemData;
            }
        }

        public Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>> BackgroundBundleDatas
        {
            get
            {
                // Checked first, so a new controller never receives background textures tied to
                // the previous one.
                CheckBundleDataOwner();
                if (mBackgroundBundleDatas == null)
                {
                    mBackgroundBundleDatas = new Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>>();
                    foreach (string backgroundName in mBackgroundNames)
                    {
                        // URL is embedded root + background directory + name + texture extension.
                        // Example: background "beach" becomes root + dir + "beach" + ext.
                        mBackgroundBundleDatas.Add(backgroundName, new TallenorAssetBundleAssetRefData<Texture2D>(
                            BundleUrl(TallenorDressAssetHelper.DressBundleBackgroundDirectory, backgroundName, TallenorDressAssetHelper.DressBundleTextureExtension), BundleVersion));
                    }
                }
                return mBackgroundBundleDatas;
            }
        }

        /// <summary>
        /// Builds the item datas of every pack and links them: style items to their model pack
        /// item, model asset, slots, icon pack and suits; items to their categories; categories to
        /// the UI categories. Items are built once; later calls only link new UI categories.
        /// </summary>
        public void CreatePackDataRelationships()
        {
            // May clear the created flag when the controller has changed, which forces a full
            // rebuild below.
            CheckBundleDataOwner();
            if (!mPackDataRelationshipsCreated)
            {
                mPackDataRelationshipsCreated = true;
                CreateStyleItemDatas();
                CreateSkinItemDatas();
            }
            // Runs on every call and replaces every UI category's pack data list, including those
            // linked earlier.
            foreach (TallenorUIDressCategoryData uiCategoryData in mUICategoryDatas.Values)
            {
                LinkUICategoryData(uiCategoryData);
            }
        }

        private void CreateStyleItemDatas()
        {
            // Replaced as a whole, so item datas tied to an old controller's bundles are dropped.
            mStyleCategoryItemPackDatas = new Dictionary<string, TallenorDressStyleCategoryItemPackData>();
            // Used only for linking suits below. A later style item with the same name replaces
            // the earlier one here.
            Dictionary<string, TallenorDressStyleCategoryItemData> styleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
            foreach (KeyValuePair<string, List<TallenorDressStyleItemInfo>> packPair in mStylePackItemInfos)
            {
                // Both this map and mStylePackInfos get their keys from the same "stylepack"
                // records, so this lookup finds every pack.
                TallenorDressIconPackBundleRefData iconPackBundleData = StylePackBundleDatas[packPair.Key];
                foreach (TallenorDressStyleItemInfo itemInfo in packPair.Value)
                {
                    Dictionary<string, TallenorDressModelItemInfo> modelItemInfos;
                    TallenorDressModelItemInfo modelItemInfo;
                    // A style item whose model pack or model item is missing is skipped. It then
                    // appears in no category and no suit.
                    if (!mModelPackItemInfos.TryGetValue(itemInfo.modelPack, out modelItemInfos)
                        || !modelItemInfos.TryGetValue(itemInfo.modelItem, out modelItemInfo))
                    {
                        Debug.LogWarning("TallenorDressAssetManager->CreatePackDataRelationships: no model item [" + itemInfo.modelPack + "/" + itemInfo.modelItem + "] for style item [" + itemInfo.name + "].");
                        continue;
                    }
                    // 没有槽记录的资源按独立主体项处理
                    TallenorDressAssetItemInfo assetItemInfo;
                    // The bare entry is stored in mAssetItemInfos, so later style items using the
                    // same asset share that one info object.
                    if (!mAssetItemInfos.TryGetValue(modelItemInfo.assetName, out assetItemInfo))
                    {
                        assetItemInfo = new TallenorDressAssetItemInfo();
                        assetItemInfo.name = modelItemInfo.assetName;
                        mAssetItemInfos.Add(assetItemInfo.name, assetItemInfo);
                    }
                    TallenorDressSlotItemInfo slotItemInfo;
                    mAssetSlotItemInfos.TryGetValue(assetItemInfo.name, out slotItemInfo);

                    TallenorDressStyleCategoryItemData itemData = new TallenorDressStyleCategoryItemData(itemInfo, iconPackBundleData, slotItemInfo,
                        assetItemInfo, modelItemInfo, ModelPackBundleData(itemInfo.modelPack));
                    styleItemDatas[itemInfo.name] = itemData;

                    TallenorDressStyleCategoryItemPackData packData;
                    // A category's pack data is created with its first item. Its info is null if
                    // the catalogue has no "category" record for it.
                    if (!mStyleCategoryItemPackDatas.TryGetValue(itemInfo.category, out packData))
                    {
                        packData = new TallenorDressStyleCategoryItemPackData(GetDressCategoryInfo(itemInfo.category));
                        mStyleCategoryItemPackDatas.Add(itemInfo.category, packData);
                    }
                    packData.AddItemData(itemData);
                }
            }
            // 套装
            foreach (KeyValuePair<string, string[]> suitPair in mSuitItemNames)
            {
                // One suit data object is shared by all of its members. An item belonging to
                // several suits collects each of them in linkedSuitDatas.
                TallenorDressSuitData suitData = new TallenorDressSuitData(suitPair.Value);
                foreach (string itemName in suitPair.Value)
                {
                    TallenorDressStyleCategoryItemData itemData;
                    if (styleItemDatas.TryGetValue(itemName, out itemData))
                    {
                        if (itemData.linkedSuitDatas == null)
                        {
                            itemData.linkedSuitDatas = new List<TallenorDressSuitData>();
                        }
                        itemData.linkedSuitDatas.Add(suitData);
                    }
                }
            }
        }

        private void CreateSkinItemDatas()
        {
            mSkinCategoryItemPackDatas = new Dictionary<string, TallenorDressCategoryItemPackData>();
            mDefaultSkinItemData = null;
            foreach (KeyValuePair<string, List<TallenorDressItemInfo>> packPair in mSkinPackItemInfos)
            {
                // Keys come from the same "skinpack" records as mSkinPackInfos, so this lookup
                // succeeds.
                TallenorDressIconPackBundleRefData iconPackBundleData = SkinPackBundleDatas[packPair.Key];
                foreach (TallenorDressItemInfo itemInfo in packPair.Value)
                {
                    TallenorDressSkinCategoryItemData itemData = new TallenorDressSkinCategoryItemData(itemInfo, iconPackBundleData);
                    // Every "skinitem" record writes its category, so this lookup succeeds. The
                    // category is an empty string if the field is missing.
                    string category = mSkinItemCategories[itemInfo.name];
                    TallenorDressCategoryItemPackData packData;
                    if (!mSkinCategoryItemPackDatas.TryGetValue(category, out packData))
                    {
                        packData = new TallenorDressCategoryItemPackData();
                        mSkinCategoryItemPackDatas.Add(category, packData);
                    }
                    packData.AddItemData(itemData);
                    // The first skin is the default unless one is marked.
                    if (mDefaultSkinItemData == null || itemInfo.name == mDefaultSkinName)
                    {
                        mDefaultSkinItemData = itemData;
                    }
                }
            }
        }

        /// <summary>
        /// A skin UI category looks only in the skin pack datas, and any other UI category looks
        /// only in the style pack datas. Unknown categories are skipped, and the list is replaced
        /// rather than extended.
        /// </summary>
        private void LinkUICategoryData(TallenorUIDressCategoryData pUICategoryData)
        {
            List<TallenorDressCategoryItemPackData> packDatas = new List<TallenorDressCategoryItemPackData>();
            if (pUICategoryData.Categories != null)
            {
                foreach (string category in pUICategoryData.Categories)
                {
                    if (pUICategoryData is TallenorUIDressSkinCategoryData)
                    {
                        if (mSkinCategoryItemPackDatas.ContainsKey(category))
                        {
                            packDatas.Add(mSkinCategoryItemPackDatas[category]);
                        }
                    }
                    else if (mStyleCategoryItemPackDatas.ContainsKey(category))
                    {
                        packDatas.Add(mStyleCategoryItemPackDatas[category]);
                    }
                }
            }
            pUICategoryData.CategoryItemPackDatas = packDatas;
        }

        #endregion

        #region Model Pack Lock

        /// <summary>
        /// A pack is locked only when the catalogue flags it and its PlayerPrefs key is not 1; a
        /// pack never flagged locked is always unlocked.
        /// </summary>
        public bool DressModelPackIsLocked(string pModelPack)
        {
            return pModelPack != null && mLockedModelPacks.Contains(pModelPack)
                && PlayerPrefs.GetInt(ModelPackUnlockedKeyPrefix + pModelPack, 0) != 1;
        }

        // A hidden pack stays out of the dress panel until it is unlocked.
        public bool DressModelPackIsHidden(string pModelPack)
        {
            // Hidden needs both the catalogue flag and a pack that is still locked, so unlocking a
            // pack also unhides it.
            return pModelPack != null && mHiddenModelPacks.Contains(pModelPack) && DressModelPackIsLocked(pModelPack);
        }

        /// <summary>
        /// Unlocks the packs (a purchase); a new purchase also flags their style items as new.
        /// </summary>
        public void UnlockDressModelPack(string[] pModelPacks, bool pIsPurchasedNew)
        {
            if (pModelPacks == null)
            {
                return;
            }
            foreach (string modelPack in pModelPacks)
            {
                // Packs already unlocked, or never locked, are skipped. Buying one again therefore
                // never re-flags its items as new.
                if (!DressModelPackIsLocked(modelPack))
                {
                    continue;
                }
                PlayerPrefs.SetInt(ModelPackUnlockedKeyPrefix + modelPack, 1);
                if (!pIsPurchasedNew)
                {
                    continue;
                }
                // Scans every style pack and flags each item that uses this model pack, keyed by
                // style pack and item id.
                foreach (KeyValuePair<string, List<TallenorDressStyleItemInfo>> packPair in mStylePackItemInfos)
                {
                    foreach (TallenorDressStyleItemInfo itemInfo in packPair.Value)
                    {
                        if (itemInfo.modelPack == modelPack)
                        {
                            PlayerPrefs.SetInt(StyleItemNewUnlockedKey(packPair.Key, itemInfo.id), 1);
                        }
                    }
                }
            }
            // Saves once after the loop; this also runs when nothing was changed.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// A null pack info is never new; otherwise the item is new only when its PlayerPrefs value
        /// is exactly 1.
        /// </summary>
        public bool DressStylePackIsItemNewUnlocked(TallenorDressStylePackInfo pPackInfo, int pItemId)
        {
            return pPackInfo != null && PlayerPrefs.GetInt(StyleItemNewUnlockedKey(pPackInfo.name, pItemId), 0) == 1;
        }

        public void DressStylePackCancelNewUnlockFlag(TallenorDressStylePackInfo pPackInfo, int pItemId)
        {
            // Skips the write and the save when the flag is not set.
            if (!DressStylePackIsItemNewUnlocked(pPackInfo, pItemId))
            {
                return;
            }
            PlayerPrefs.SetInt(StyleItemNewUnlockedKey(pPackInfo.name, pItemId), 0);
            PlayerPrefs.Save();
        }

        private static string StyleItemNewUnlockedKey(string pStylePack, int pItemId)
        {
            return StyleItemNewUnlockedKeyPrefix + pStylePack + "_" + pItemId;
        }

        #endregion

        #region Bundles

        private Dictionary<string, TallenorDressIconPackBundleRefData> StylePackBundleDatas
        {
            get
            {
                if (mStylePackBundleDatas == null)
                {
                    mStylePackBundleDatas = new Dictionary<string, TallenorDressIconPackBundleRefData>();
                    foreach (TallenorDressStylePackInfo packInfo in mStylePackInfos.Values)
                    {
                        mStylePackBundleDatas.Add(packInfo.name, IconPackBundleData(TallenorDressAssetHelper.DressBundleStylePackDirectory, packInfo));
                    }
                }
                return mStylePackBundleDatas;
            }
        }

        private Dictionary<string, TallenorDressIconPackBundleRefData> SkinPackBundleDatas
        {
            get
            {
                if (mSkinPackBundleDatas == null)
                {
                    mSkinPackBundleDatas = new Dictionary<string, TallenorDressIconPackBundleRefData>();
                    foreach (TallenorDressPackInfo packInfo in mSkinPackInfos.Values)
                    {
                        mSkinPackBundleDatas.Add(packInfo.name, IconPackBundleData(TallenorDressAssetHelper.DressBundleSkinPackDirectory, packInfo));
                    }
                }
                return mSkinPackBundleDatas;
            }
        }

        // Bundles load through the dress controller's coroutines and their assets live with it: when
        // another controller has taken over (the old one is destroyed), every bundle data and the
        // item datas linked to them are built again.
        private void CheckBundleDataOwner()
        {
            TallenorDressController currController = TallenorDressController.SharedController;
            if (mBundleDataOwner == currController)
            {
                return;
            }
            mBundleDataOwner = currController;
            mStylePackBundleDatas = null;
            mSkinPackBundleDatas = null;
            mModelPackBundleDatas = null;
            mBackgroundBundleDatas = null;
            mPackDataRelationshipsCreated = false;
        }

        /// <summary>
        /// Every pack record writes its atlas entry, so this lookup succeeds. The atlas name is an
        /// empty string if the record has no "atlas" field.
        /// </summary>
        private TallenorDressIconPackBundleRefData IconPackBundleData(string pDirectory, TallenorDressPackInfo pPackInfo)
        {
            string uiAtlasName = mPackUiAtlasNames[pPackInfo.name];
            return new TallenorDressIconPackBundleRefData(pPackInfo, uiAtlasName,
                BundleUrl(pDirectory, uiAtlasName, TallenorDressAssetHelper.DressBundleUiAtlasExtension), BundleVersion);
        }

        private TallenorDressModelPackBundleRefData ModelPackBundleData(string pModelPack)
        {
            if (mModelPackBundleDatas == null)
            {
                mModelPackBundleDatas = new Dictionary<string, TallenorDressModelPackBundleRefData>();
            }
            TallenorDressModelPackBundleRefData bundleData;
            if (!mModelPackBundleDatas.TryGetValue(pModelPack, out bundleData))
            {
                // 配置为读取通用资源（或未配置）的模型包从应用自带资源读取，其它从下载目录读取
                TallenorDressModelPackConfigurationData configurationData = null;
                if (mConfigurationDatas != null)
                {
                    mConfigurationDatas.TryGetValue(pModelPack, out configurationData);
                }
                // The URL handed on is a directory: chosen root + model pack directory + pack name
                // + "/".
                string rootUrl = (configurationData == null || configurationData.loadCommonResource)
                    ? TallenorPlatformSpecialSettings.AssetEmbeddedRootUrl
                    : TallenorPlatformSpecialSettings.LocalPathProtocalHeader + Application.persistentDataPath + "/";
                bundleData = new TallenorDressModelPackBundleRefData(
                    rootUrl + TallenorDressAssetHelper.DressBundleModelPackDirectory + pModelPack + "/", BundleVersion);
                mModelPackBundleDatas.Add(pModelPack, bundleData);
            }
            return bundleData;
        }

        private static string BundleUrl(string pDirectory, string pName, string pExtension)
        {
            // Always rooted at the embedded asset URL, unlike model packs, which may be read from
            // persistentDataPath.
            return TallenorPlatformSpecialSettings.AssetEmbeddedRootUrl + pDirectory + pName + pExtension;
        }

        #endregion

        #region Catalogue

        // 读取服饰目录：每行一条记录 "kind|key=value|key=value..."，# 开头为注释
        private void LoadCatalogue()
        {
            // Every table is recreated before parsing, so a failed read leaves empty tables rather
            // than null ones.
            mCategoryInfos = new Dictionary<string, TallenorDressGlobalCatetoryInfo>();
            mStylePackInfos = new Dictionary<string, TallenorDressStylePackInfo>();
            mStylePackItemInfos = new Dictionary<string, List<TallenorDressStyleItemInfo>>();
            mPackUiAtlasNames = new Dictionary<string, string>();
            mSkinPackInfos = new Dictionary<string, TallenorDressPackInfo>();
            mSkinPackItemInfos = new Dictionary<string, List<TallenorDressItemInfo>>();
            mSkinItemCategories = new Dictionary<string, string>();
            mDefaultSkinName = null;
            mSlotPackNames = new HashSet<string>();
            mAssetItemInfos = new Dictionary<string, TallenorDressAssetItemInfo>();
            mAssetSlotItemInfos = new Dictionary<string, TallenorDressSlotItemInfo>();
            mModelPackNames = new List<string>();
            mLockedModelPacks = new HashSet<string>();
            mHiddenModelPacks = new HashSet<string>();
            mModelPackItemInfos = new Dictionary<string, Dictionary<string, TallenorDressModelItemInfo>>();
            mInitStyleItemNames = new HashSet<string>();
            mSuitItemNames = new Dictionary<string, string[]>();
            mBackgroundNames = new List<string>();

            string catalogueText = ReadCatalogueText();
            if (catalogueText == null)
            {
                Debug.LogError("TallenorDressAssetManager->LoadCatalogue: can NOT read " + CatalogueFileName + ".");
                mCatalogueLoaded = false;
                return;
            }
            // Splits on '\n' only; the Trim below drops a trailing '\r', so files with CRLF line
            // endings parse the same.
            string[] lines = catalogueText.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                // parts[0] is the record kind, and the remaining parts are key=value fields.
                string[] parts = line.Split('|');
                Dictionary<string, string> fields = new Dictionary<string, string>();
                for (int j = 1; j < parts.Length; j++)
                {
                    int splitIndex = parts[j].IndexOf('=');
                    // Requires a non-empty key, so parts without '=' or starting with '=' are
                    // ignored. Only the first '=' splits: "a=b=c" gives key "a", value "b=c". A
                    // repeated key keeps its last value.
                    if (splitIndex > 0)
                    {
                        fields[parts[j].Substring(0, splitIndex).Trim()] = parts[j].Substring(splitIndex + 1).Trim();
                    }
                }
                // Passes a 1-based line number, which is used in warnings and in FormatException
                // messages.
                ReadRecord(parts[0].Trim(), fields, i + 1);
            }
            // Only reached after every line is parsed, since a malformed record throws out of this
            // method.
            mCatalogueLoaded = true;
        }

        private static string ReadCatalogueText()
        {
            // Looks only at resources embedded in the assembly that holds this class.
            Assembly assembly = typeof(TallenorDressAssetManager).Assembly;
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                if (resourceName.EndsWith(CatalogueFileName))
                {
                    using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            // LoadCatalogue treats null as a missing file: it logs an error and leaves every table
            // empty.
            return null;
        }

        private void ReadRecord(string pKind, Dictionary<string, string> pFields, int pLineNumber)
        {
            // An empty string when the record has no name field.
            string name = Field(pFields, "name");
            switch (pKind)
            {
                case "category":
                    {
                        TallenorDressGlobalCatetoryInfo info = new TallenorDressGlobalCatetoryInfo();
                        // Parsed as a float and then truncated toward zero, so "2.7" becomes 2.
                        info.weight = (int)FloatField(pFields, "weight", 0.0f);
                        float[] focusPos = FloatsField(pFields, "focusPos", ',');
                        // Fewer than three numbers gives the zero vector; numbers after the third
                        // are ignored.
                        info.focusPos = (focusPos.Length >= 3) ? new Vector3(focusPos[0], focusPos[1], focusPos[2]) : Vector3.zero;
                        info.focusScale = FloatField(pFields, "focusScale", 1.0f);
                        info.focusAngle = FloatField(pFields, "focusAngle", 0.0f);
                        info.specAnims = ListField(pFields, "specAnims", ',');
                        info.optionalProbability = FloatField(pFields, "optional", 0.0f);
                        mCategoryInfos[name] = info;
                    }
                    break;
                case "background":
                    mBackgroundNames.Add(name);
                    break;
                case "stylepack":
                    {
                        TallenorDressStylePackInfo packInfo = new TallenorDressStylePackInfo();
                        packInfo.name = name;
                        packInfo.prioBgs = ListField(pFields, "prioBgs", ',');
                        mStylePackInfos[name] = packInfo;
                        mPackUiAtlasNames[name] = Field(pFields, "atlas");
                        mStylePackItemInfos[name] = new List<TallenorDressStyleItemInfo>();
                    }
                    break;
                case "styleitem":
                    {
                        TallenorDressStyleItemInfo itemInfo = new TallenorDressStyleItemInfo();
                        itemInfo.name = name;
                        itemInfo.icon = Field(pFields, "icon");
                        itemInfo.id = (int)FloatField(pFields, "id", 0.0f);
                        itemInfo.category = Field(pFields, "category");
                        itemInfo.modelPack = Field(pFields, "modelPack");
                        itemInfo.modelItem = Field(pFields, "modelItem");
                        itemInfo.specAnims = ListField(pFields, "specAnims", ',');
                        // PackList throws for an unknown pack. After it succeeds, the atlas lookup
                        // on the next line also succeeds, because the same "stylepack" record
                        // wrote both.
                        PackList(mStylePackItemInfos, Field(pFields, "pack"), pLineNumber).Add(itemInfo);
                        itemInfo.iconInUiAtlas = mPackUiAtlasNames[Field(pFields, "pack")];
                        // Only the exact value "1" marks an init item; other values and a missing
                        // field do not.
                        if (Field(pFields, "init") == "1")
                        {
                            mInitStyleItemNames.Add(name);
                        }
                    }
                    break;
                case "skinpack":
                    {
                        TallenorDressPackInfo packInfo = new TallenorDressPackInfo();
                        packInfo.name = name;
                        mSkinPackInfos[name] = packInfo;
                        mPackUiAtlasNames[name] = Field(pFields, "atlas");
                        mSkinPackItemInfos[name] = new List<TallenorDressItemInfo>();
                    }
                    break;
                case "skinitem":
                    {
                        TallenorDressItemInfo itemInfo = new TallenorDressItemInfo();
                        itemInfo.name = name;
                        itemInfo.icon = Field(pFields, "icon");
                        PackList(mSkinPackItemInfos, Field(pFields, "pack"), pLineNumber).Add(itemInfo);
                        itemInfo.iconInUiAtlas = mPackUiAtlasNames[Field(pFields, "pack")];
                        mSkinItemCategories[name] = Field(pFields, "category");
                        if (Field(pFields, "default") == "1")
                        {
                            mDefaultSkinName = name;
                        }
                    }
                    break;
                case "slotpack":
                    mSlotPackNames.Add(name);
                    break;
                case "slotitem":
                    {
                        // The "slotpack" record must come earlier in the file than the slot items
                        // that name it.
                        if (!mSlotPackNames.Contains(Field(pFields, "pack")))
                        {
                            throw new System.FormatException(CatalogueFileName + " line " + pLineNumber + ": unknown slot pack.");
                        }
                        TallenorDressAssetItemInfo assetInfo = new TallenorDressAssetItemInfo();
                        assetInfo.name = name;
                        assetInfo.isAdditional = Field(pFields, "additional") == "1";
                        assetInfo.linkedAsset = Field(pFields, "linkedAsset");
                        string[] offsetLinks = ListField(pFields, "offsetLinks", ',');
                        if (offsetLinks.Length > 0)
                        {
                            assetInfo.OffsetLinkAsset = offsetLinks;
                            // Vectors are separated by ';' and their components by ','. Example:
                            // offsetLinks=a,b and offsets=0,0.1;0,0,0,1 give
                            // Offsets[0]=(0,0.1,0,0) and Offsets[1]=(0,0,0,1).
                            string[] offsetTexts = ListField(pFields, "offsets", ';');
                            assetInfo.Offsets = new Vector4[offsetLinks.Length];
                            // Links without a matching offset keep the zero vector, and extra
                            // offsets beyond the links are ignored.
                            for (int i = 0; i < offsetLinks.Length && i < offsetTexts.Length; i++)
                            {
                                float[] values = ParseFloats(offsetTexts[i], ',');
                                assetInfo.Offsets[i] = new Vector4(Value(values, 0), Value(values, 1), Value(values, 2), Value(values, 3));
                            }
                        }
                        // A later slot item with the same name replaces both its asset info and
                        // its slot info.
                        mAssetItemInfos[name] = assetInfo;
                        mAssetSlotItemInfos[name] = SlotItemInfo(ListField(pFields, "slots", ','), pLineNumber);
                    }
                    break;
                case "modelpack":
                    mModelPackNames.Add(name);
                    // A second "modelpack" record with the same name replaces this map, which
                    // discards the items read for it so far.
                    mModelPackItemInfos[name] = new Dictionary<string, TallenorDressModelItemInfo>();
                    if (Field(pFields, "locked") == "1")
                    {
                        mLockedModelPacks.Add(name);
                    }
                    if (Field(pFields, "hidden") == "1")
                    {
                        mHiddenModelPacks.Add(name);
                    }
                    break;
                case "modelitem":
                    {
                        TallenorDressModelItemInfo modelInfo = new TallenorDressModelItemInfo();
                        modelInfo.name = name;
                        modelInfo.assetName = Field(pFields, "asset");
                        // The model pack must be declared earlier in the file. A model item with
                        // the same name replaces the earlier one, along with any materials already
                        // read for it.
                        ModelPackItems(Field(pFields, "pack"), pLineNumber)[name] = modelInfo;
                    }
                    break;
                case "material":
                    ReadMaterialRecord(pFields, pLineNumber);
                    break;
                case "suit":
                    mSuitItemNames[name] = ListField(pFields, "items", ',');
                    break;
                default:
                    Debug.LogWarning("TallenorDressAssetManager->LoadCatalogue: unknown record [" + pKind + "] at line " + pLineNumber + ".");
                    break;
            }
        }

        // 材质记录：同一模型项同一着色器的记录合为一个材质信息；skin 为空是通用属性，否则是该皮肤的属性
        private void ReadMaterialRecord(Dictionary<string, string> pFields, int pLineNumber)
        {
            TallenorDressModelItemInfo modelInfo;
            if (!ModelPackItems(Field(pFields, "pack"), pLineNumber).TryGetValue(Field(pFields, "item"), out modelInfo))
            {
                throw new System.FormatException(CatalogueFileName + " line " + pLineNumber + ": material of an unknown model item.");
            }
            string shaderName = Field(pFields, "shader");
            // Records with the same shader name go into one material info, so several records can
            // add to it.
            TallenorDressMaterialInfo mtlInfo = modelInfo.materialInfos.Find(delegate (TallenorDressMaterialInfo pInfo) { return pInfo.shaderName == shaderName; });
            if (mtlInfo == null)
            {
                mtlInfo = new TallenorDressMaterialInfo();
                mtlInfo.shaderName = shaderName;
                modelInfo.materialInfos.Add(mtlInfo);
            }

            TallenorDressMaterialPropertyInfo propertyInfo = new TallenorDressMaterialPropertyInfo();
            string[] textureEntries = ListField(pFields, "textures", ';');
            propertyInfo.texturePropertys = new string[textureEntries.Length];
            propertyInfo.textures = new string[textureEntries.Length];
            propertyInfo.textureAnisoLevels = new int[textureEntries.Length];
            for (int i = 0; i < textureEntries.Length; i++)
            {
                // Each texture entry has the form "property:texture:aniso". Example:
                // "_MainTex:hair_d:4" gives property _MainTex, texture hair_d and aniso 4. A
                // missing texture becomes an empty string and a missing aniso becomes 1.
                string[] values = textureEntries[i].Split(':');
                propertyInfo.texturePropertys[i] = values[0];
                propertyInfo.textures[i] = (values.Length > 1) ? values[1] : string.Empty;
                propertyInfo.textureAnisoLevels[i] = (values.Length > 2) ? int.Parse(values[2], CultureInfo.InvariantCulture) : 1;
            }
            string[] colorEntries = ListField(pFields, "colors", ';');
            propertyInfo.colorePropertys = new string[colorEntries.Length];
            propertyInfo.coloreValues = new Color[colorEntries.Length];
            for (int i = 0; i < colorEntries.Length; i++)
            {
                string[] values = colorEntries[i].Split(':');
                // Each color entry has the form "property:r,g,b,a". Missing red, green or blue
                // components become 0, and a missing alpha becomes 1.
                float[] rgba = ParseFloats((values.Length > 1) ? values[1] : string.Empty, ',');
                propertyInfo.colorePropertys[i] = values[0];
                propertyInfo.coloreValues[i] = new Color(Value(rgba, 0), Value(rgba, 1), Value(rgba, 2), (rgba.Length > 3) ? rgba[3] : 1.0f);
            }
            string[] floatEntries = ListField(pFields, "floats", ';');
            propertyInfo.floatPropertys = new string[floatEntries.Length];
            propertyInfo.floatValues = new float[floatEntries.Length];
            for (int i = 0; i < floatEntries.Length; i++)
            {
                string[] values = floatEntries[i].Split(':');
                propertyInfo.floatPropertys[i] = values[0];
                // Each float entry has the form "property:value"; only the first number is used,
                // and a missing value becomes 0.
                propertyInfo.floatValues[i] = Value(ParseFloats((values.Length > 1) ? values[1] : string.Empty, ','), 0);
            }

            string skinName = Field(pFields, "skin");
            // A second common record for the same shader replaces the first one's properties.
            if (string.IsNullOrEmpty(skinName))
            {
                mtlInfo.commonPropertyInfo = propertyInfo;
            }
            else
            {
                // Both arrays grow by one per skin record and stay index-aligned, which
                // StyleItemProgress relies on through Array.IndexOf. If the same skin appears
                // twice, both entries are kept and lookups find the first.
                int count = (mtlInfo.skinNames != null) ? mtlInfo.skinNames.Length : 0;
                string[] skinNames = new string[count + 1];
                TallenorDressMaterialPropertyInfo[] skinPropertyInfos = new TallenorDressMaterialPropertyInfo[count + 1];
                if (count > 0)
                {
                    mtlInfo.skinNames.CopyTo(skinNames, 0);
                    mtlInfo.skinPropertyInfos.CopyTo(skinPropertyInfos, 0);
                }
                skinNames[count] = skinName;
                skinPropertyInfos[count] = propertyInfo;
                mtlInfo.skinNames = skinNames;
                mtlInfo.skinPropertyInfos = skinPropertyInfos;
            }
        }

        // 槽记录格式 "Slot:layers"，例如 "Chest:2" 表示占用胸部槽的第二层
        private static TallenorDressSlotItemInfo SlotItemInfo(string[] pSlotEntries, int pLineNumber)
        {
            TallenorDressSlotItemInfo slotItemInfo = new TallenorDressSlotItemInfo();
            slotItemInfo.slotMaskCode = 0;
            // Holds one byte per enum member, indexed by the slot's integer value.
            slotItemInfo.slotLayerMaskCodes = new byte[System.Enum.GetNames(typeof(TallenorDressSlot)).Length];
            foreach (string slotEntry in pSlotEntries)
            {
                string[] values = slotEntry.Split(':');
                TallenorDressSlot slot;
                // Enum.TryParse here is case-sensitive, so a slot name must match the enum
                // member's spelling exactly.
                if (!System.Enum.TryParse(values[0], out slot))
                {
                    throw new System.FormatException(CatalogueFileName + " line " + pLineNumber + ": unknown slot [" + values[0] + "].");
                }
                // Sets the slot's bit in the mask; for example, a slot with value 3 sets bit 8.
                slotItemInfo.slotMaskCode |= 1 << (int)slot;
                // Layer values for the same slot are OR'd together. "Chest:2" followed by
                // "Chest:1" gives 3, and an entry without a layer adds 1.
                slotItemInfo.slotLayerMaskCodes[(int)slot] |= (values.Length > 1) ? byte.Parse(values[1], CultureInfo.InvariantCulture) : (byte)1;
            }
            return slotItemInfo;
        }

        /// <summary>
        /// Used for lookups that must fail loudly, reporting the catalogue line number.
        /// </summary>
        private static List<T> PackList<T>(Dictionary<string, List<T>> pPackItems, string pPack, int pLineNumber)
        {
            if (!pPackItems.ContainsKey(pPack))
            {
                throw new System.FormatException(CatalogueFileName + " line " + pLineNumber + ": unknown pack [" + pPack + "].");
            }
            return pPackItems[pPack];
        }

        private Dictionary<string, TallenorDressModelItemInfo> ModelPackItems(string pPack, int pLineNumber)
        {
            if (!mModelPackItemInfos.ContainsKey(pPack))
            {
                throw new System.FormatException(CatalogueFileName + " line " + pLineNumber + ": unknown model pack [" + pPack + "].");
            }
            return mModelPackItemInfos[pPack];
        }

        private static string Field(Dictionary<string, string> pFields, string pKey)
        {
            string value;
            // A missing key gives an empty string, never null, so callers compare and test Length
            // without null checks.
            return pFields.TryGetValue(pKey, out value) ? value : string.Empty;
        }

        private static string[] ListField(Dictionary<string, string> pFields, string pKey, char pSeparator)
        {
            string value = Field(pFields, pKey);
            // An empty value gives an empty array rather than the single empty element that Split
            // would return.
            if (value.Length == 0)
            {
                return new string[0];
            }
            string[] values = value.Split(pSeparator);
            for (int i = 0; i < values.Length; i++)
            {
                // Each element is trimmed, but empty elements are kept: "a, ,b" gives "a", "",
                // "b".
                values[i] = values[i].Trim();
            }
            return values;
        }

        private static float FloatField(Dictionary<string, string> pFields, string pKey, float pDefaultValue)
        {
            string value = Field(pFields, pKey);
            // InvariantCulture keeps '.' as the decimal point whatever the device's locale. A
            // value that is not a number throws FormatException.
            return (value.Length == 0) ? pDefaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        private static float[] FloatsField(Dictionary<string, string> pFields, string pKey, char pSeparator)
        {
            return ParseFloats(Field(pFields, pKey), pSeparator);
        }

        private static float[] ParseFloats(string pText, char pSeparator)
        {
            // Null or empty text gives an empty array, so Value below returns 0 for every index.
            if (string.IsNullOrEmpty(pText))
            {
                return new float[0];
            }
            string[] texts = pText.Split(pSeparator);
            float[] values = new float[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                // Each piece is trimmed and parsed, so an empty piece such as the one in "1,,2"
                // throws FormatException.
                values[i] = float.Parse(texts[i].Trim(), CultureInfo.InvariantCulture);
            }
            return values;
        }

        private static float Value(float[] pValues, int pIndex)
        {
            // An index past the end gives 0 instead of throwing; the Vector4 and Color parsing
            // above relies on this.
            return (pIndex < pValues.Length) ? pValues[pIndex] : 0.0f;
        }

        #endregion
    }
}
