/*
 * Consent types implicitly numbered 0 to 4, with UNKNOWN last.
 */
namespace TabTale.Plugins.PSDK
{
    public enum ConsentType
    {
        PA,
        NPA,
        UA,
        NE,
        UNKNOWN
    }
}
