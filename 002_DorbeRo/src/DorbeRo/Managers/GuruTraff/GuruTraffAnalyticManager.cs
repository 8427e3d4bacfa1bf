/*
 * Initializes the GuruTraff SDK with a fixed app ID and sets its user ID from the identity
 * manager's player ID. Purchase then forwards Unity IAP purchase arguments unchanged to its
 * purchase event.
 */
using GuruTraffSDK;
using UnityEngine.Purchasing;
using Injection;
namespace DorbeRo.Managers.GuruTraff
{
    public class GuruTraffAnalyticManager
	: IGuruTraffAnalyticManager
    {
        [Inject]
        private IIdentityManager _identityManager;
        private const string _appIDAndroid = "YOUR_GURUTRAFF_ANDROID_APP_ID";
        private const string _appIDIOS = "YOUR_GURUTRAFF_IOS_APP_ID";

        public void Init()
        {
            GuruTraffSDK.GuruTraff.Initialize(_appIDAndroid);
            GuruTraffSDK.GuruTraff.AppUserId = _identityManager.PlayerId;
        }

        public void Purchase(PurchaseEventArgs eventArgs)
        {
            GuruTraffSDK.GuruTraff.PurchaseEvent(eventArgs);
        }
    }
}
