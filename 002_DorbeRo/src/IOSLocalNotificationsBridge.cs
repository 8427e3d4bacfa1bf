/*
 * Exposes a static C# method that forwards directly to the native `__clearBadges` function.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class IOSLocalNotificationsBridge : MonoBehaviour
{
    /// <summary>
    /// "__Internal" binds to code statically linked into the app binary, as on iOS builds.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void __clearBadges();
    
    public static void ClearBadges()
    {
        __clearBadges();
    }
}
