// Stand-in for Umeng SDK: only the members this game calls.
using System.Collections.Generic;

namespace Umeng
{
    /// <summary>Keeps the life cycle reports it is given ("onPause", "onResume",
    /// "onKillProcess"); nothing is sent.</summary>
    public static class Analytics
    {
        public static readonly List<string> Reported = new List<string>();

        public static void onPause()
        {
            Reported.Add("onPause");
        }

        public static void onResume()
        {
            Reported.Add("onResume");
        }

        public static void onKillProcess()
        {
            Reported.Add("onKillProcess");
        }

        public static void Reset()
        {
            Reported.Clear();
        }
    }
}
