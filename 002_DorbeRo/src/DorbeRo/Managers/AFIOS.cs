/*
 * On iOS, runs the shared key setup, registers the matched entry's appleId as the app ID, and then
 * reports an app launch.
 */
using FBAudienceNetwork;
using Traveling.Managers.Analytics;
using UnityEngine.Purchasing;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public class AFIOS : AppsFlyerEvent
    {
        
        public override void Initialization(long dayInstall)
        {
            base.Initialization(dayInstall);
            AppsFlyer.setAppID(KeyAppsFlyer.appleId);
            AppsFlyer.trackAppLaunch();
        }
    }
}
