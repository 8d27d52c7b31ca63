namespace RenreRia.DressOrganization
{
    /// <summary>
    /// One material of a model item: the material asset (named after its shader) and the
    /// properties set on it, common ones and those of each skin (skinPropertyInfos[i] belongs to
    /// skinNames[i]).
    /// </summary>
    public class TallenorDressMaterialInfo
    {
        public string shaderName;
        public TallenorDressMaterialPropertyInfo commonPropertyInfo;
        public string[] skinNames;
        public TallenorDressMaterialPropertyInfo[] skinPropertyInfos;
    }
}
