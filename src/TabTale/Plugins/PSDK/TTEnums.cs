/*
 * Resume states are counted from ALCRS_NONE = 0, and interstitial locations run from SESSION_START
 * = 0 to RETRY = 10. Both enums are implicitly numbered, so inserting a member renumbers every
 * later one.
 */
namespace TabTale.Plugins.PSDK
{
    public enum AppLifeCycleResumeState
    {
        ALCRS_NONE = 0,
        ALCRS_RESUME,
        ALCRS_NEW_SESSION,
        ALCRS_RESTART_APP
    }

    public enum InterstitialLocation
    {
        SESSION_START = 0,
        SCENE_TRANSITIONS,
        ACHIEVEMENT_WON,
        BACK_TO_MAIN_MENU,
        FAIL,
        GENERIC_LOCATION,
        IN_SCENE,
        POST_LEVEL,
        PRE_LEVEL,
        REPLAY_LEVEL,
        RETRY
    }
}
