/*
 * Wraps the DevToDev SDK. Init sets the user ID, current level, user data, a referral and
 * push-notification handling, and initializes the SDK with the app credentials as its last step.
 * Sessions start and end on request. RealPayment turns a store purchase into a DevToDev real
 * payment plus a "Purchases" custom event whose parameters come from many injected game managers.
 * SendEvent is the shared path for custom events.
 */
using Base.Managers;
using CustomDebugLogger;
using DevToDev;
using Injection;
using System;
using System.Collections.Generic;
using Traveling.HillClimb;
using UnityEngine;
using Traveling.Managers.Purchasing.Common;
using DorbeRo.Managers.Analytics;

namespace DorbeRo.Managers
{
	public class DTDAnalyticManager : IDTDAnalyticManager
	{
		[Inject]
		private IPlayerManager _playerManager;
		[Inject]
		private IBankManager _bankManager;
		[Inject]
		private ICDNManager _cdnManager;
		[Inject]
		private ICrownRushManager _crownRushManager;
		[Inject]
		private IPlayerPrefsManager _playerPrefsManager;
		[Inject]
		private IABTestManager _abTestManager;
		[Inject]
		private ILastLevelResultManager _lastLevelResultManager;
		[Inject]
		private IHillClimbManager _hillClimbManager;
		[Inject]
		private DefaultNamespace.IMatch2AnalyticsManager _match2AnalyticsManager;
		[Inject]
		private IGameStateManager _gameStateManager;
		[Inject]
		private DorbeRo.Managers.Purchasing.PurchasingManager _purchasingManager;
		[Inject]
		private ISettings _settings;

		private const string DEV_TO_DEV_APP_ID_Prod = "YOUR_DEVTODEV_APP_ID";
		private const string DEV_TO_DEV_SECRET_KEY_Prod = "YOUR_DEVTODEV_SECRET_KEY";

		private string AppIdDevToDev
		{
			get { return DEV_TO_DEV_APP_ID_Prod; }
		}

		private string SecretKeyDevToDev
		{
			get { return DEV_TO_DEV_SECRET_KEY_Prod; }
		}

		private const string FirebaseSenderId = "YOUR_FIREBASE_SENDER_ID";

		public void Init()
		{
			// An empty player ID leaves the SDK's UserId untouched.
			if (!string.IsNullOrEmpty(_playerManager.PlayerId))
				DevToDev.Analytics.UserId = _playerManager.PlayerId;

			DevToDev.Analytics.CurrentLevel(_playerManager.Level);
			DevToDev.Analytics.SetActiveLog(false);
			SetReferralSource();
			PushAvailable();
			SoundOn(_settings.Sound);
			SFXOn(_settings.Music);
			InitPushManafer();

			// Called after every setting above, so user data, referral and push options are
			// already assigned when the SDK starts.
			DevToDev.Analytics.Initialize(AppIdDevToDev, SecretKeyDevToDev);
		}

		private void InitPushManafer()
		{
			// Assigning with '=' replaces any earlier handlers; the notification options below
			// combine popup, heads-up and vibrate as bit flags.
			PushManager.PushReceived = PushReceived;
			PushManager.PushOpened = PushOpened;
			PushManager.PushTokenFailed = PushTokenFailed;
			PushManager.PushTokenReceived = PushTokenReceived;

			PushManager.PushNotificationsOptions = DTDNotificationOptions.Popup | DTDNotificationOptions.Heads_Up |
				DTDNotificationOptions.Vibrate;
			PushManager.FirebaseSenderId = FirebaseSenderId;
			PushManager.PushNotificationsEnabled = true;
		}

		private void PushTokenReceived(string pushtoken)
		{

		}

		private void PushTokenFailed(string error)
		{

		}

		private void PushOpened(PushMessage pushmessage, ActionButton actionbutton)
		{

		}

		private void PushReceived(IDictionary<string, string> pushadditionaldata)
		{

		}

		public void StartSession()
		{
			DevToDev.Analytics.StartSession();
		}

		public void EndSession()
		{
			DevToDev.Analytics.EndSession();
		}

		public void RealPayment(string paymentId, decimal purchasePrice, double absolutePriceInDollar, string purchaseName, string currencyISOCode)
		{
			var bankProduct = _purchasingManager.GetProduct(purchaseName);

			// For an unknown product the failure is logged, and neither the payment nor the
			// Purchases event is sent.
			if (bankProduct == null)
			{
				DebugLogger.E("Cannot get product by id " + purchaseName, LogColor.Green, LogTags.Analytics);
				return;
			}

			string bankProductName;
			// Picks the store-specific ID: Android uses GPlayId, iOS uses AppStoreId, and every
			// other platform, such as the editor, falls back to Id. The same name is reused for
			// the bundle parameter below.
			switch (UnityEngine.Application.platform)
			{
					case UnityEngine.RuntimePlatform.Android:
						bankProductName = bankProduct.GPlayId;
						break;
					case UnityEngine.RuntimePlatform.IPhonePlayer:
						bankProductName = bankProduct.AppStoreId;
						break;
					default:
						bankProductName = bankProduct.Id;
						break;
			}
			// Reports the dollar price rather than purchasePrice, always as "USD", rounded to two
			// decimals: 4.989 becomes 4.99.
			DevToDev.Analytics.RealPayment(paymentId, (float)Math.Round((float)absolutePriceInDollar, 2), bankProductName, "USD");
			// The log line shows the local price and currency, which can differ from the values
			// sent just above.
			DebugLogger.D(string.Format("DevToDev - RealPayment : {0} / {1} / {2} / {3}", paymentId, (float)Math.Round((float)purchasePrice, 2), bankProductName, currencyISOCode), LogColor.White, LogTags.Analytics);
			var devToDevRevParams = new DevToDevParamsWrapper()
				.AddVersion()
				.AddCDNRevision(_cdnManager)
				.AddIncreasedCurrentLevel(_playerManager)
				.AddABData(_abTestManager, _lastLevelResultManager)
				.AddPurchaseSequenceNumber(_bankManager)
				.AddPurchaseBundle(bankProductName)
				.AddCrownAvailability(_crownRushManager)
				.AddCrownLevel(_crownRushManager)
			  	.AddPreviousLocation(_bankManager, _match2AnalyticsManager)
				.AddMap(_gameStateManager)
				.AddHillClimbData(_hillClimbManager);
            
			// The last played level is added only while the game state is Game.
			if (_gameStateManager.Current == GameState.Game)
			{
				devToDevRevParams.AddLastPlayedLevel(_playerManager);
			}

			SendEvent("Purchases", devToDevRevParams.EventParams);
		}

		public void PushAvailable()
		{
			// Stored as the strings "On" or "Off", unlike the booleans used for the sound
			// settings.
			var pushAvailable = _settings.Notifications ? "On" : "Off";

			DevToDev.Analytics.ActiveUser.SetUserData("PushAvailable", pushAvailable);
		}

		public static void SoundOn(bool state)
		{
			DevToDev.Analytics.ActiveUser.SetUserData("Sound_on", state);
		}

		public static void SFXOn(bool state)
		{
			DevToDev.Analytics.ActiveUser.SetUserData("SFX_on", state);
		}

		private static void SetReferralSource()
		{
			// Source and campaign are fixed strings, not read from any received campaign data.
			var referral = new Dictionary<ReferralProperty, string>
            {
                { ReferralProperty.Source, "Chanel" },
                { ReferralProperty.Campaign, "Campaign" }

            };
			DevToDev.Analytics.Referral(referral);
		}

		public void Deinit() { }

		public void SendEvent(string eventName, DevToDevCustomParams eventParams)
		{
			DevToDev.Analytics.CustomEvent(eventName, eventParams.Params);
		}
	}
}
