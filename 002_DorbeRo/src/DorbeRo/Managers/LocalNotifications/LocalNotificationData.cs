/*
 * Holds one scheduled notification: its id, lookup key, text, delay until firing, computed fire
 * time and sound.
 */
using System;
using System.Globalization;

namespace DorbeRo.Managers.LocalNotifications
{
    public class LocalNotificationData
    {
        public int id;
        public string key;
        public string contentText;
        public TimeSpan secondsSpan;
        public DateTime fireTime;
        public string soundName;

        private const string SOUND_NAME = "notification";

        public LocalNotificationData(int id, string key, string contentText)
        {
            this.id = id;
            this.key = key;
            this.contentText = contentText;
            // A zero delay is the default; the manager fills in the real delay for timed events
            // before scheduling.
            secondsSpan = new TimeSpan();
            soundName = SOUND_NAME;
            // MinValue marks a fire time that is not yet computed; AddToNotifications overwrites
            // it when the notification is queued.
            fireTime = DateTime.MinValue;
        }

        /// <summary>
        /// Runs the three-argument constructor first, so sound and fire time get their defaults
        /// before the delay is set.
        /// </summary>
        public LocalNotificationData(int id, string key, string contentText, TimeSpan secondsSpan) : this(id, key, contentText)
        {
            this.secondsSpan = secondsSpan;
        }

        public override string ToString()
        {
            return string.Format(" id: {0}, key: {1}, contentText: {2}, seconds: {3}, sound: {4}, fireTime: {5} ", id, key, contentText, secondsSpan, soundName, fireTime.ToString(CultureInfo.CurrentCulture));
        }
    }
}
