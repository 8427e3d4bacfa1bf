/*
 * Wraps AppsFlyer event reporting: Init builds the Android event sender with the player's install
 * day, and each reporting method then forwards its arguments unchanged to that sender.
 */
using DefaultNamespace;
using Injection;
using DorbeRo.Traveling.Managers.Player;

namespace DorbeRo.Managers
{
	public class AFAnalyticManager : IAFAnalyticManager
	{
		[Inject] private IPlayerManager _playerManager;
		
		private AppsFlyerEvent _sendEventAppsFlyer;

		/// <summary>
		/// Must run before Payment, Deposit, RetentionDay, CompleteTutorial or ReachedLevel, since
		/// they all dereference _sendEventAppsFlyer and would throw while it is still null.
		/// </summary>
		public void Init()
		{
			_sendEventAppsFlyer = new AFAndroid();
			_sendEventAppsFlyer.Initialization(_playerManager.DayInstall);
		}

		/// <summary>
		/// Calls the static AppsFlyer API directly, so it does not depend on Init having run.
		/// </summary>
		public void TrackAppLaunch()
		{
			AppsFlyer.trackAppLaunch();
		}

		public void Payment(string currency, float revenue, string quantity, string idPayment)
		{
			_sendEventAppsFlyer.Payment(currency, revenue, quantity, idPayment);
		}
		
		public void Deposit(string currency, float revenue, int purchaseSequenceNumber)
		{
			_sendEventAppsFlyer.Deposit(currency, revenue, purchaseSequenceNumber);
		}

		public void RetentionDay(long installTimeStamp)
		{
			_sendEventAppsFlyer.RetentionDay(installTimeStamp);
		}

		public void CompleteTutorial(int level)
		{
			_sendEventAppsFlyer.CompleteTutorial(level);
		}

		public void ReachedLevel(int level)
		{
			_sendEventAppsFlyer.ReachedLevel(level);
		}
	}
}
