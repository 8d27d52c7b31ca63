using UnityEngine;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// Global settings of one style category: where the dress scene focuses, how much the category
    /// weighs when the photo background is chosen, the special idle animations it allows and the
    /// chance that random dressing leaves it empty.
    /// </summary>
    public class TallenorDressGlobalCatetoryInfo
    {
        public Vector3 focusPos;
        public float focusScale = 1.0f;
        public float focusAngle;
        public int weight;
        public string[] specAnims;
        // 0 means always dressed by random dressing; 0.3 leaves the category empty three times in ten.
        public float optionalProbability;
    }
}
