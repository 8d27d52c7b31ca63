namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A style (clothing) item: the style category it is worn in, its id inside its style pack and
    /// the model pack item that draws it.
    /// </summary>
    public class TallenorDressStyleItemInfo : TallenorDressItemInfo
    {
        public int id;
        public string category;
        public string modelPack;
        public string modelItem;
        // Special idle animations allowed while this item is worn; empty falls back to the category's.
        public string[] specAnims;
    }
}
