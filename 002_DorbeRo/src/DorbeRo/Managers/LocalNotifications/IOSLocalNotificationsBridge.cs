/*
 * Exposes a native iOS routine, linked into the app binary, that clears app icon badges.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace DorbeRo.Managers.LocalNotifications
{
    public class IOSLocalNotificationsBridge : MonoBehaviour
    {

        [DllImport("__Internal")]
        private static extern void __clearBadges();

        public static void ClearBadges()
        {
            __clearBadges();
        }
    }

}
