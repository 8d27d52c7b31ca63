using UnityEngine;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// The icon bundle of a style or skin pack: the UI atlas ("&lt;atlas&gt;.atlab") holding the
    /// icons of the pack's items, together with the pack's info. The atlas is loaded when first
    /// asked for and reference counted: each non-null UseUiAtlas needs one UnuseUiAtlas.
    /// </summary>
    public class TallenorDressIconPackBundleRefData : TallenorAssetBundleUiAtlasAssetRefData
    {
        private TallenorDressPackInfo mIconPackInfo;
        private string mUiAtlasName;

        internal TallenorDressIconPackBundleRefData(TallenorDressPackInfo pIconPackInfo, string pUiAtlasName, string pUrl, int pVersion)
            : base(pUrl, pVersion)
        {
            mIconPackInfo = pIconPackInfo;
            mUiAtlasName = pUiAtlasName;
        }

        public TallenorDressPackInfo IconPackInfo
        {
            get { return mIconPackInfo; }
        }

        // Asking starts the loading of the atlas.
        public bool IsUiAtlasLoaded(string pUiAtlasName)
        {
            return pUiAtlasName == mUiAtlasName && IsDownloaded;
        }

        public UIAtlas UseUiAtlas(string pUiAtlasName)
        {
            return (pUiAtlasName == mUiAtlasName) ? UseAsset() : null;
        }

        public void UnuseUiAtlas(string pUiAtlasName)
        {
            if (pUiAtlasName == mUiAtlasName)
            {
                UnuseAsset();
            }
        }
    }
}
