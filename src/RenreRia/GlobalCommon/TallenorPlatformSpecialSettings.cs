/*
 * Answers platform questions for the rest of the game from fixed values, Unity's Screen,
 * SystemInfo and Application data, and Android helper calls. Screen height decides the low-end and
 * high-end checks, which choose an asset-name suffix that LoadResourceMatchDevice tries before the
 * plain resource name. Language maps the device locale to a TallenorLanguage and falls back to
 * English. The URL helpers go through CanOpenUrl and OpenUrl, and ShowAppInStore builds store
 * links from the fixed Platform value, preferring a deep link when one can be opened.
 * DownloadExpansion is a coroutine that waits for the expansion file on Android and reports the
 * outcome through a callback. All members are static and no state is kept.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace RenreRia.GlobalCommon
{
    public class TallenorPlatformSpecialSettings
    {
        #region System
        /// <summary>
        /// Returns a fixed string; no device identifier is read.
        /// </summary>
        public static string UUID
        {
            get
            {
                return "Android_UniqueId";
            }
        }
        #endregion

        #region Resolution
        /// <summary>
        /// Always reports video as unsupported.
        /// </summary>
        public static bool IsVideoSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Strips the "iPhone OS " prefix and parses only the first remaining character, so "iPhone
        /// OS 5.1" gives 5 and true, while "iPhone OS 10.3" gives 1 and false. A character that
        /// does not parse leaves ver at 0.
        /// </summary>
        public static bool IsIOS5
        {
            get
            {
                int ver = 0;
                string os = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
                int.TryParse(os.Substring(0, 1), out ver);
                return (ver == 5);
            }
        }

        /// <summary>
        /// Device tier is judged only by screen height, and a device can be neither low end nor
        /// high end.
        /// </summary>
        public static bool IsLowEndDevice
        {
            get
            {
                return IsLowResolutionDevice;
            }
        }

        public static bool IsHighEndDevice
        {
            get
            {
                return IsHighResolutionDevice;
            }
        }

        /// <summary>
        /// Heights below 600 pixels count as low resolution, so 599 is low and 600 is not.
        /// </summary>
        public static bool IsLowResolutionDevice
        {
            get
            {
                //====== check Resolution ======//
                if (Screen.height < 600)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Heights above 1024 count as high, so any height from 600 to 1024 inclusive is neither
        /// low nor high.
        /// </summary>
        public static bool IsHighResolutionDevice
        {
            get
            {
                //====== check Resolution ======//
                if (Screen.height > 1024)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region Camera
        /// <summary>
        /// Always true; no camera check is made.
        /// </summary>
        public static bool CameraDeviceIsAvailable
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region FilePath
        /// <summary>
        /// Prefix that turns a local file path into a URL.
        /// </summary>
        public static string LocalPathProtocalHeader
        {
            get
            {
                return "file://";
            }
        }

        public static string EmbeddedPathProtocalHeader
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.WP8Player:
                        {
                            return LocalPathProtocalHeader;
                        }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds a trailing slash so that callers can append a relative file name directly.
        /// </summary>
        public static string AssetEmbeddedRootUrl
        {
            get
            {
                return EmbeddedPathProtocalHeader + Application.streamingAssetsPath + "/";
            }
        }

        public static string DefaultImageFormat
        {
            get
            {
                return "png";
            }
        }

        public static string LowEndDeviceAssetSuffix
        {
            get { return "_1x"; }
        }

        public static string HightEndDeviceAssetSuffix
        {
            get { return "_4x"; }
        }

        /// <summary>
        /// Mid-range heights get string.Empty, and LoadResourceMatchDevice then tries the same
        /// plain name twice.
        /// </summary>
        public static string DeviceAssetSuffix
        {
            get
            {
                if (IsLowEndDevice)
                {
                    return LowEndDeviceAssetSuffix;
                }
                if (IsHighEndDevice)
                {
                    return HightEndDeviceAssetSuffix;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Tries the device-specific variant first. For example, "icon" on a screen 480 pixels high
        /// loads "icon_1x", and if that is not in Resources it falls back to "icon". The result is
        /// null only when neither name exists as a T.
        /// </summary>
        public static T LoadResourceMatchDevice<T>(string pResName) where T : UnityEngine.Object
        {
            T resObj = Resources.Load(pResName + DeviceAssetSuffix, typeof(T)) as T;
            if (resObj != null)
            {
                return resObj;
            }
            return Resources.Load(pResName, typeof(T)) as T;
        }

        #endregion

        #region Platform
        /// <summary>
        /// Fixed to GooglePlay, which decides the branch that AppStoreUrl and AppStoreDeepUrl take.
        /// </summary>
        public static TallenorPlatform Platform
        {
            get
            {
                return TallenorPlatform.GooglePlay;
            }
        }
        #endregion

        #region Language
        // Returns a TallenorLanguage value
        public static TallenorLanguage Language
        {
            get
            {
                // Platforms other than Android use Unity's systemLanguage, while Android asks
                // RenreRiaAndroid for a locale string. Every unmatched case breaks out to English.
                switch (Application.platform)
                {
                    default:
                        {
                            switch (Application.systemLanguage)
                            {
                                // SystemLanguage.Chinese maps to Simplified; this path never
                                // produces Traditional.
                                case SystemLanguage.Chinese:
                                    {
                                        return TallenorLanguage.ChineseSimplified;
                                    }
                                case SystemLanguage.Japanese:
                                    {
                                        return TallenorLanguage.Japanese;
                                    }
                                case SystemLanguage.Korean:
                                    {
                                        return TallenorLanguage.Korean;
                                    }
                            }
                            break;
                        }
                    case RuntimePlatform.Android:
                        {
                            // Locale strings are matched in order. Exactly "zh_CN" gives
                            // Simplified, a "ja" or "ko" prefix gives Japanese or Korean, and
                            // "zh_TW" or "zh_HK" gives Traditional. For example, "zh_SG" matches
                            // none and ends as English.
                            string deviceLanguage = RenreRiaAndroid.GetCurrentLanguage();
                            if (deviceLanguage == "zh_CN")
                            {
                                return TallenorLanguage.ChineseSimplified;
                            }
                            else if (deviceLanguage.StartsWith("ja"))
                            {
                                return TallenorLanguage.Japanese;
                            }
                            else if (deviceLanguage.StartsWith("ko"))
                            {
                                return TallenorLanguage.Korean;
                            }
                            else if (deviceLanguage.StartsWith("zh_TW") || deviceLanguage.StartsWith("zh_HK"))
                            {
                                return TallenorLanguage.ChineseTraditional;
                            }
                            break;
                        }
                }
                return TallenorLanguage.English;
            }
        }
        #endregion

        #region OpenUrl
        /// <summary>
        /// Always false; the arguments are ignored.
        /// </summary>
        public static bool IsAppInstalled(string pAppPackageName, string pAppUrlScheme)
        {
            return false;
        }

        public static bool CanOpenUrl(string pUrl)
        {
            if (string.IsNullOrEmpty(pUrl))
            {
                return false;
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                return RenreRiaAndroid.CanOpenUrl(pUrl);
            }
            else
            {
                return pUrl.StartsWith("http://") || pUrl.StartsWith("https://");
            }
        }

        public static void OpenUrl(string pUrl, bool pForceOutSide = false)
        {
            // On Android the URL opens in a web view through EtceteraAndroid. On other platforms
            // Unity's OpenURL hands it to the system.
            if (Application.platform == RuntimePlatform.Android)
            {
                Prime31.EtceteraAndroid.showWebView(pUrl);
            }
            else
            {
                Application.OpenURL(pUrl);
            }
        }
        #endregion

        #region Store
        /// <summary>
        /// Coroutine. On Android it initialises the downloader with the app key. If an expansion
        /// path exists but the main OBB is missing, it starts the fetch and polls every half second
        /// until the OBB path appears. The result stays false when the downloader reports it is not
        /// on Android or no expansion path is found. Other platforms wait one frame and report
        /// true. pEndAction may be null.
        /// </summary>
        public static IEnumerator DownloadExpansion(Action<bool> pEndAction)
        {
            bool result = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (GooglePlayDownloader.RunningOnAndroid())
                {
                    GooglePlayDownloader.Init(GamePluginManager.AppPublicKey);
                    string expPath = GooglePlayDownloader.GetExpansionFilePath();
                    if (!string.IsNullOrEmpty(expPath))
                    {
                        if (string.IsNullOrEmpty(GooglePlayDownloader.GetMainOBBPath(expPath)))
                        {
                            GooglePlayDownloader.FetchOBB();
                            while (string.IsNullOrEmpty(GooglePlayDownloader.GetMainOBBPath(expPath)))
                            {
                                yield return new WaitForSeconds(0.5f);
                            }
                        }
                        result = true;
                    }
                }
            }
            else
            {
                yield return null;
                result = true;
            }
            if (pEndAction != null)
            {
                pEndAction(result);
            }
            yield break;
        }

        /// <summary>
        /// Builds a web store link for the fixed Platform. iOS needs an app id above zero; the
        /// other two platforms need a non-empty package name. Missing input or an unmatched
        /// platform gives string.Empty. For example, GooglePlay with "com.a.b" gives the details
        /// page for that id.
        /// </summary>
        private static string AppStoreUrl(string pAppPackageName, long pAppId = -1)
        {
            switch (Platform)
            {
                case TallenorPlatform.iOS:
                    {
                        if (pAppId > 0)
                        {
                            return "https://itunes.apple.com/app/id" + pAppId + "?mt=8";
                        }
                        break;
                    }
                case TallenorPlatform.Amazon:
                    {
                        if (!string.IsNullOrEmpty(pAppPackageName))
                        {
                            return "http://www.amazon.com/gp/mas/dl/android?p=" + pAppPackageName;
                        }
                        break;
                    }
                case TallenorPlatform.GooglePlay:
                    {
                        if (!string.IsNullOrEmpty(pAppPackageName))
                        {
                            return "https://play.google.com/store/apps/details?id=" + pAppPackageName;
                        }
                        break;
                    }
            }
            return string.Empty;
        }

        /// <summary>
        /// Counterpart that builds deep links. It has no GooglePlay branch, so with the current
        /// Platform it returns string.Empty.
        /// </summary>
        private static string AppStoreDeepUrl(string pAppPackageName, long pAppId = -1)
        {
            switch (Platform)
            {
                case TallenorPlatform.iOS:
                    {
                        if (pAppId > 0)
                        {
                            return "itms-apps://itunes.apple.com/app/id" + pAppId + "?mt=8";
                        }
                        break;
                    }
                case TallenorPlatform.Amazon:
                    {
                        if (!string.IsNullOrEmpty(pAppPackageName))
                        {
                            return "amzn://apps/android?p=" + pAppPackageName;
                        }
                        break;
                    }
            }
            return string.Empty;
        }

        /// <summary>
        /// Tries the deep link first. Because CanOpenUrl rejects null or empty, a missing deep link
        /// leads to the plain URL.
        /// </summary>
        public static void ShowAppInStore(string pUrl, string pDeepUrl = null, long pAppId = -1)
        {
            if (CanOpenUrl(pDeepUrl))
            {
                OpenUrl(pDeepUrl, true);
            }
            else 
            {
                OpenUrl(pUrl);
            }
        }

        /// <summary>
        /// Derives both links from the package name and id. With Platform fixed as GooglePlay the
        /// deep link is empty, so the web store page opens.
        /// </summary>
        public static void ShowAppInStore(string pAppPackageName, long pAppId = -1)
        {
            ShowAppInStore(AppStoreUrl(pAppPackageName, pAppId), AppStoreDeepUrl(pAppPackageName, pAppId), pAppId);
        }
        #endregion

    }
}
