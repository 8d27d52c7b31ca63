/*
 * Consent form types counted from NONE = 0 to NO_PURCHASE = 2.
 */
namespace TabTale.Plugins.PSDK
{
    public enum ConsentFormType
    {
        NONE = 0,
        ANY,
        NO_PURCHASE,
    }
}
