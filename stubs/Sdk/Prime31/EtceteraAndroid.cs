// Stand-in for Prime31 Etcetera: only the members this game calls.
using System.Collections.Generic;

namespace Prime31
{
    /// <summary>No web view opens: the URLs asked for are kept (ShownWebViews).</summary>
    public static class EtceteraAndroid
    {
        public static readonly List<string> ShownWebViews = new List<string>();

        public static void showWebView(string url)
        {
            ShownWebViews.Add(url);
        }

        public static void Reset()
        {
            ShownWebViews.Clear();
        }
    }
}
