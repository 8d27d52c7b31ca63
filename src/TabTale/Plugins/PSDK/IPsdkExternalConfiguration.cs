/*
 * Configuration service whose Setup returns a bool and whose two getters return strings.
 */
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkExternalConfiguration : IPsdkService
    {
        bool Setup();
        string GetGooglePlayLicenceKey();
        string GetExperimentGroup();
        IPsdkExternalConfiguration GetImplementation();
    }
}
