/*
 * Decides whether the client may run against a server version: the check fails only on mobile, and
 * only when the local app version is lower.
 */
using System;
using UnityEngine;

namespace Utilities
{
    public class ClientVersionUtilites
    {
        public static bool CheckVersion(string serverVersionString)
        {
            if (string.IsNullOrEmpty(serverVersionString))
                return true;
            
            if (Application.isMobilePlatform)
            {
                // System.Version treats a missing component as lower. A local "1.2" against a
                // server "1.2.0" therefore compares as less and fails, while "1.3.0" against
                // "1.2.5" passes. A malformed server string makes the constructor throw.
                Version myVersion = Version,
                        serverVersion = new Version(serverVersionString);
                        
                var result = myVersion.CompareTo(serverVersion);
                if (result == -1)//Если версия локальная меньше версии с сервера
                {
                    return false;
                }
            }
            
            return true;
        }

        public static Version Version => new Version(VersionString);
        
        public static string VersionString
        {
            get
            {
                if(Application.isMobilePlatform)
                {
                    switch (Application.platform)
                    {
                        case RuntimePlatform.Android:
                            return Application.version;
                        default:
                            return DeviceUtilities.GetBundleVersion();
                    }
                }
                else // для всего остально отдаем постоянную версию
                {
                    // A fixed "0.0.0" off mobile; CheckVersion never compares it there.
                    return "0.0.0";
                }
            }
        }
    }
}
