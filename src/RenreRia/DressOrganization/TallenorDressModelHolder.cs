using UnityEngine;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// Root of a model asset bundle: the model to clone (a SkinnedMeshRenderer object) and the
    /// names of its bones in order, which are looked up again on the character that wears it.
    /// </summary>
    [AddComponentMenu("RenreRia/Dress Organization/Dress Model Holder")]
    public class TallenorDressModelHolder : MonoBehaviour
    {
        public GameObject model;
        public string[] boneNames;
    }
}
