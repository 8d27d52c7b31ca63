/*
 * Consent response sources and change reasons, each counted from zero.
 */
namespace TabTale.Plugins.PSDK
{
    public enum CDPResponse
    {
        LOCAL = 0,
        REMOTE,
        INTERNAL_PSDK
    }

    public enum CDPReason
    {
        SERVER_CHANGE = 0,
        ACCOUNT_CHANGE
    }
}
