/*
 * Logs Facebook app events for retention days, purchases, deposits, tutorial completion and level
 * milestones, and does nothing while the Facebook SDK is uninitialized. Retention and level events
 * check EventStatistic for the last recorded day or level and record the new one after logging, so
 * each is sent once. Only RetentionDay waits for initialization, by subscribing to the
 * connection's OnInitialized.
 */
using Facebook.Unity;
using Injection;
using System.Collections.Generic;
using System.Text;
using DorbeRo.Managers.Analytics;
using DorbeRo.Managers.SocialServiceConnection;

namespace DorbeRo.Managers
{
	public class FBAnalyticManager : IFBAnalyticsManager
	{
		[Inject]
		private IPlayerManager _playerManager;

		[Inject] private ISocialServiceConnection _facebookManager;
        
		void SendRetentionDay()
		{
			// Unsubscribes before retrying, so one initialization triggers one retry; if the SDK
			// is still uninitialized, RetentionDay subscribes again.
			_facebookManager.OnInitialized -= SendRetentionDay;
			RetentionDay(_playerManager.DayInstall);
		}
        
		public void RetentionDay(long installTimeStamp)
		{
			if (!FB.IsInitialized)
			{
				_facebookManager.OnInitialized += SendRetentionDay;
				return;
			}

			var retentionDay = EventStatistic.GetRetentionDay(AnalyticsType.Facebook, installTimeStamp);

			// A day of zero or less sends nothing.
			if (retentionDay <= 0)
				return;

			// For day 3 this builds "day_3_retention", used as both content ID and description.
			var sb = new StringBuilder();
			sb.Append("day_");
			sb.Append(retentionDay);
			sb.Append("_retention");

			var parameters = new Dictionary<string, object>
            {
                {AppEventParameterName.ContentID, sb.ToString()},
                {AppEventParameterName.Description, sb.ToString()},
            };

			// Day 7 is sent under the Rated event name, and every other day under Searched.
			var eventName = retentionDay == 7
				? AppEventName.Rated
				: AppEventName.Searched;
			FB.LogAppEvent(eventName, null, parameters);
			EventStatistic.SetRetentionDay(AnalyticsType.Facebook, retentionDay);
		}

		public void Payment(
			string purchasesName,
			string currency,
			float revenue,
			string quantity,
			string idPayment)
		{
			if (!FB.IsInitialized)
				return;

			var parameters = new Dictionary<string, object>
            {
                {AppEventParameterName.ContentType, purchasesName},
            };

			// Only the product name travels as a parameter; revenue and currency go to the
			// purchase call itself.
			FB.LogPurchase(revenue, currency, parameters);
		}

		public void Deposit(
			string purchasesName,
			string idPayment,
			string currency,
			float revenue,
			string quantity,
			int purchaseSequenceNumber)
		{
			if (!FB.IsInitialized)
				return;

			var depositName = EventStatistic.GetDepositName(purchaseSequenceNumber);

			if (string.IsNullOrEmpty(depositName))
				return;

			var parameters = new Dictionary<string, object>
            {
                {AppEventParameterName.ContentID, depositName},
                {AppEventParameterName.ContentType, purchasesName},
                {AppEventParameterName.NumItems, quantity},
                {AppEventParameterName.PaymentInfoAvailable, idPayment},
                {AppEventParameterName.Currency, currency},
            };

			// The first deposit goes out as InitiatedCheckout, later ones as UnlockedAchievement,
			// with revenue as the summed value.
			var eventName = depositName == "1_st_deposit"
				? AppEventName.InitiatedCheckout
				: AppEventName.UnlockedAchievement;

			FB.LogAppEvent(
				eventName,
				revenue,
				parameters
				);
		}

		public void CompleteTutorial(int level)
		{
			if (!FB.IsInitialized)
				return;

			// Only level 7 counts. The reached-level record is shared with ReachedLevel: once 50
			// is stored, completing level 7 is skipped, while storing 7 does not block the level
			// 50 milestone.
			if (level != 7)
				return;

			if (EventStatistic.GetReactedLevel(AnalyticsType.Facebook) >= level)
				return;

			var parameters = new Dictionary<string, object>
            {
                {AppEventParameterName.ContentID, "complete_tutorial"},
                {AppEventParameterName.Success, 1},
                {AppEventParameterName.Level, level},
            };

			FB.LogAppEvent(AppEventName.CompletedTutorial, null, parameters);
			EventStatistic.SetReachedLevel(AnalyticsType.Facebook, level);
		}

		public void ReachedLevel(int numLevel)
		{
			if (!FB.IsInitialized)
				return;

			if (EventStatistic.GetReactedLevel(AnalyticsType.Facebook) >= numLevel)
				return;

			// Only 50 and 200 are milestones; if 200 is recorded first, a later call for 50 is
			// skipped because 200 is not below it.
			switch (numLevel)
			{
				case 50:
				case 200:
					var parameters = new Dictionary<string, object>
                    {
                        {AppEventParameterName.ContentID, "reached_level_" + numLevel},
                        {AppEventParameterName.Level, numLevel},
                    };

					var eventName = numLevel == 50
						? AppEventName.AchievedLevel
						: AppEventName.ViewedContent;

				FB.LogAppEvent(eventName, null, parameters);
					EventStatistic.SetReachedLevel(AnalyticsType.Facebook, numLevel);
					break;
			}
		}
	}
}
