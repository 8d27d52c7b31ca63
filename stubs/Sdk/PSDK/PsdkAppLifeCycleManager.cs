// Stand-in for TabTale PSDK: only the members this game calls.
namespace TabTale.Plugins.PSDK
{
    /// <summary>Keeps the session times it was given (seconds).</summary>
    public class PsdkAppLifeCycleManager : IPsdkAppLifeCycleManager
    {
        public static long ResumeTime, RestartTime, NewSessionTime;

        public void SetConfigParams(long resumeTime, long restartTime, long newSessionTime)
        {
            ResumeTime = resumeTime;
            RestartTime = restartTime;
            NewSessionTime = newSessionTime;
        }

        public static void Reset()
        {
            ResumeTime = RestartTime = NewSessionTime = 0;
        }
    }
}
