using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// An item of a model pack: the model asset it uses and the materials laid on it.
    /// </summary>
    public class TallenorDressModelItemInfo
    {
        public string name;
        public string assetName;
        public List<TallenorDressMaterialInfo> materialInfos = new List<TallenorDressMaterialInfo>();
    }
}
