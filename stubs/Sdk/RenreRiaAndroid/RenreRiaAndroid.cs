// Stand-in for RenreRiaAndroid (the game's Android plugin): only the members this game calls.

/// <summary>
/// The Android side: the device language the host sets (CurrentLanguage, e.g. "en_US",
/// "zh_CN") and whether a URL could be opened (http, https and market links can).
/// </summary>
public static class RenreRiaAndroid
{
    public static string CurrentLanguage = "en_US";

    public static string GetCurrentLanguage()
    {
        return CurrentLanguage;
    }

    public static bool CanOpenUrl(string url)
    {
        return url.StartsWith("http://") || url.StartsWith("https://") || url.StartsWith("market://");
    }

    public static void Reset()
    {
        CurrentLanguage = "en_US";
    }
}
