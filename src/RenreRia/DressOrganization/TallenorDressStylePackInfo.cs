namespace RenreRia.DressOrganization
{
    /// <summary>
    /// A style pack: its items share a theme, and the photo scene prefers its backgrounds when the
    /// pack weighs most in the current outfit.
    /// </summary>
    public class TallenorDressStylePackInfo : TallenorDressPackInfo
    {
        public string[] prioBgs;
    }
}
