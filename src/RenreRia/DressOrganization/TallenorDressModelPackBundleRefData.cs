/*
 * Keeps one loader per model, material and texture name of a model pack, creating each loader on
 * first request and building its bundle URL from the pack's root, the name and a per-kind
 * extension. Use calls create the loader if needed and hand out the asset through it. Unuse calls
 * only reach loaders that already exist. The progress readers also create loaders, so polling
 * progress is what starts a download. CleanAllUnusedDatas walks all three tables and lets each
 * loader drop what is no longer used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// The asset bundles of a model pack, all in the pack's folder: models ("&lt;asset&gt;.modab",
    /// holding a TallenorDressModelHolder), materials ("&lt;shader&gt;.matab") and textures
    /// ("&lt;texture&gt;.texab"). Every asset is loaded on first request and reference counted:
    /// each non-null Use must be matched by one Unuse.
    /// </summary>
    public class TallenorDressModelPackBundleRefData
    {
        /// <summary>
        /// Prefix of every bundle URL; names are appended with no separator added, so the root must
        /// already end with whatever the names need.
        /// </summary>
        private string mAssetRootUrl;
        private Dictionary<string, TallenorAssetBundleAssetRefData<TallenorDressModelHolder>> mModelDatas;
        private Dictionary<string, TallenorAssetBundleMaterialAssetRefData> mMaterialDatas;
        private Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>> mTextureDatas;
        /// <summary>
        /// Passed unchanged to every loader this pack creates.
        /// </summary>
        private int mVersion;

        internal TallenorDressModelPackBundleRefData(string pAssetRootUrl, int pVersion)
        {
            mAssetRootUrl = pAssetRootUrl;
            mVersion = pVersion;
            mModelDatas = new Dictionary<string, TallenorAssetBundleAssetRefData<TallenorDressModelHolder>>();
            mMaterialDatas = new Dictionary<string, TallenorAssetBundleMaterialAssetRefData>();
            mTextureDatas = new Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>>();
        }

        #region Use / Unuse

        public TallenorDressModelHolder UseModel(string pAssetName)
        {
            // A first call for a name creates its loader before asking it for the model.
            return ModelData(pAssetName).UseAsset();
        }

        public void UnuseModel(string pAssetName)
        {
            // A name that was never requested has no loader, so releasing it does nothing rather
            // than creating one.
            if (mModelDatas.ContainsKey(pAssetName))
            {
                mModelDatas[pAssetName].UnuseAsset();
            }
        }

        public Material UseMaterial(string pShaderName)
        {
            return MaterialData(pShaderName).UseAsset();
        }

        public void UnuseMaterial(string pShaderName)
        {
            if (mMaterialDatas.ContainsKey(pShaderName))
            {
                mMaterialDatas[pShaderName].UnuseAsset();
            }
        }

        public Texture UseTexture(string pTextureName)
        {
            return TextureData(pTextureName).UseAsset();
        }

        public void UnuseTexture(string pTextureName)
        {
            if (mTextureDatas.ContainsKey(pTextureName))
            {
                mTextureDatas[pTextureName].UnuseAsset();
            }
        }

        #endregion

        #region Progress

        // Reading a progress starts the loading of that asset.
        internal float ModelProgress(string pAssetName)
        {
            return ModelData(pAssetName).DownloadProgress;
        }

        internal float MaterialProgress(string pShaderName)
        {
            return MaterialData(pShaderName).DownloadProgress;
        }

        internal float TextureProgress(string pTextureName)
        {
            return TextureData(pTextureName).DownloadProgress;
        }

        #endregion

        /// <summary>
        /// Unloads the bundles of the assets nobody uses.
        /// </summary>
        public void CleanAllUnusedDatas()
        {
            // Loaders stay in their tables after cleaning, so a later Use of the same name reuses
            // the same loader.
            foreach (TallenorAssetBundleAssetRefData<TallenorDressModelHolder> modelData in mModelDatas.Values)
            {
                modelData.CleanAllUnusedDatas();
            }
            foreach (TallenorAssetBundleMaterialAssetRefData materialData in mMaterialDatas.Values)
            {
                materialData.CleanAllUnusedDatas();
            }
            foreach (TallenorAssetBundleAssetRefData<Texture2D> textureData in mTextureDatas.Values)
            {
                textureData.CleanAllUnusedDatas();
            }
        }

        private TallenorAssetBundleAssetRefData<TallenorDressModelHolder> ModelData(string pAssetName)
        {
            TallenorAssetBundleAssetRefData<TallenorDressModelHolder> modelData;
            // TryGetValue then Add adds a key only when it is absent, so Add never meets a
            // duplicate.
            if (!mModelDatas.TryGetValue(pAssetName, out modelData))
            {
                // With root "packs/a/" and asset "coat", the URL is "packs/a/coat" followed by the
                // model extension.
                modelData = new TallenorAssetBundleAssetRefData<TallenorDressModelHolder>(mAssetRootUrl + pAssetName + TallenorDressAssetHelper.DressBundleModelExtension, mVersion);
                mModelDatas.Add(pAssetName, modelData);
            }
            return modelData;
        }

        private TallenorAssetBundleMaterialAssetRefData MaterialData(string pShaderName)
        {
            TallenorAssetBundleMaterialAssetRefData materialData;
            if (!mMaterialDatas.TryGetValue(pShaderName, out materialData))
            {
                // Keyed by shader name, so all items whose materials use the same shader share one
                // material bundle.
                materialData = new TallenorAssetBundleMaterialAssetRefData(mAssetRootUrl + pShaderName + TallenorDressAssetHelper.DressBundleMaterialExtension, mVersion);
                mMaterialDatas.Add(pShaderName, materialData);
            }
            return materialData;
        }

        private TallenorAssetBundleAssetRefData<Texture2D> TextureData(string pTextureName)
        {
            TallenorAssetBundleAssetRefData<Texture2D> textureData;
            if (!mTextureDatas.TryGetValue(pTextureName, out textureData))
            {
                // Keyed by texture name alone, so materials of different items that name the same
                // texture share one loader.
                textureData = new TallenorAssetBundleAssetRefData<Texture2D>(mAssetRootUrl + pTextureName + TallenorDressAssetHelper.DressBundleTextureExtension, mVersion);
                mTextureDatas.Add(pTextureName, textureData);
            }
            return textureData;
        }
    }
}
