// Stand-in for CytarenSdk (ad and privacy SDK, also called SochoSdk): only the members this game calls.
using System;
using System.Collections.Generic;

/// <summary>
/// Banners, big native ads, interstitials, rewarded video, toasts, the privacy text and the quit
/// dialog. Nothing is shown: what the game asked for is kept for the host to read. PlayVideo
/// calls back only when the host made a video ready (MakeVideoReady); that video is used up.
/// </summary>
public class CytarenSdk
{
    static CytarenSdk sInstance;
    static bool sVideoReady;

    public static CytarenSdk Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new CytarenSdk();
            return sInstance;
        }
    }

    // === Host side: what was asked for ===

    /// <summary>"Top", "Bottom" or null (no small banner).</summary>
    public string Banner { get; private set; }
    public bool BigNativeLoaded { get; private set; }
    public bool BigNativeShown { get; private set; }
    public int InterstitialsShown { get; private set; }
    public int PrivacyShown { get; private set; }
    public bool QuitAsked { get; private set; }
    public static int MoreGamesOpened { get; private set; }
    public static int VideosPlayed { get; private set; }
    public static readonly List<string> Toasts = new List<string>();

    /// <summary>One rewarded video becomes ready.</summary>
    public static void MakeVideoReady()
    {
        sVideoReady = true;
    }

    public static void Reset()
    {
        sInstance = null;
        sVideoReady = false;
        MoreGamesOpened = 0;
        VideosPlayed = 0;
        Toasts.Clear();
    }

    // === Game side ===

    public void ShowBannerTop()
    {
        Banner = "Top";
    }

    public void ShowBannerBottom()
    {
        Banner = "Bottom";
    }

    public void CloseBanner()
    {
        Banner = null;
    }

    public void LoadBigNativeNormal()
    {
        BigNativeLoaded = true;
    }

    /// <summary>Shows the loaded big native ad; nothing when none was loaded.</summary>
    public void ShowBigNativeBottom()
    {
        BigNativeShown = BigNativeLoaded;
    }

    /// <summary>The shown big native ad is gone; a new one must be loaded.</summary>
    public void CloseBigNative()
    {
        BigNativeShown = false;
        BigNativeLoaded = false;
    }

    public void ShowInterstitial()
    {
        InterstitialsShown++;
    }

    public void ShowYinSiContents()
    {
        PrivacyShown++;
    }

    public void OnQuitGame()
    {
        QuitAsked = true;
    }

    public static void JumpLeisureSubject()
    {
        MoreGamesOpened++;
    }

    public static void showToast(string message)
    {
        Toasts.Add(message);
    }

    /// <summary>Calls pCallBack when the video was ready (the player watched it to the end);
    /// otherwise nothing happens.</summary>
    public static void PlayVideo(Action pCallBack)
    {
        if (!sVideoReady)
            return;
        sVideoReady = false;
        VideosPlayed++;
        if (pCallBack != null)
            pCallBack();
    }
}
