// Stand-in for Prime31 Etcetera: only the members this game calls.
using System;
using System.Collections.Generic;

namespace Prime31
{
    /// <summary>
    /// Nothing opens or fires: the web views, alerts and notifications asked for are kept. An
    /// alert stays up until the host answers it (EtceteraAndroidManager.PressAlertButton).
    /// </summary>
    public static class EtceteraAndroid
    {
        // === Host side ===

        public static readonly List<string> ShownWebViews = new List<string>();

        /// <summary>The messages of the alerts shown, oldest first.</summary>
        public static readonly List<string> ShownAlerts = new List<string>();

        /// <summary>The titles of the notifications scheduled and not cancelled.</summary>
        public static readonly List<string> ScheduledNotifications = new List<string>();

        public static void Reset()
        {
            ShownWebViews.Clear();
            ShownAlerts.Clear();
            ScheduledNotifications.Clear();
        }

        // === Game side ===

        public static void showWebView(string url)
        {
            ShownWebViews.Add(url);
        }

        public static void showAlert(string title, string message, string positiveButton)
        {
            showAlert(title, message, positiveButton, string.Empty);
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            ShownAlerts.Add(message);
        }

        /// <summary>Returns the notification's request code.</summary>
        public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
        {
            ScheduledNotifications.Add(title);
            return ScheduledNotifications.Count;
        }

        public static void cancelAllNotifications()
        {
            ScheduledNotifications.Clear();
        }
    }

    /// <summary>The alert's answers come from the host, never by themselves.</summary>
    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        public static event Action alertCancelledEvent;

        /// <summary>Host side: the player presses the alert's button with that text.</summary>
        public static void PressAlertButton(string pButton)
        {
            if (alertButtonClickedEvent != null)
                alertButtonClickedEvent(pButton);
        }
    }
}
