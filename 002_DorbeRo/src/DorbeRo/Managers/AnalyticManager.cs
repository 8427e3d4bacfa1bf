/*
 * Routes game analytics to several backends from one place. Init hooks application focus, window
 * openings and the Firebase campaign-name event, then turns reporting on and tracks an app launch.
 * Payments fan out to every revenue sink, level progress goes to AppsFlyer and Facebook, and most
 * gameplay, ad, login and clan events are forwarded unchanged to the BO manager. Methods that
 * check IsEnabled drop their event until Init has run, because Init is the only place that sets
 * it.
 */
using System.Collections.Generic;
using Base.Managers;
using DefaultNamespace;
using Injection;
using MVC.Applications;
using Traveling.UI.Windows;
using Traveling.UI.Windows.Postcards.Common;
using UnityEngine.Purchasing;
using DorbeRo.Constants;
using DorbeRo.Managers.GuruTraff;
using DorbeRo.Traveling.Managers.ClanManager;
using DorbeRo.Traveling.Managers.Ads;
using DorbeRo.Traveling.Managers.Analytic;
using DorbeRo.Traveling.Managers.Player;
using DorbeRo.Traveling.Managers.Purchasing.Common;
using DorbeRo.Traveling.UI.Windows.Chests.Star;
using DorbeRo.UI.WindowsBase;
using DorbeRo.VO;
using DorbeRo.Traveling.Managers.Starter;
using CustomDebugLogger;

namespace DorbeRo.Managers
{
	using RewardItem = global::DorbeRo.VO.RewardItem;
	public class AnalyticManager : IAnalyticManager
	{
		[Inject]
		private IGuruTraffAnalyticManager _guruTraffAnalyticManager;
		
		[Inject]
		private IFireBaseAnalyticManager _fireBaseAnalyticManager;

		[Inject]
		private IBOAnalyticManager _boAnalyticManager;

		[Inject]
		private IAFAnalyticManager _iafAnalyticManager;
		
		[Inject]
		private IDTDAnalyticManager _dtdAnalytic; 
		
		[Inject]
		private IFBAnalyticsManager _fbAnalytics;

		[Inject]
		private IWindowsManager _windowsManager;
		
		[Inject] 
		private IPlayerManager _playerManager;
		
		[Inject]
		private IBankManager _bankManager;
		
		[Inject]
		private IApplication _application;
		
		[Inject]
		private IPromoPackManager _promoPackManager;
		
		[Inject]
		private IMatch2AnalyticsManager _match2AnalyticsManager;

		[Inject]
		private IClanManager _clanManager;
		
		private bool IsEnabled { get; set; }

		public void Init()
		{
			// Subscriptions are added on each Init call, so Init is meant to run once; a second
			// call would register each handler again and double every focus and window report.
			_application.FOCUS += OnFocusChange;
			_windowsManager.OPEN +=  OnWindowOpen;
			_fireBaseAnalyticManager.compaignNameRecieved += CampaignNameReceived;
			// Must be set before StartSession, whose IsEnabled guard would otherwise return early
			// and no app launch would be tracked.
			IsEnabled = true;
			StartSession();
		}

		/// <summary>
		/// Runs when Firebase reports the campaign and reads UtmCampaign at that moment, so BO only
		/// learns the campaign after this event fires.
		/// </summary>
		private void CampaignNameReceived()
		{
			_boAnalyticManager.SetCampaign(_fireBaseAnalyticManager.UtmCampaign);
		}
		
		/// <summary>
		/// Reports window openings to BO under a name chosen per window. Plain windows use their
		/// enum name, some take the name from the window data or another manager, and any WindowId
		/// not listed here is not reported.
		/// </summary>
		private void OnWindowOpen(WindowId windowId, WindowData windowData)
		{
			switch (windowId)
			{
				case WindowId.STAR_CHEST:
				case WindowId.TREASURE_CHEST:
				case WindowId.CROWN_RUSH:
				case WindowId.BUY_BOOSTER:
				case WindowId.BANK:
				case WindowId.CHANGE_EPISODE:
				case WindowId.POSTCARD_STORAGE:
				case WindowId.MORE_LIVES:
				case WindowId.HILL_CLIMB_RULES:
				case WindowId.MORE_HILL_CLIMB_LIVES:
				case WindowId.DAILY_BONUS:
				case WindowId.SYSTEM_REWARD:
				case WindowId.WHEEL_OF_FORTUNE:
				case WindowId.SETTINGS:
					_boAnalyticManager.WindowOpen(windowId.ToString(), string.Empty);
					break;
				case WindowId.POSTCARD_DETAILS:
					// Casts windowData to PostcardDetailsWindowData, which throws
					// InvalidCastException if other data arrives with this id; the postcard's
					// Meta.Id goes as the second argument.
					_boAnalyticManager.WindowOpen(windowId.ToString(), ((global::Traveling.UI.Windows.PostcardDetailsWindowData) windowData).Meta.Id);
					break;
				case WindowId.CONFIRMATION:
					var confirmationWindow = (ConfirmationWindowData) windowData;
					var type = confirmationWindow.WindowType;
					
					// Stays empty for any ConfirmationWindowType not matched below, and the check
					// after the switch then skips reporting; e.g. a Success window is sent as
					// SUCCESSFUL_PURCHASE, while an unlisted type sends nothing.
					string windowName = string.Empty;
					switch (type)
					{
						case ConfirmationWindowType.NoInternetConnection:
							windowName = "NO_INTERNET";
							break;
						case ConfirmationWindowType.Success:
							windowName = "SUCCESSFUL_PURCHASE";
							break;
						case ConfirmationWindowType.Failed:
							windowName = "FAILED_PURCHASE";
							break;
						case ConfirmationWindowType.ForceUpdate:
							windowName = "FORCE_UPDATE";
							break;
						case ConfirmationWindowType.ForceUpdateReward:
							windowName = "FORCE_UPDATE_REWARD";
							break;
					}

					if (!string.IsNullOrEmpty(windowName))
					{
						_boAnalyticManager.WindowOpen(windowName, string.Empty);
					}
					
					break;
				case WindowId.STARTER_PACK:
				case WindowId.PROMO_PACK:
					// Both pack windows ignore windowData and report the title of the pack the
					// promo pack manager currently holds; with no pack nothing is sent.
					global::Traveling.Managers.Purchasing.Common.BankProductItem bankProduct = _promoPackManager.Pack;
					
					if (bankProduct != null)
					{
						_boAnalyticManager.WindowOpen(bankProduct.Title, string.Empty);
					}
					
					break;
				case WindowId.CLANS:
					// Clan windows are named by the clan manager's analytic title rather than by
					// the WindowId.
					_boAnalyticManager.WindowOpen(_clanManager.ClanWindowTitleForAnalytic, string.Empty);
					break;
			}
		}

		/// <summary>
		/// Called from Init after IsEnabled is set; sends the AppsFlyer launch event and writes a
		/// debug log line tagged AF.
		/// </summary>
		private void StartSession()
		{
			if(!IsEnabled)
				return;
			
			_iafAnalyticManager.TrackAppLaunch();
			DebugLogger.D("StartSession", LogColor.Default, LogTags.AF);
		}

		/// <summary>
		/// Fans one real-money purchase out to DTD, AppsFlyer, Facebook, GuruTraff and BO.
		/// AppsFlyer gets the local price in currencyISOCode, narrowed from decimal to float, while
		/// Facebook gets absolutePriceInDollar labeled USD; e.g. a purchase priced 99 in local
		/// currency and worth 1.29 dollars reports 99 to AppsFlyer and 1.29 USD to Facebook.
		/// Quantity is always the string "1", and the deposit sequence number is read from the bank
		/// manager at call time.
		/// </summary>
		public void RealPayment(string paymentId, decimal purchasePrice, double absolutePriceInDollar, string purchaseName, string currencyISOCode, Locations location, PurchaseEventArgs eventArgs = null)
		{
			if (!IsEnabled)
				return;

			_dtdAnalytic.RealPayment(paymentId, purchasePrice, absolutePriceInDollar, purchaseName, currencyISOCode);
			_iafAnalyticManager.Payment(currencyISOCode, (float)purchasePrice, "1", paymentId);
			_iafAnalyticManager.Deposit(currencyISOCode, (float) purchasePrice, _bankManager.PurchaseSequenceNumber);
			_fbAnalytics.Payment(purchaseName, CommonConstants.CurrencyUSD, (float) absolutePriceInDollar,"1", paymentId);
			_fbAnalytics.Deposit(purchaseName, paymentId, CommonConstants.CurrencyUSD, (float) absolutePriceInDollar, "1", _bankManager.PurchaseSequenceNumber);
			// eventArgs defaults to null and is passed on as given, so callers without store event
			// data send null to GuruTraff.
			_guruTraffAnalyticManager.Purchase(eventArgs);
			_boAnalyticManager.RealPayment(paymentId, purchasePrice, absolutePriceInDollar, purchaseName, currencyISOCode, location);
		}

		/// <summary>
		/// A completed level is reported to AppsFlyer and Facebook through their CompleteTutorial
		/// events, with the level number passed as given.
		/// </summary>
		public void LevelCompleted(int level)
		{
			if (!IsEnabled)
				return;
			
			_iafAnalyticManager.CompleteTutorial(level);
			_fbAnalytics.CompleteTutorial(level);
		}

		public void LoadingStage(string sceneName)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.LoadingStage(sceneName);
		}

		/// <summary>
		/// Takes no level argument: the number sent is the player manager's VisibleLevel at call
		/// time, and BO is told that a level started.
		/// </summary>
		public void LevelReached()
		{
			if (!IsEnabled)
				return;
			
			_iafAnalyticManager.ReachedLevel(_playerManager.VisibleLevel);
			_fbAnalytics.ReachedLevel(_playerManager.VisibleLevel);
			_boAnalyticManager.LevelStart();
		}

		/// <summary>
		/// Bound to application focus in Init. Gaining focus starts a DTD session and sends
		/// Facebook the retention day built from the player's install day; losing focus first asks
		/// Match2 analytics to report the level end time, then closes the DTD session.
		/// </summary>
		private void OnFocusChange(bool hasFocus)
		{
			if (!IsEnabled)
				return;
			
			if (hasFocus)
			{
				_dtdAnalytic.StartSession();
				_fbAnalytics.RetentionDay(_playerManager.DayInstall);	
			}
			else
			{
				_match2AnalyticsManager.ReportLevelEndTime();
				_dtdAnalytic.EndSession();
			}
		}

		public void RewardCollect(List<RewardItem> reward, Locations location)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.RewardCollect(reward, location);
		}

		public void LevelUp()
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.LevelUp();
		}

		public void EventAvailable(string name)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.EventAvailable(name);
		}

		public void InAppPurchase(string purchaseId, int purchaseAmount, int purchasePrice)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.InAppPurchase(purchaseId, purchaseAmount, purchasePrice);
		}

		public void StarChestReady()
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.StarChestReady();
		}

		public void FacebookLoginStart(string windowName)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.FacebookLoginStart(windowName);
		}

		public void FacebookLoginFail(string errorId, bool wasCanceled, string windowName)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.FacebookLoginFail(errorId, wasCanceled, windowName);
		}

		public void FacebookLoginComplete(string windowName)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.FacebookLoginComplete(windowName);
		}

		public void IconTap(string iconName, int timeLeft)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.IconTap(iconName, timeLeft);
		}

		public void LocationOpen(string locationName)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.LocationOpen(locationName);
		}

		public void FacebookAutoConnect()
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.FacebookAutoConnect();
		}

		public void InformationPointTap(string id, string location)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.InformationPointTap(id, location);
		}

		public void InformationPointOpen(string id, string location)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.InformationPointOpen(id, location);
		}

		/// <summary>
		/// Forwards to the BO method named LevelAttempts.
		/// </summary>
		public void LevelAttempt()
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.LevelAttempts();
		}

		public void LevelEnd(LevelEndResult result)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.LevelEnd(result);
		}

		public void OutOfMovesPopUpOpen()
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.OutOfMovesPopUpOpen();
		}

		public void BoosterSpend(Enums.GeneralItemId typeItem, int amount)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.BoosterSpend(typeItem, amount);
		}

		public void AdsAvailable(AdsProviderId provider)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.AdsAvailable(provider);
		}

		public void AdsStarted(AdsProviderId provider, AdsPlacementId placementId)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.AdsStarted(provider, placementId);
		}

		public void TutorialStarted(int tutorialIndex)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.TutorialStarted(tutorialIndex);
		}

		/// <summary>
		/// The HC methods parallel the level-start, level-end and out-of-moves reports above but go
		/// to their own BO events.
		/// </summary>
		public void HCLevelStart()
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.HCLevelStart();
		}

		public void HCLevelEnd(LevelEndResult result)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.HCLevelEnd(result);
		}

		public void HCOutOfMovesWindowOpen()
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.HCOutOfMovesWindowOpen();
		}

		public void PromoAvailable(string promoName)
		{
			if (!IsEnabled)
				return;
			
			_boAnalyticManager.PromoAvailable(promoName);
		}
		
		/// <summary>
		/// The clan methods from here on forward to BO without an IsEnabled check, so they report
		/// even before Init has run.
		/// </summary>
		public void ClanSystemLifeAsk(int teamId, int members)
		{
			_boAnalyticManager.ClanSystemLifeAsk(teamId, members);
		}
		
		public void ClanSystemLifeSend(int teamId, int members)
		{
			_boAnalyticManager.ClanSystemLifeSend(teamId, members);
		}
		
		public void ClanSystemLifeUse()
		{
			_boAnalyticManager.ClanSystemLifeUse();
		}
		
		public void ClanSystemLifeAskAvailable(int teamId)
		{
			_boAnalyticManager.ClanSystemLifeAskAvailable(teamId);
		}
		
		public void ClanSystemCreateTeam(int teamId, int gold, int members,  int necessaryLevel, string teamName, string teamType)
		{
			_boAnalyticManager.ClanSystemCreateTeam(teamId, gold, members, necessaryLevel, teamName, teamType);
		}
		
		public void ClanSystemJoinTeam(int teamId, int teamStars, int members)
		{
			_boAnalyticManager.ClanSystemJoinTeam(teamId, teamStars, members);
		}
		
		public void ClanSystemRequestToJoin(int teamId, int teamStars, string teamType, int members)
		{
			_boAnalyticManager.ClanSystemRequestToJoin(teamId, teamStars, teamType, members);
		}
		
		public void ClanSystemPrivatJoin(int teamId, int teamStars, string teamType, int members, int acception)
		{
			_boAnalyticManager.ClanSystemPrivatJoin(teamId, teamStars, teamType, members, acception);
		}
		
		public void ClanSystemLeaveTeam(int teamId, int teamStars, string teamType, int excludeType, int members)
		{
			_boAnalyticManager.ClanSystemLeaveTeam(teamId, teamStars, teamType, excludeType, members);
		}

		public void ClanSystemRewardCollect(int goldAmount)
		{
			_boAnalyticManager.ClanSystemRewardCollect(goldAmount);
		}
		
		/// <summary>
		/// Sends the given title through BO's generic WindowOpen with an empty second argument, the
		/// same call OnWindowOpen uses.
		/// </summary>
		public void ClanSystemWindowOpen(string windowTitle)
		{
			_boAnalyticManager.WindowOpen(windowTitle, string.Empty);
		}
	}
}
