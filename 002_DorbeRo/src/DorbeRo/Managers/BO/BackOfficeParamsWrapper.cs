/*
 * Builds the parameter set for one back-office analytics event through chained calls that all
 * return the same wrapper. Each value goes both into a BackOfficeSDK CustomParams object and into
 * an int or string dictionary. Newtonsoft serializes the dictionaries but not the SDK object.
 * EventParams refills the SDK object from the dictionaries whenever its Size is 0, such as after
 * the dictionaries were filled by deserialization instead of AddParam. Most Add helpers read one
 * manager value, substitute 0 or "None" when a feature is off, and call AddParam. Because
 * Dictionary.Add throws on a repeated key, helpers that share a key cannot both be used on one
 * wrapper: crown_level, TBEvent_ID, TimeLeft, level, locationName, bundle, GoldenTicket.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using BackOfficeSDK;
using DefaultNamespace;
using Newtonsoft.Json;
using UnityEngine;
using DorbeRo.Analytics;
using DorbeRo.Enums;
using DorbeRo.Managers.BO;
using DorbeRo.Traveling.WheelOfFortune;
using DorbeRo.VO;
using UnityEngine.Purchasing;
using Traveling.Managers.Analytics;
using DorbeRo;
using DorbeRo.Popups.Scripts;
using DorbeRo.Utils;
using System.Linq;
using Base.Extentions;
using Base.Utils.Pools.Reusable;
using CustomDebugLogger;
using DorbeRo.Items;
using Locations = DorbeRo.Managers.Locations;

namespace DorbeRo.Managers.BO
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class BackOfficeParamsWrapper
    {
        /// <summary>
        /// Left out of JSON; it is always a new, empty object after construction and gets its
        /// values from the dictionaries through EventParams.
        /// </summary>
        [JsonIgnore]
        private readonly CustomParams _customEventParams;

        /// <summary>
        /// The serialized copy of every int value; together with _stringParams, it is the only
        /// state that survives a JSON round trip.
        /// </summary>
        [JsonProperty]
        private readonly Dictionary<string, int> _intParams = new Dictionary<string, int>();
        [JsonProperty]
        private readonly Dictionary<string, string> _stringParams = new Dictionary<string, string>();

        public BackOfficeParamsWrapper()
        {
            _customEventParams = new CustomParams();
        }

        public CustomParams EventParams
        {
            get
            {
                // Refills only when the SDK object is empty. If both dictionaries are also empty,
                // nothing is put and an empty object is returned.
                if (_customEventParams.Size == 0)
                {
                    _customEventParams.PutIntDict(_intParams);
                    _customEventParams.PutStringDict(_stringParams);
                }
                return _customEventParams;
            }
        }

        public BackOfficeParamsWrapper AddParam(string paramName, string paramValue)
        {
            // The dictionary is filled first, so a repeated name throws before PutString runs, and
            // the SDK object and the dictionary stay in step.
            _stringParams.Add(paramName, paramValue);
            _customEventParams.PutString(paramName, paramValue);
            return this;
        }

        public BackOfficeParamsWrapper AddParam(string paramName, int paramValue)
        {
            _intParams.Add(paramName, paramValue);
            _customEventParams.PutInt(paramName, paramValue);
            return this;
        }

        public BackOfficeParamsWrapper AddPayingPlayer(IBankManager bankManager)
        {
            // 1 once at least one purchase was made (sequence number above 0), else 0.
            AddParam("Payer", bankManager.PurchaseSequenceNumber > 0 ? 1 : 0);
            return this;
        }

        public BackOfficeParamsWrapper AddCDNRevision(ICDNManager cdnManager)
        {
            AddParam("cdnRevision", cdnManager.CDNRevision);
            return this;
        }

        public BackOfficeParamsWrapper AddGoldBalance(IInventoryManager _inventoryManager)
        {
            AddParam("GoldBalance", _inventoryManager.Coins);
            return this;
        }
        public BackOfficeParamsWrapper AddABData(IABTestManager abTestManager, ILastLevelResultManager lastLevelResultManager)
        {
            return this;
        }

        /// <summary>
        /// Uses the enum name as the key and reports 0 for a booster missing from the usage
        /// dictionary.
        /// </summary>
        public BackOfficeParamsWrapper AddUsedBoosterFromDict(GeneralItemId boosterId, Dictionary<GeneralItemId, int> dict)
        {
            AddParam(boosterId.ToString(), dict.ContainsKey(boosterId) ? dict[boosterId] : 0);
            return this;
        }

        /// <summary>
        /// Requires BombBooster, ColorBombBooster and LineBooster in the dictionary, because the
        /// indexer throws KeyNotFoundException for a missing one. InfinityLives is sent as whole
        /// seconds left, truncated by the cast; for example, 90.7 seconds gives 90. It is omitted
        /// entirely, not sent as 0, when no lives manager is passed.
        /// </summary>
        public BackOfficeParamsWrapper AddInfinityBoosters(Dictionary<GeneralItemId, BoosterModel> boosters, ILivesManager livesManager = null)
        {
            if (livesManager != null)
                AddParam(GeneralItemId.InfinityLives.ToString(), livesManager.IsUnlimitedLives ? (int)livesManager.UnlimLivesEndTime.Subtract(DateTime.UtcNow).TotalSeconds : 0);

            AddParam(GeneralItemId.InfinityBombBooster.ToString(), boosters[GeneralItemId.BombBooster].IsUnlimited ? boosters[GeneralItemId.BombBooster].UnlimitedTimeSec : 0);
            AddParam(GeneralItemId.InfinityColorBombBooster.ToString(), boosters[GeneralItemId.ColorBombBooster].IsUnlimited ? boosters[GeneralItemId.ColorBombBooster].UnlimitedTimeSec : 0);
            AddParam(GeneralItemId.InfinityLineBooster.ToString(), boosters[GeneralItemId.LineBooster].IsUnlimited ? boosters[GeneralItemId.LineBooster].UnlimitedTimeSec : 0);

            return this;
        }

        public BackOfficeParamsWrapper AddVisibleLevel(IPlayerManager playerManager)
        {
            AddParam("user_level", playerManager.VisibleLevel);
            return this;
        }

        public BackOfficeParamsWrapper AddLastPlayedLevel(ILastLevelResultManager lastLevelResultManager)
        {
            var levelFromOne = lastLevelResultManager.LevelFromOne;
            AddParam("level", levelFromOne);
            return this;
        }
        
        /// <summary>
        /// Reads the last entry of the transaction location list; an empty list adds no
        /// locationName. A last location of NoMoreMoves gets UsedStep5 + 1 appended, so UsedStep5 =
        /// 2 gives "NoMoreMoves_3".
        /// </summary>
        public BackOfficeParamsWrapper AddPreviousLocation(IBankManager bankManager, IMatch2AnalyticsManager match2AnalyticsManager)
        {
            var locations = bankManager.BankTransactionLocations;
            if (locations.Count > 0)
            {
                var lastLocation = locations.Last();
                if (lastLocation.Equals(Managers.BankTransactionLocations.NoMoreMoves.ToString()))
                {
                    lastLocation = $"{lastLocation}_{match2AnalyticsManager.UsedStep5 + 1}";
                }
                
                AddParam("locationName", lastLocation);
            }

            return this;
        }
        
        public BackOfficeParamsWrapper AddGoldFromReward(List<RewardItem> reward)
        {
            // Only the first Coin entry counts: a second Coin entry is not added in, and no Coin
            // entry sends 0.
            var coins = reward.FirstOrDefault(r => r.Id == GeneralItemId.Coin);
            if (coins != null)
            {
                AddParam("gold", coins.Quantity);
            }
            else
            {
                AddParam("gold", 0);
            }

            return this;
        }

        public BackOfficeParamsWrapper AddItemFromReward(List<RewardItem> reward, GeneralItemId itemId)
        {
            // Same rule as AddGoldFromReward, for any item id: the first matching entry's
            // quantity, or 0.
            var rewardItem = reward.FirstOrDefault(r => r.Id == itemId);
            AddParam(itemId.ToString(), rewardItem != null ? rewardItem.Quantity : 0);
            return this;
        }

        public BackOfficeParamsWrapper AddPurchaseSequenceNumber(IBankManager bankManager)
        {
            AddParam("sequenceNumber", bankManager.PurchaseSequenceNumber);
            return this;
        }

        public BackOfficeParamsWrapper AddBundleId()
        {
            AddParam("bundle", Application.identifier);
            return this;
        }

        public BackOfficeParamsWrapper AddPromoId(IBankManager bankManager)
        {
            var activePromo = bankManager.Promo;
            // promo_id is added only while a promo is active; otherwise the key is absent.
            if (activePromo != null)
            {
                AddParam("promo_id", bankManager.Promo.uidActivePromo);
            }
            return this;
        }

        public BackOfficeParamsWrapper AddWindow(string name)
        {
            AddParam("Window", name);
            return this;
        }

        public BackOfficeParamsWrapper AddCrownLevel(ICrownRushManager crownRushManager)
        {
            // Sends 0 while crown rush is inactive. It uses the same key as AddPreviousCrownLevel,
            // so only one of the two can run per wrapper.
            AddParam("crown_level", crownRushManager.IsActive ? crownRushManager.CurrentLevel : 0);
            return this;
        }

        public BackOfficeParamsWrapper AddPreviousCrownLevel(ICrownRushManager crownRushManager, global::Traveling.HillClimb.IHillClimbManager hillClimbManager)
        {
            // Sends the previous level only when crown rush is active and the current game is not
            // hill climb; otherwise 0.
            var previous = crownRushManager.IsActive && !hillClimbManager.IsHillClimbGame
                ? crownRushManager.PreviousLevel
                : 0;
            AddParam("crown_level",  previous);
            return this;
        }

        public BackOfficeParamsWrapper AddMap(global::Traveling.HillClimb.IHillClimbManager hillClimbManager)
        {
            AddParam("Map", hillClimbManager.IsHillClimbGame ? "HillClimb" : "Main");
            return this;
        }

        public BackOfficeParamsWrapper AddLocation(IMatch2AnalyticsManager match2AnalyticsManager, Locations location)
        {
            // Only NoMoreMoves gets a suffix, UsedStep5 + 1, so UsedStep5 = 0 gives
            // "NoMoreMoves_1". Other locations use their enum name.
            var parsedLocation = location == Locations.NoMoreMoves
                ? $"{location}_{match2AnalyticsManager.UsedStep5 + 1}"
                : location.ToString();

            AddParam("locationName", parsedLocation);

            return this;
        }

        public BackOfficeParamsWrapper AddWheelType(IWheelOfFortuneManager wheelOfFortuneManager, Locations location)
        {
            // Sends the SpinType as its int value. Outside the WheelOfFortune location,
            // SpinType.Default's number is sent instead of the last spin.
            AddParam("DailyWheelType", (int) ((location == Locations.WheelOfFortune) ?
                                                        wheelOfFortuneManager.LastMadeSpin : SpinType.Default));
            return this;
        }

        public BackOfficeParamsWrapper AddWheelFreeAttempt(IWheelOfFortuneManager wheelOfFortuneManager, Locations location)
        {
            // The spin count is sent only for the WheelOfFortune location and is 0 everywhere
            // else.
            AddParam("DailyWheelFreeAttempt", (location == Locations.WheelOfFortune) ?
                        wheelOfFortuneManager.FreeSpinsCount : 0);
            return this;
        }

        public BackOfficeParamsWrapper AddWheelPaidAttempt(IWheelOfFortuneManager wheelOfFortuneManager, Locations location)
        {
            // The spin count is sent only for the WheelOfFortune location and is 0 everywhere
            // else.
            AddParam("DailyWheelPaidAttempt", (location == Locations.WheelOfFortune) ?
                        wheelOfFortuneManager.PaidSpinsCount : 0);
            return this;
        }

        public BackOfficeParamsWrapper AddHillClimbData(global::Traveling.HillClimb.IHillClimbManager hillClimbManager)
        {
            // When no event is active, sends "None" and 0. Remaining hours are truncated by the
            // int cast, so 5.9 becomes 5. This clashes on keys with AddHillClimbId and
            // AddHillClimbEventTimeLeft.
            AddParam("TBEvent_ID", hillClimbManager.IsEventActive ? hillClimbManager.EventId : "None");
            AddParam("TimeLeft", hillClimbManager.IsEventActive ? (int) hillClimbManager.GetRemainingHours() : 0);
            return this;
        }

        public BackOfficeParamsWrapper AddHillClimbId(global::Traveling.HillClimb.IHillClimbManager hillClimbManager)
        {
            AddParam("TBEvent_ID", hillClimbManager.IsEventActive ? hillClimbManager.EventId : "None");
            return this;
        }

        public BackOfficeParamsWrapper AddHillClimbLevel(global::Traveling.HillClimb.IHillClimbManager hillClimbManager)
        {
            // Adds 1 to the manager's Level, so a Level of 0 is sent as 1.
            AddParam("level", hillClimbManager.Level + 1);
            return this;
        }

        public BackOfficeParamsWrapper AddHillClimbEventTryData(global::Traveling.HillClimb.IHillClimbManager hillClimbManager)
        {
            // Indexes the attempts collection by the current Level, so that index must exist in
            // it.
            AddParam("Try", hillClimbManager.LevelsAttempts[hillClimbManager.Level]);
            return this;
        }

        public BackOfficeParamsWrapper AddHillClimbEventTimeLeft(global::Traveling.HillClimb.IHillClimbManager hillClimbManager)
        {
            AddParam("TimeLeft", hillClimbManager.IsEventActive ?
                                            (int) hillClimbManager.GetRemainingHours() :
                                             0);
            return this;
        }

        public BackOfficeParamsWrapper AddCrownAvailability(ICrownRushManager crownRushManager)
        {
            AddParam("crown_available", crownRushManager.IsActive ? 1 : 0);
            return this;
        }

        public BackOfficeParamsWrapper AddCloseness(IMatch2AnalyticsManager match2AnalyticsManager)
        {
            AddParam("closenessRate", match2AnalyticsManager.Closeness);
            return this;
        }

        /// <summary>
        /// Returns the share of the start moves used, as a rounded percentage, where each UsedStep5
        /// adds 5 extra moves used. MovesLeft is first clamped into [0, StartMoves]. For example,
        /// start 20, left 5 and UsedStep5 1 give 20 - 5 + 5 = 20, which is 100. Start 20, left 0
        /// and UsedStep5 2 give 30, which is 150, so the result can exceed 100. StartMoves must be
        /// above 0.
        /// </summary>
        public static int GetMovesUsed(IMatch2AnalyticsManager match2AnalyticsManager)
        {
            var movesLeft = match2AnalyticsManager.MovesLeft;
            var startMoves = match2AnalyticsManager.StartMoves;
            movesLeft = Mathf.Clamp(movesLeft, 0, startMoves);
            var movesUsed = startMoves - movesLeft + match2AnalyticsManager.UsedStep5 * 5;
            return Mathf.RoundToInt(movesUsed * 1f / startMoves * 100);
        }

        public BackOfficeParamsWrapper AddPurchaseBundle(string bundle)
        {
            // Contains is used rather than StartsWith, so an id holding the package prefix
            // anywhere is kept as is. A short id such as "pack1" gets the prefix put in front.
            if (!bundle.Contains("com.dorbero.travelingblast."))
            {
                bundle = "com.dorbero.travelingblast." + bundle;
            }
            AddParam("bundle", bundle);
            return this;
        }

        public BackOfficeParamsWrapper AddLocationEpisodeName(global::Traveling.Managers.Map.IMapManager manager, int levelIndex)
        {
            var episodeProgress = manager.GetEpisodeProgress(levelIndex);
            // Falls back to the text "Episode not found" when GetEpisodeProgress returns null.
            var locationName = episodeProgress != null ? episodeProgress.Id : "Episode not found";
            AddParam("locationName", locationName);
            return this;
        }

        public BackOfficeParamsWrapper AddOutOfMovesSequenceNumber(IMatch2AnalyticsManager match2AnalyticsManager)
        {
            // Adds 1 to the manager's count, so a count of 0 is sent as 1.
            AddParam("sequenceNumber", match2AnalyticsManager.NoMoreLivesShowForLevelSequence + 1);
            return this;
        }

        public BackOfficeParamsWrapper AddCurrentLevelDDAColorConfig()
        {
            // Always sends 0.
            AddParam("ColorConfig", 0);
            return this;
        }

        public BackOfficeParamsWrapper AddGoldenTicketAvailability()
        {
            // Always sends 0 and shares its key with AddGoldenTicketsCount, so use only one of
            // them per wrapper.
            AddParam("GoldenTicket", 0); // mock for back office
            return this;
        }
        
        public BackOfficeParamsWrapper AddGoldenTicketsCount(bool isWin = true)
        {
            // Sends 0 whatever isWin is.
            AddParam("GoldenTicket", 0); // mock for back office
            return this;
        }
    }
}
