/*
 * Splash service whose setup returns a bool and which hands back its implementation.
 */
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkSplash : IPsdkService
    {
        bool SetupSplash();
        IPsdkSplash GetImplementation();
    }
}
