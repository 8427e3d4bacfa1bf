/*
 * Runs the shared AppsFlyer setup, then passes the key entry's bundle id and app id.
 */
namespace TelreVex.Analytics
{
    public class AFAndroid : AppsFlayerEvent
    {
        public override void Initialization()
        {
            base.Initialization();
            
            AppsFlyer.setAppID(this.KeyAppsFlyer.buldleId);
            AppsFlyer.init(this.KeyAppsFlyer.appId);
        }
    }
}
