// Stand-in for Google Play OBB Downloader: only the members this game calls.

/// <summary>
/// The main OBB is missing until FetchOBB "downloads" it at once, or never when the host set
/// DownloadFails. ExpansionFilePath null means no storage to put it in.
/// </summary>
public static class GooglePlayDownloader
{
    // === Host side ===

    public static string ExpansionFilePath = "/storage/emulated/0/Android/obb";
    public static bool DownloadFails;
    public static string PublicKey { get; private set; }
    public static int FetchCount { get; private set; }
    static string sMainOBBPath;

    public static void Reset()
    {
        ExpansionFilePath = "/storage/emulated/0/Android/obb";
        DownloadFails = false;
        PublicKey = null;
        FetchCount = 0;
        sMainOBBPath = null;
    }

    // === Game side ===

    public static bool RunningOnAndroid()
    {
        return true;
    }

    public static void Init(string publicKey)
    {
        PublicKey = publicKey;
    }

    public static string GetExpansionFilePath()
    {
        return ExpansionFilePath;
    }

    /// <summary>Null while the main OBB is not there.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        return sMainOBBPath;
    }

    public static void FetchOBB()
    {
        FetchCount++;
        if (!DownloadFails && ExpansionFilePath != null)
            sMainOBBPath = ExpansionFilePath + "/main.obb";
    }
}
