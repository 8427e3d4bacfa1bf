// Stand-in for DevToDev (DevToDev push notifications): keeps the handlers and options it is given and logs them; no push token and no push ever arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DevToDev
{
    [Flags]
    public enum DTDNotificationOptions { None = 0, Popup = 1, Heads_Up = 2, Vibrate = 4, Sound = 8 }

    public class PushMessage
    {
        public IDictionary<string, string> AdditionalData { get; set; }
    }

    public class ActionButton { }

    public static class PushManager
    {
        public static Action<IDictionary<string, string>> PushReceived;
        public static Action<PushMessage, ActionButton> PushOpened;
        public static Action<string> PushTokenFailed;
        public static Action<string> PushTokenReceived;
        public static DTDNotificationOptions PushNotificationsOptions;
        public static string FirebaseSenderId;

        private static bool _enabled;
        public static bool PushNotificationsEnabled
        {
            get => _enabled;
            set { _enabled = value; Debug.Log($"[DevToDev] PushNotificationsEnabled={value} options={PushNotificationsOptions}"); }
        }
    }
}
