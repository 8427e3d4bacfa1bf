/*
 * Wraps a plugin's Android notification manager behind ILocalNotificationService. Scheduling turns
 * each LocalNotificationData into plugin parameters: its id, its delay span as the delay, its
 * content text as the message, a fixed title and the app icon. Clearing cancels every pending
 * notification through the plugin. The default sound name is always empty.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

namespace DorbeRo.Managers.LocalNotifications
{
    public class AndroidLocalNotificationService : ILocalNotificationService
    {
        public AndroidLocalNotificationService()
        {
        }

        public string defaultSoundName
        {
            get
            {
                return String.Empty;
            }
        }

        public void ClearLocalNotifications()
        {
            NotificationManager.CancelAll();
        }

        public void SheduleLocalNotification(LocalNotificationData data, int badgeNumber)
        {
            NotificationManager.SendCustom(GetNotification(data, badgeNumber));
        }

        private NotificationParams GetNotification(LocalNotificationData data, int badgeNumber)
        {
            // The plugin is given no ticker text. Only id, delay and message come from the data;
            // sound name, key and fire time are not passed on.
            NotificationParams notification = new NotificationParams
            {
                Id = data.id,
                Delay = data.secondsSpan,
                Title = "Traveling Blast",
                Message = data.contentText,
                Ticker = string.Empty,
                LargeIcon = "app_icon"
            };
            return notification;
        }
    }
}
