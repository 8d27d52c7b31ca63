namespace RenreRia.DressOrganization
{
    /// <summary>
    /// The game's own settings for one model pack. loadCommonResource: the pack's bundles are read
    /// from the resources shipped with the app; otherwise from the downloaded content folder.
    /// </summary>
    public class TallenorDressModelPackConfigurationData
    {
        public bool loadCommonResource;

        public TallenorDressModelPackConfigurationData(bool loadCommonResource)
        {
            this.loadCommonResource = loadCommonResource;
        }
    }
}
