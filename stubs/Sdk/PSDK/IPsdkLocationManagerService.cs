// Stand-in for TabTale PSDK: only the members this game calls.
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkLocationManagerService
    {
        void ReportLocation(string location);
        bool IsLocationReady(string location);
        long Show(string location);
    }
}
