namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A dress pack (style or skin pack) as the catalogue lists it.
    /// </summary>
    public class TallenorDressPackInfo
    {
        public string name;
    }
}
