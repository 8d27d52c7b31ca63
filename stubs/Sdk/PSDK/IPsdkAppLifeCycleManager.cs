// Stand-in for TabTale PSDK: only the members this game calls.
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkAppLifeCycleManager
    {
        void SetConfigParams(long resumeTime, long restartTime, long newSessionTime);
    }
}
