using UnityEngine;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A model asset as the slot packs describe it. An additional asset has no model of its own:
    /// it only sets material properties on the main asset named by linkedAsset. Offsets[i] is the
    /// shift ("_PosOffset") applied when the asset OffsetLinkAsset[i] is worn at the same time.
    /// </summary>
    public class TallenorDressAssetItemInfo
    {
        public string name;
        public bool isAdditional;
        public string linkedAsset;
        public string[] OffsetLinkAsset;
        public Vector4[] Offsets;
    }
}
