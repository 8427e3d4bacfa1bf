/*
 * Turns game events into analytics events for the BackOffice SDK, plus currency accruals for
 * DevToDev when rewards are collected. Most public methods build a fresh BackOfficeParamsWrapper
 * through a fluent chain of Add* calls, each pulling a current value from an injected manager,
 * then pass the finished parameter set to SendEvent under a fixed event name. Because values are
 * read when the method runs, every event reflects game state at the moment it is reported. Init
 * has to run after injection has filled the fields, since it reads the player id. Two paths also
 * change shared state: RealPayment adds revenue to the level-attempt mediator, and LevelAttempts
 * sends a snapshot of that mediator and then resets the attempt counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackOfficeSDK;
using CustomDebugLogger;
using DefaultNamespace;
using Match2;
using Base.Managers;
using DorbeRo.Enums;
using DorbeRo.Managers.BO;
using DorbeRo.Managers.Purchasing;
using DorbeRo.VO;
using Injection;
using MVC;
using Traveling.HillClimb;
using Traveling.Managers.Map;
using Traveling.Managers.Purchasing.Common;
using DorbeRo.Traveling.Managers.Ads;
using AdsProvider = DorbeRo.Traveling.Managers.Ads.AdsProviderId;
using AdsPlacement = DorbeRo.Traveling.Managers.Ads.AdsPlacementId;
using UnityEngine;
using BOParams = DorbeRo.Managers.BO.BackOfficeParamsWrapper;

namespace DorbeRo.Managers
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    /// <summary>
    /// Stateless apart from its injected dependencies: each call builds its own parameter object,
    /// so concurrent or repeated calls do not share parameter data.
    /// </summary>
    public class BOAnalyticManager : IBOAnalyticManager
    {
        /// <summary>
        /// Application id passed to the SDK's AppOpen call from Init.
        /// </summary>
        private const string BACKOFFICE_APP_ID = "TravelingBlast";

        /// <summary>
        /// Each manager below is a read-only data source for event parameters. All of them are null
        /// until the injector fills them, so no reporting method may be called before injection has
        /// completed.
        /// </summary>
        [Inject] private IMatch2AnalyticsManager _match2AnalyticsManager;
        [Inject] private ILastLevelResultManager _lastLevelResultManager;
        [Inject] private IWheelOfFortuneManager _wheelOfFortuneManager;
        [Inject] private PurchasingManager _purchasingManager;
        [Inject] private ICrownRushManager _crownRushManager;
        [Inject] private IHillClimbManager _hillClimbManager;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private IPromoPackManager _promoPackManager;
        [Inject] private IGameStateManager _gameStateManager;
        [Inject] private IABTestManager _abTestManager;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private ILivesManager _livesManager;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private IBankManager _bankManager;
        [Inject] private ICDNManager _cdnManager;
        [Inject] private IMapManager _mapManager;

        /// <summary>
        /// Left empty because dependencies arrive by field injection after construction; any logic
        /// here would see only null managers.
        /// </summary>
        public BOAnalyticManager()
        {
        }

        /// <summary>
        /// Needs injected fields, because it reads PlayerId from the player manager. It is expected
        /// to run before any other reporting call.
        /// </summary>
        public void Init()
        {
            // Turns off SDK logging before the first SDK call so AppOpen and later events run with
            // logging already disabled.
            BackOffice.LogEnable = false;
            AppOpen(BACKOFFICE_APP_ID, _playerManager.PlayerId);
        }

        /// <summary>
        /// Writes the campaign into the SDK's static TrackerId property, which is shared
        /// process-wide rather than held per instance.
        /// </summary>
        public void SetCampaign(string campaign)
        {
            BackOffice.TrackerId = campaign;
        }

        /// <summary>
        /// Named custom events in this class go through here. AppOpen, Purchase and LevelAttempt
        /// use their own dedicated SDK calls instead.
        /// </summary>
        private static void SendEvent(string eventName, CustomParams eventParams)
        {
            BackOffice.SendEvent(eventName, eventParams);
        }

        public void AppOpen(string appId, string gameUserId)
        {
            BackOffice.AppOpen(appId, gameUserId);
        }

        /// <summary>
        /// Reports a real-money purchase twice: once through the SDK's Purchase call with the
        /// dollar value, and once as a "Purchases" custom event carrying context parameters. The
        /// product must be known to the purchasing manager; otherwise nothing is sent.
        /// </summary>
        public void RealPayment(string paymentId, decimal purchasePrice, double absolutePriceInDollar, string purchaseName, string currencyISOCode, Locations location)
        {
            BankProductItem product = _purchasingManager.GetProduct(purchaseName);
            // An unknown purchaseName logs an error and returns early, so neither the SDK purchase
            // nor the custom event is sent, and Gross is not touched.
            if (product == null)
            {
                CustomDebugLogger.DebugLogger.E("Cannot get product by id " + purchaseName, LogColor.Purple, LogTags.InAppBilling);
                return;
            }

            string productId;
            // Picks the store-specific identifier so reported ids match the store that charged the
            // player. Android uses the Google Play id, iPhone uses the App Store id, and every
            // other platform, such as the editor, falls back to the product's internal Id.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    productId = product.GPlayId;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    productId = product.AppStoreId;
                    break;
                default:
                    productId = product.Id;
                    break;
            }

            // Revenue is sent as the already converted dollar amount, so the currency code is
            // fixed to "USD" rather than taken from the caller.
            BackOffice.Purchase(absolutePriceInDollar, "USD", productId, paymentId);

            // The same platform-specific productId chosen above is reused as the purchase bundle,
            // so the SDK purchase and the custom event name the product identically.
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager)
                .AddPurchaseSequenceNumber(_bankManager)
                .AddCrownAvailability(_crownRushManager)
                .AddCrownLevel(_crownRushManager)
                .AddPreviousLocation(_bankManager, _match2AnalyticsManager)
                .AddPurchaseBundle(productId)
                .AddMap(_hillClimbManager)
                .AddHillClimbData(_hillClimbManager)
                .AddLocation(_match2AnalyticsManager, location);

            // A level number is meaningful only while a level is being played. A purchase made
            // from the map or any other non-Game state reports level 0.
            int level = _gameStateManager.Current == GameState.Game ? _match2AnalyticsManager.SelectedVisibleLevel : 0;
            eventParams.AddParam("level", level);

            SendEvent("Purchases", eventParams.EventParams);

            // Adds the payment to the running Gross of the current level attempt, which
            // GenerateParamsForLevelAttempt later copies into the LevelAttempts report. For
            // example, purchases of 4.99 and 1.99 during one level accumulate to 6.98, stored as
            // float.
            if (_gameStateManager.Current == GameState.Game)
            {
                _match2AnalyticsManager.LevelAttemptInfoMediator.Gross += (float) absolutePriceInDollar;
            }
        }

        /// <summary>
        /// Reports progress through loading, with the scene name under the "LoadingStage" key and
        /// the current gold balance.
        /// </summary>
        public void LoadingStage(string sceneName)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("LoadingStage", sceneName)
                .AddGoldBalance(_inventoryManager);

            SendEvent("Loading Stage X", eventParams.EventParams);
        }

        /// <summary>
        /// Sent when a game event becomes available to the player. The event name goes under the
        /// "name" key, together with hill-climb data.
        /// </summary>
        public void EventAvailable(string name)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("name", name)
                .AddHillClimbData(_hillClimbManager);

            SendEvent("EventAvailable", eventParams.EventParams);
        }

        /// <summary>
        /// Unlike RealPayment, this makes no SDK Purchase call and does not add to Gross. It only
        /// sends the given id, amount and price as a custom event with the usual context.
        /// </summary>
        public void InAppPurchase(string purchaseId, int purchaseAmount, int purchasePrice)
        {
            BOParams eventParams = new BOParams()
                .AddParam("purchaseId", purchaseId)
                .AddParam("purchaseAmount", purchaseAmount)
                .AddParam("purchasePrice ", purchasePrice)
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager)
                .AddMap(_hillClimbManager)
                .AddHillClimbData(_hillClimbManager);

            SendEvent("InAppPurchase", eventParams.EventParams);
        }

        /// <summary>
        /// location must be non-null, because Equals is called on it directly. The comparison is
        /// ordinal and case-sensitive against the enum member name of WindowId.CROWN_RUSH.
        /// </summary>
        public void WindowOpen(string location, string postCardId = "")
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("name", location)
                .AddVisibleLevel(_playerManager)
                .AddMap(_hillClimbManager);

            // The real crown level is added only when the opened window is the crown-rush window.
            // Every other window reports crown_level 0, so the key is always present.
            if (location.Equals(Base.Managers.WindowId.CROWN_RUSH.ToString()))
            {
                eventParams.AddCrownLevel(_crownRushManager);
            }
            else
            {
                eventParams.AddParam("crown_level", 0);
            }

            eventParams.AddCrownAvailability(_crownRushManager);
            // A null or empty postCardId is reported as "None" so card_id always has a readable
            // value.
            eventParams.AddParam("card_id", !string.IsNullOrEmpty(postCardId) ? postCardId : "None");
            // TBEvent_ID carries the hill-climb event id only while that event is active, and
            // "None" otherwise.
            eventParams.AddParam("TBEvent_ID", _hillClimbManager.IsEventActive ? _hillClimbManager.EventId : "None");

            SendEvent("WindowOpen", eventParams.EventParams);
        }

        /// <summary>
        /// reward must be non-null, because it is enumerated. An empty list sends no accruals but
        /// still sends the RewardCollect event with zero item quantities.
        /// </summary>
        public void RewardCollect(System.Collections.Generic.List<RewardItem> reward, Locations location)
        {
            foreach (RewardItem rewardItem in reward)
            {
                // No DevToDev accrual is recorded while the game is in the HillClimb state. Each
                // item is reported as Purchased when the location is Bank, and as Earned for every
                // other location.
                if (_gameStateManager.Current != GameState.HillClimb)
                {
                    DevToDev.Analytics.CurrencyAccrual(rewardItem.Quantity, rewardItem.Id.ToString(), location == Locations.Bank ? DevToDev.AccrualType.Purchased : DevToDev.AccrualType.Earned);
                }
            }

            string locationName = location.ToString();
            // For promo-pack rewards, the generic location name is replaced with the name of the
            // pack that produced the reward.
            if (location == Locations.PromoPack)
            {
                locationName = _promoPackManager.GetPreviousPackName;
            }

            // One parameter is added per listed item id, taken from the reward list.
            // DailyBonusNumberOfUses is always sent as 0 here. The wheel parameters receive the
            // location so their helpers can decide what to report for it.
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("locationName", locationName)
                .AddVisibleLevel(_playerManager)
                .AddGoldFromReward(reward)
                .AddItemFromReward(reward, GeneralItemId.Eraser)
                .AddItemFromReward(reward, GeneralItemId.ColorMagnet)
                .AddItemFromReward(reward, GeneralItemId.RollingPin)
                .AddItemFromReward(reward, GeneralItemId.BoxOfSoda)
                .AddItemFromReward(reward, GeneralItemId.BombBooster)
                .AddItemFromReward(reward, GeneralItemId.ColorBombBooster)
                .AddItemFromReward(reward, GeneralItemId.LineBooster)
                .AddItemFromReward(reward, GeneralItemId.InfinityLives)
                .AddItemFromReward(reward, GeneralItemId.InfinityBombBooster)
                .AddItemFromReward(reward, GeneralItemId.InfinityColorBombBooster)
                .AddItemFromReward(reward, GeneralItemId.InfinityLineBooster)
                .AddParam("DailyBonusNumberOfUses", 0)
                .AddWheelType(_wheelOfFortuneManager, location)
                .AddWheelFreeAttempt(_wheelOfFortuneManager, location)
                .AddWheelPaidAttempt(_wheelOfFortuneManager, location)
                .AddMap(_hillClimbManager)
                .AddHillClimbId(_hillClimbManager)
                .AddHillClimbEventTimeLeft(_hillClimbManager);

            SendEvent("RewardCollect", eventParams.EventParams);
        }

        /// <summary>
        /// Sends the gold balance plus one parameter per embedded booster, keyed by the enum name
        /// and holding the current inventory count.
        /// </summary>
        public void LevelUp()
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager)
                .AddGoldBalance(_inventoryManager);

            // The set of reported boosters comes from the static InventoryManager.EmbeddedBoosters
            // list, so adding a booster there adds a parameter here with no change to this method.
            foreach (GeneralItemId id in InventoryManager.EmbeddedBoosters)
            {
                eventParams.AddParam(id.ToString(), _inventoryManager.Inventory[id].Count);
            }

            SendEvent("LevelUp", eventParams.EventParams);
        }

        /// <summary>
        /// The level sent here is Match2SelectedIndex + 1, turning a zero-based index into the
        /// number shown to players. For example, index 0 is reported as level 1.
        /// </summary>
        public void LevelStart()
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("level", _match2Bridge.Match2SelectedIndex + 1);

            // Crown data, the DDA color config, golden-ticket availability and infinity boosters
            // are added after the chain. Each Add* call mutates the same wrapper, so the result
            // matches chaining them.
            eventParams.AddCrownLevel(_crownRushManager);
            eventParams.AddCrownAvailability(_crownRushManager);
            eventParams.AddCurrentLevelDDAColorConfig();
            eventParams.AddGoldenTicketAvailability();
            eventParams.AddInfinityBoosters(_inventoryManager.Inventory, _livesManager);

            SendEvent("LevelStart", eventParams.EventParams);
        }

        /// <summary>
        /// Minimal event with only the shared context parameters.
        /// </summary>
        public void StarChestReady()
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager);

            SendEvent("StarChestReady", eventParams.EventParams);
        }

        /// <summary>
        /// The three Facebook login events share the same context fields plus the window where
        /// login was triggered, so they can be matched per window.
        /// </summary>
        public void FacebookLoginStart(string windowName)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager)
                .AddWindow(windowName)
                .AddMap(_hillClimbManager);

            SendEvent("FacebookLoginStart", eventParams.EventParams);
        }

        /// <summary>
        /// A null or empty error id becomes "None", and the cancel flag is sent as 1 or 0 rather
        /// than as a bool.
        /// </summary>
        public void FacebookLoginFail(string errorId, bool wasCanceled, string windowName)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager)
                .AddWindow(windowName)
                .AddParam("error", !string.IsNullOrEmpty(errorId) ? errorId : "None")
                .AddParam("cancel", wasCanceled ? 1 : 0)
                .AddMap(_hillClimbManager);

            SendEvent("FacebookLoginFail", eventParams.EventParams);
        }

        public void FacebookLoginComplete(string windowName)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager)
                .AddWindow(windowName)
                .AddMap(_hillClimbManager);

            SendEvent("FacebookLoginComplete", eventParams.EventParams);
        }

        /// <summary>
        /// Sent with context only; no window is attached, unlike the manual login events.
        /// </summary>
        public void FacebookAutoConnect()
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddVisibleLevel(_playerManager);

            SendEvent("FacebookAutoConnect", eventParams.EventParams);
        }

        /// <summary>
        /// Only taps on the hill-climb icon are reported. Any other icon name returns before
        /// anything is built. The comparison is against the enum member name of
        /// Locations.HillClimb.
        /// </summary>
        public void IconTap(string iconName, int timeLeft)
        {
            if (iconName != Locations.HillClimb.ToString())
            {
                return;
            }

            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("IconName", iconName)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddHillClimbId(_hillClimbManager)
                .AddParam("TimeLeft", timeLeft);

            SendEvent("IconTap", eventParams.EventParams);
        }

        /// <summary>
        /// The location name goes under the same "name" key that WindowOpen and EventAvailable use.
        /// </summary>
        public void LocationOpen(string locationName)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("name", locationName)
                .AddVisibleLevel(_playerManager);

            SendEvent("LocationOpen", eventParams.EventParams);
        }

        /// <summary>
        /// Tap and open of an information point carry identical parameters and differ only in the
        /// event name sent.
        /// </summary>
        public void InformationPointTap(string id, string location)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("PointId", id)
                .AddParam("locationName", location);

            SendEvent("InformmationPointTap", eventParams.EventParams);
        }

        /// <summary>
        /// Same parameter set as InformationPointTap, so both events can be joined on PointId and
        /// locationName.
        /// </summary>
        public void InformationPointOpen(string id, string location)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("PointId", id)
                .AddParam("locationName", location);

            SendEvent("InformmationPointOpen", eventParams.EventParams);
        }

        /// <summary>
        /// Sends one LevelAttempt record through the SDK's dedicated call, then resets the attempt
        /// counters. The reset must come last, because GenerateParamsForLevelAttempt reads those
        /// counters. Resetting first would report an emptied attempt.
        /// </summary>
        public void LevelAttempts()
        {
            LevelAttemptInfo eventParams = GenerateParamsForLevelAttempt();
            
            var levelDate = eventParams.LevelVerDate;
            // Rebuilding the DateTime from year, month and day drops the time of day, so a 14:30
            // timestamp becomes 00:00 of the same date before it reaches the SDK.
            DateTime backOfficeLevelVerDate = new DateTime(levelDate.Year, levelDate.Month, levelDate.Day);
            eventParams.LevelVerDate = backOfficeLevelVerDate;
            
            BackOffice.LevelAttempt(eventParams);
            _match2AnalyticsManager.ResetLevelAttempts();
        }

        /// <summary>
        /// Collects the level-attempt snapshot from the analytics, level-result, crown, hill-climb,
        /// bank, CDN and A/B managers into one LevelAttemptInfo. It only reads state and changes
        /// nothing.
        /// </summary>
        private LevelAttemptInfo GenerateParamsForLevelAttempt()
        {
            LevelAttemptInfo eventParams = new LevelAttemptInfo()
            {
                BundleVersion = _cdnManager.CDNRevision
            };

            // The A/B group is "Id_Group" only when an active test exists and has loaded. For
            // example, a loaded test with Id 7 and Group "B" gives "7_B"; a missing or unloaded
            // test gives "None".
            if (_abTestManager.ActiveABTest != null && _abTestManager.ActiveABTest.WasLoaded)
            {
                eventParams.ABGroup = _abTestManager.ActiveABTest.Id + "_" + _abTestManager.ActiveABTest.Group;
            }
            else
            {
                eventParams.ABGroup = "None";
            }

            eventParams.IsTutorial = _match2AnalyticsManager.WasTutorialOnLevel;
            // TypeId separates the two game modes: 2 for a hill-climb level, 1 for a regular one.
            eventParams.TypeId = _hillClimbManager.IsHillClimbGame ? 2 : 1;
            eventParams.LevelNumber = _lastLevelResultManager.LevelFromOne;
            eventParams.Goal1 = _match2AnalyticsManager.LevelAttemptInfoMediator.Goal1;
            eventParams.Goal2 = _match2AnalyticsManager.LevelAttemptInfoMediator.Goal2;
            eventParams.Goal3 = _match2AnalyticsManager.LevelAttemptInfoMediator.Goal3;
            eventParams.Goal4 = _match2AnalyticsManager.LevelAttemptInfoMediator.Goal4;
            eventParams.TilesRec1 = _match2AnalyticsManager.LevelAttemptInfoMediator.TilesRec1;
            eventParams.TilesRec2 = _match2AnalyticsManager.LevelAttemptInfoMediator.TilesRec2;
            eventParams.TilesRec3 = _match2AnalyticsManager.LevelAttemptInfoMediator.TilesRec3;
            eventParams.TilesRec4 = _match2AnalyticsManager.LevelAttemptInfoMediator.TilesRec4;
            eventParams.StepsLim = _match2AnalyticsManager.StartMoves;
            eventParams.Completed = _lastLevelResultManager.IsLevelComplete;
            eventParams.AddSteps = _match2AnalyticsManager.UsedStep5;
            eventParams.BoostsOnLvl = _match2AnalyticsManager.LevelAttemptInfoMediator.BoostsOnLvl;
            eventParams.BoostsBeforeLvl = _match2AnalyticsManager.LevelAttemptInfoMediator.BoostsBeforeLvl;
            eventParams.UnusedSteps = _match2AnalyticsManager.MovesLeft;
            eventParams.GoldValue = _match2AnalyticsManager.LevelAttemptInfoMediator.GoldValue;
            eventParams.CoinsSpent = _match2AnalyticsManager.LevelAttemptInfoMediator.CoinsSpent;
            eventParams.NewDepositor = _match2AnalyticsManager.LevelAttemptInfoMediator.NewDepositor;
            eventParams.Gross = _match2AnalyticsManager.LevelAttemptInfoMediator.Gross;
            // Crown is the previous crown-rush level only when crown rush is active and the level
            // is not a hill-climb game; otherwise it is 0.
            eventParams.Crown = _crownRushManager.IsActive && !_hillClimbManager.IsHillClimbGame ? _crownRushManager.PreviousLevel : 0;
            // The player counts as a depositor once at least one real purchase has been numbered,
            // meaning PurchaseSequenceNumber is above 0.
            eventParams.IsDepositorClient = _bankManager.PurchaseSequenceNumber > 0;

            // With level file metadata, its version and date (truncated to midnight) are used.
            // Without it, version 1 and a fixed default date are reported, so both fields are
            // always filled.
            if (_match2AnalyticsManager.FileChangeData != null)
            {
                eventParams.LevelVer = _match2AnalyticsManager.FileChangeData.Version;
                
                DateTime date = _match2AnalyticsManager.FileChangeData.Date;
                DateTime backOfficeLevelVerDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
                eventParams.LevelVerDate = backOfficeLevelVerDate;
            }
            else
            {
                eventParams.LevelVer = 1;
                eventParams.LevelVerDate = new DateTime(2018, 7, 31, 0, 0, 0, 0);
            }

            return eventParams;
        }

        /// <summary>
        /// Sends the regular-mode end-of-level event. Hill-climb levels use HCLevelEnd, which sends
        /// a different parameter set.
        /// </summary>
        public void LevelEnd(LevelEndResult result)
        {
            SendEvent("LevelEnd", GenerateParamsForLevelEnd(result).EventParams);
        }

        /// <summary>
        /// Builds the LevelEnd parameters in one wrapper. Stars and Score are reported only for
        /// LevelEndResult.Complete and are 0 for every other result.
        /// </summary>
        private BOParams GenerateParamsForLevelEnd(LevelEndResult result)
        {
            // The abilities-used dictionary is read once and shared by all seven booster lookups
            // below, so they all come from the same snapshot.
            var abilitiesUsed = _match2AnalyticsManager.AbilitiesUsed;
            var eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("Result", result.ToString())
                .AddLastPlayedLevel(_lastLevelResultManager)
                .AddPreviousCrownLevel(_crownRushManager, _hillClimbManager)
                .AddCrownAvailability(_crownRushManager)
                .AddParam("attempt", _lastLevelResultManager.Attempts)
                .AddCloseness(_match2AnalyticsManager)
                .AddParam("ExtraMoves", _match2AnalyticsManager.UsedStep5)
                .AddParam("LevelAbility", _match2AnalyticsManager.LevelAbilitiesCollected)
                .AddParam("movesUsed", BOParams.GetMovesUsed(_match2AnalyticsManager))
                .AddParam("starsNumber", result == LevelEndResult.Complete ? _lastLevelResultManager.StarsInThisTry : 0)
                .AddParam("Score", result == LevelEndResult.Complete ? _lastLevelResultManager.Score : 0)
                .AddParam("goldSpend", _match2AnalyticsManager.LevelAttemptInfoMediator.CoinsSpent)
                .AddParam("SkipAnimation", _match2AnalyticsManager.IsAnimationSkipped ? 1 : 0);

            // Each call adds the used count of one booster id, looked up in the dictionary
            // snapshot.
            eventParams
                .AddUsedBoosterFromDict(GeneralItemId.LineBooster, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.BombBooster, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.ColorBombBooster, abilitiesUsed);

            eventParams
                .AddUsedBoosterFromDict(GeneralItemId.Eraser, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.ColorMagnet, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.RollingPin, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.BoxOfSoda, abilitiesUsed);

            // The location and episode name are resolved from the last played level through the
            // map manager.
            eventParams.AddLocationEpisodeName(_mapManager, _lastLevelResultManager.Level);
            // Duration is the difference between the analytics manager's end and start times, in
            // whatever unit those values use.
            eventParams.AddParam("duration", _match2AnalyticsManager.LevelEndTime - _match2AnalyticsManager.LevelStartTime);
            
            eventParams.AddInfinityBoosters(_inventoryManager.Inventory, _livesManager);

            // The generated power-up data comes from the static Match2Events, not from an injected
            // manager.
            eventParams.AddParam("powerUpUsed", Match2Events.GeneratedPowerUps);

            eventParams.AddCurrentLevelDDAColorConfig();

            // The flag tells the helper whether the level was completed, which it uses when
            // reporting the golden-ticket count.
            eventParams.AddGoldenTicketsCount(result == LevelEndResult.Complete);

            return eventParams;
        }

        /// <summary>
        /// Reported under the event name "OutOfMovesWindowOpen". The level comes from LevelFromOne
        /// here rather than from Match2SelectedIndex.
        /// </summary>
        public void OutOfMovesPopUpOpen()
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddOutOfMovesSequenceNumber(_match2AnalyticsManager)
                .AddParam("level", _lastLevelResultManager.LevelFromOne)
                .AddParam("attempts", _lastLevelResultManager.Attempts)
                .AddCrownLevel(_crownRushManager)
                .AddCrownAvailability(_crownRushManager)
                .AddCloseness(_match2AnalyticsManager)
                .AddCurrentLevelDDAColorConfig();

            SendEvent("OutOfMovesWindowOpen", eventParams.EventParams);
        }

        /// <summary>
        /// Reports a booster spend with its name, amount and level. The level is
        /// Match2SelectedIndex + 1, as in LevelStart.
        /// </summary>
        public void BoosterSpend(GeneralItemId typeItem, int amount)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddParam("name", typeItem.ToString())
                .AddParam("amount", amount)
                .AddParam("level", _match2Bridge.Match2SelectedIndex + 1)
                .AddMap(_hillClimbManager)
                .AddHillClimbData(_hillClimbManager);

            // The spent booster's inventory model supplies its remaining unlimited time in seconds
            // under the "Time" key.
            BoosterModel model = _inventoryManager.Inventory[typeItem];
            eventParams.AddParam("Time", model.UnlimitedTimeSec);

            eventParams.AddCurrentLevelDDAColorConfig();
            SendEvent("BoostersSpend", eventParams.EventParams);
        }

        /// <summary>
        /// Ad events carry no A/B data, only paying status, CDN revision, visible level and the ad
        /// network name.
        /// </summary>
        public void AdsAvailable(AdsProvider provider)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("AdNetwork", provider.ToString());

            SendEvent("AdsAvailable", eventParams.EventParams);
        }

        /// <summary>
        /// The provider and placement are sent as their enum names.
        /// </summary>
        public void AdsStarted(AdsProvider provider, AdsPlacement placementId)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("AdNetwork", provider.ToString())
                .AddParam("AdPlacement", placementId.ToString());

            SendEvent("AdsStarted", eventParams.EventParams);
        }

        /// <summary>
        /// This event omits the paying-player flag, unlike most others.
        /// </summary>
        public void PromoAvailable(string promoName)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("PromoName", promoName);

            SendEvent("PromoAvailable", eventParams.EventParams);
        }

        /// <summary>
        /// Tutorial progress is sent under the event name "Tutorials", with the index under
        /// "TutorialState".
        /// </summary>
        public void TutorialStarted(int tutorialIndex)
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddParam("TutorialState", tutorialIndex);

            SendEvent("Tutorials", eventParams.EventParams);
        }

        /// <summary>
        /// The player's visible level goes under "user_level", alongside hill-climb id, level and
        /// remaining event time.
        /// </summary>
        public void HCLevelStart()
        {
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddParam("user_level", _playerManager.VisibleLevel)
                .AddHillClimbId(_hillClimbManager)
                .AddHillClimbLevel(_hillClimbManager)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddHillClimbEventTimeLeft(_hillClimbManager);

            SendEvent("HCLevelStart", eventParams.EventParams);
        }

        /// <summary>
        /// Hill-climb counterpart of LevelEnd. It adds hill-climb try data, id and time left, but
        /// no stars, score or crown data. It passes null where LevelEnd passes the lives manager to
        /// AddInfinityBoosters.
        /// </summary>
        public void HCLevelEnd(LevelEndResult result)
        {
            var abilitiesUsed = _match2AnalyticsManager.AbilitiesUsed;
            BOParams eventParams = new BOParams()
                .AddPayingPlayer(_bankManager)
                .AddCDNRevision(_cdnManager)
                .AddParam("Result", result.ToString())
                .AddLastPlayedLevel(_lastLevelResultManager)
                .AddHillClimbEventTryData(_hillClimbManager)
                .AddCloseness(_match2AnalyticsManager)
                .AddParam("ExtraMoves", _match2AnalyticsManager.UsedStep5)
                .AddParam("LevelAbility", _match2AnalyticsManager.LevelAbilitiesCollected)
                .AddParam("movesUsed", BOParams.GetMovesUsed(_match2AnalyticsManager))
                .AddHillClimbId(_hillClimbManager)
                .AddParam("goldSpend", _match2AnalyticsManager.LevelAttemptInfoMediator.CoinsSpent)
                .AddUsedBoosterFromDict(GeneralItemId.LineBooster, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.ColorBombBooster, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.BombBooster, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.BoxOfSoda, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.ColorMagnet, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.Eraser, abilitiesUsed)
                .AddUsedBoosterFromDict(GeneralItemId.RollingPin, abilitiesUsed)
                .AddParam("duration", _match2AnalyticsManager.LevelEndTime - _match2AnalyticsManager.LevelStartTime)
                .AddInfinityBoosters(_inventoryManager.Inventory, null)
                .AddParam("powerUpUsed", Match2Events.GeneratedPowerUps)
                .AddParam("SkipAnimation", _match2AnalyticsManager.IsAnimationSkipped ? 1 : 0)
                .AddABData(_abTestManager, _lastLevelResultManager)
                .AddHillClimbEventTimeLeft(_hillClimbManager);

            SendEvent("HCLevelEnd", eventParams.EventParams);
        }

        /// <summary>
        /// This event carries no paying-player flag and no A/B data, only CDN revision and
        /// hill-climb and out-of-moves context.
        /// </summary>
        public void HCOutOfMovesWindowOpen()
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddHillClimbLevel(_hillClimbManager)
                .AddOutOfMovesSequenceNumber(_match2AnalyticsManager)
                .AddHillClimbId(_hillClimbManager)
                .AddHillClimbEventTryData(_hillClimbManager)
                .AddCloseness(_match2AnalyticsManager)
                .AddHillClimbEventTimeLeft(_hillClimbManager);

            SendEvent("HCOutOfMovesWindowOpen", eventParams.EventParams);
        }

        /// <summary>
        /// The clan events share CDN revision, visible level and paying-player status, plus
        /// team-specific fields passed in by the caller.
        /// </summary>
        public void ClanSystemLifeAsk(int teamId, int members)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("TeamId", teamId)
                .AddParam("Members", members)
                .AddPayingPlayer(_bankManager);

            SendEvent("LifeAsk", eventParams.EventParams);
        }

        public void ClanSystemLifeSend(int teamId, int members)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("TeamId", teamId)
                .AddParam("Members", members)
                .AddPayingPlayer(_bankManager);

            SendEvent("LifeSend", eventParams.EventParams);
        }

        public void ClanSystemLifeUse()
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddPayingPlayer(_bankManager);

            SendEvent("LifeUse", eventParams.EventParams);
        }

        public void ClanSystemLifeAskAvailable(int teamId)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("TeamId", teamId)
                .AddPayingPlayer(_bankManager);

            SendEvent("LifeAskAvailable", eventParams.EventParams);
        }

        /// <summary>
        /// Creating a team reports its name, type, required level, id, gold spent and member count.
        /// </summary>
        public void ClanSystemCreateTeam(int teamId, int gold, int members, int necessaryLevel, string teamName, string teamType)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("team_name", teamName)
                .AddParam("type", teamType)
                .AddParam("NecessaryLevel", necessaryLevel)
                .AddParam("TeamId", teamId)
                .AddParam("GoldSpend", gold)
                .AddParam("Members", members)
                .AddPayingPlayer(_bankManager);

            SendEvent("CreateTeam", eventParams.EventParams);
        }

        public void ClanSystemJoinTeam(int teamId, int teamStars, int members)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("TeamId", teamId)
                .AddParam("Team_stars", teamStars)
                .AddParam("Members", members)
                .AddPayingPlayer(_bankManager);

            SendEvent("JoinTeam", eventParams.EventParams);
        }

        public void ClanSystemRequestToJoin(int teamId, int teamStars, string teamType, int members)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("TeamId", teamId)
                .AddParam("Team_stars", teamStars)
                .AddParam("Members", members)
                .AddPayingPlayer(_bankManager);

            SendEvent("RequestToJoin", eventParams.EventParams);
        }

        /// <summary>
        /// Adds the team type and the caller's acception value to the usual team fields.
        /// </summary>
        public void ClanSystemPrivatJoin(int teamId, int teamStars, string teamType, int members, int acception)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("TeamId", teamId)
                .AddParam("Team_stars", teamStars)
                .AddParam("type", teamType)
                .AddParam("Members", members)
                .AddParam("Acception", acception)
                .AddPayingPlayer(_bankManager);

            SendEvent("PrivatJoin", eventParams.EventParams);
        }

        /// <summary>
        /// The exclude value is passed through as given and reported under "exclude".
        /// </summary>
        public void ClanSystemLeaveTeam(int teamId, int teamStars, string teamType, int excludeType, int members)
        {
            BOParams eventParams = new BOParams()
                .AddCDNRevision(_cdnManager)
                .AddVisibleLevel(_playerManager)
                .AddParam("TeamId", teamId)
                .AddParam("Team_stars", teamStars)
                .AddParam("type", teamType)
                .AddParam("exclude", excludeType)
                .AddParam("Members", members)
                .AddPayingPlayer(_bankManager);

            SendEvent("LeaveTeam", eventParams.EventParams);
        }

        /// <summary>
        /// A team-help gold reward is wrapped as a single Coin RewardItem and reported through
        /// RewardCollect with Locations.TeamHelp. It therefore gets a DevToDev Earned accrual,
        /// unless the game is in the HillClimb state, plus the full RewardCollect event.
        /// </summary>
        public void ClanSystemRewardCollect(int goldAmount)
        {
            List<RewardItem> reward = new List<RewardItem>();
            reward.Add(new RewardItem {Id = GeneralItemId.Coin, Quantity = goldAmount});
            RewardCollect(reward, Locations.TeamHelp);
        }
    }
}
