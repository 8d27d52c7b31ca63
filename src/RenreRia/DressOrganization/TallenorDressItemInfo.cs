namespace RenreRia.DressOrganization
{
    /// <summary>
    /// One item of a dress pack as the catalogue lists it: its name (the key of the item in every
    /// dress table) and its icon in the pack's UI atlas.
    /// </summary>
    public class TallenorDressItemInfo
    {
        public string name;
        public string icon;
        public string iconInUiAtlas;
    }
}
