using UnityEngine;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// Material property values; each name array runs parallel to its value array.
    /// </summary>
    public class TallenorDressMaterialPropertyInfo
    {
        public string[] texturePropertys;
        public string[] textures;
        public int[] textureAnisoLevels;
        public string[] colorePropertys;
        public Color[] coloreValues;
        public string[] floatPropertys;
        public float[] floatValues;
    }
}
