/*
 * On Android, runs the shared key setup, then sets the matched entry's buldleId as the app ID and
 * starts the SDK with its appId.
 */
using Traveling.Managers.Analytics;
using UnityEngine.Purchasing;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public class AFAndroid : AppsFlyerEvent
    {
        public override void Initialization(long dayInstall)
        {
            base.Initialization(dayInstall);
            AppsFlyer.setAppID(KeyAppsFlyer.buldleId);
            AppsFlyer.init(KeyAppsFlyer.appId);
        }
    }
}
