/*
 * Adapts the generic asset-bundle reference data to materials and UI atlases, and supplies the
 * path and extension constants used to locate dress bundles. The base class extracts the bundle's
 * object into mRCAssetObject. Each subclass then looks up a shader by the name of the loaded
 * shader and swaps it in when Shader.Find returns one. The helper builds every subdirectory from
 * one fixed root and gives each asset kind its own extension.
 */
using RenreRia.GlobalCommon;
using UnityEngine;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// Bundle reference whose extracted object is a Material.
    /// </summary>
    public class TallenorAssetBundleMaterialAssetRefData : TallenorAssetBundleAssetRefData<Material>
    {
        public TallenorAssetBundleMaterialAssetRefData(string pUrl, int pVersion)
            : base(pUrl, pVersion)
        {
        }

        /// <summary>
        /// The base call must come first because it fills mRCAssetObject, and the material's shader
        /// is read from that object.
        /// </summary>
        protected override void ObtainDatasFromWWW(WWW pWWW)
        {
            base.ObtainDatasFromWWW(pWWW);
            Shader tMtlShader = Shader.Find(mRCAssetObject.ObjectEnerty.shader.name);
            // When no shader of that name exists at runtime, the shader that came with the bundle
            // is kept.
            if (tMtlShader != null)
            {
                mRCAssetObject.ObjectEnerty.shader = tMtlShader;
            }
        }
    }

    /// <summary>
    /// Bundle reference whose extracted object is a UIAtlas component.
    /// </summary>
    public class TallenorAssetBundleUiAtlasAssetRefData : TallenorAssetBundleAssetRefData<UIAtlas>
    {
		public TallenorAssetBundleUiAtlasAssetRefData(string pUrl, int pVersion)
			: base(pUrl, pVersion)
		{
		}

		/// <summary>
		/// Does the same rebinding as the material case, but on the shader of the atlas's sprite
		/// material.
		/// </summary>
		protected override void ObtainDatasFromWWW(WWW pWWW)
		{
			base.ObtainDatasFromWWW(pWWW);

			Shader tMtlShader = Shader.Find(mRCAssetObject.ObjectEnerty.spriteMaterial.shader.name);
			if (tMtlShader != null)
			{
				mRCAssetObject.ObjectEnerty.spriteMaterial.shader = tMtlShader;
			}
		}
    }

    public class TallenorDressAssetHelper
    {
        /// <summary>
        /// Every directory below appends a subfolder and a slash to this root, so each ends in a
        /// slash and a file name can follow directly; e.g. DressBundleModelPackDirectory gives
        /// "assetbundles_android/models/".
        /// </summary>
        public static string DressBundleRootDirectory
        {
            get
            {
                return "assetbundles_android/";
            }
        }

        public static string DressBundleInfoDirectory
        {
            get
            {
                return DressBundleRootDirectory + "infos/";
            }
        }
        public static string DressBundleStylePackDirectory
        {
            get
            {
                return DressBundleRootDirectory + "styles/";
            }
        }
        public static string DressBundleModelPackDirectory
        {
            get
            {
                return DressBundleRootDirectory + "models/";
            }
        }
        public static string DressBundleSkinPackDirectory
        {
            get
            {
                return DressBundleRootDirectory + "skins/";
            }
        }
        public static string DressBundleSlotPackDirectory
        {
            get
            {
                return DressBundleRootDirectory + "slots/";
            }
        }
        public static string DressBundleBackgroundDirectory
        {
            get
            {
                return DressBundleRootDirectory + "bgs/";
            }
        }

        /// <summary>
        /// The extension properties below include their leading dot, so a name and an extension
        /// join without a separator, e.g. "global_info" + ".infab".
        /// </summary>
        public static string DressBundleInfoName
        {
            get
            {
                return "global_info";
            }
        }

        public static string DressBundleInfoExtension
        {
            get
            {
                return ".infab";
            }
        }
        public static string DressBundleUiAtlasExtension
        {
            get
            {
                return ".atlab";
            }
        }
        public static string DressBundleTextureExtension
        {
            get
            {
                return ".texab";
            }
        }
        public static string DressBundleModelExtension
        {
            get
            {
                return ".modab";
            }
        }
        public static string DressBundleMaterialExtension
        {
            get
            {
                return ".matab";
            }
        }
    }
}
