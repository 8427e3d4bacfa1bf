// Stand-in for Assets.SimpleAndroidNotifications (Simple Android Notifications, local notifications for Unity): logs the notifications it is asked to schedule or cancel; none is shown.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        public static void SendCustom(NotificationParams notificationParams) =>
            Debug.Log($"[Notifications] schedule #{notificationParams.Id} in {notificationParams.Delay}: {notificationParams.Title} - {notificationParams.Message}");

        public static void CancelAll() => Debug.Log("[Notifications] CancelAll");
    }
}
