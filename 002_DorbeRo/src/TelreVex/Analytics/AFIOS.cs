/*
 * Runs the shared AppsFlyer setup, then sets the key entry's Apple id and reports app launch.
 */
namespace TelreVex.Analytics
{
    public class AFIOS : AppsFlayerEvent
    {
        public override void Initialization()
        {
            base.Initialization();
            
            AppsFlyer.setAppID(this.KeyAppsFlyer.appleId);
            AppsFlyer.trackAppLaunch();
        }
    }
}
