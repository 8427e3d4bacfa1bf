/*
 * Builds the parameter set for one back-office analytics event through chained Add* calls. Each
 * call reads game state from PlayerProgressManager, MatchManager, CrownRushManager or the injected
 * ITopScoresModel and returns the same instance. Every value passes through the two AddParam
 * overloads, which record it both in a typed dictionary and in the CustomParams object that
 * EventParams hands out. ToJson serializes the dictionaries, while the CustomParams field is
 * excluded from JSON, so EventParams refills it from the dictionaries when it is empty. Dictionary
 * keys must be unique, so two helpers that write the same key ("level", "user_level", "bundle",
 * "sequenceNumber", "GoldenTicket" or "locationName") cannot both be used on one instance.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using BackOfficeSDK;
using System;
using System.Linq;
using BackOfficeAnalytics;
using BackOfficeManager;
using DependencyInjection;
using TelreVex.MagicBakery;
using Helpers;
using Promo_;
using TopScores;
using DorbeRo.Match2;

public class BackOfficeParamsWrapper
{
    /// <summary>
    /// Not serialized. It mirrors every entry of the two dictionaries below, and analytics calls
    /// receive it through EventParams.
    /// </summary>
    [JsonIgnore] private readonly CustomParams _customEventParams;
    /// <summary>
    /// Integer parameters by name, kept so the set can be serialized by ToJson and copied back into
    /// _customEventParams. It is private but still included in JSON through [JsonProperty].
    /// </summary>
    [JsonProperty] private readonly Dictionary<string, int> _intParams = new Dictionary<string, int>();
    /// <summary>
    /// String counterpart of _intParams, with the same role.
    /// </summary>
    [JsonProperty] private readonly Dictionary<string, string> _stringParams = new Dictionary<string, string>();

    public BackOfficeParamsWrapper()
    {
        _customEventParams = new CustomParams();
    }

    public CustomParams EventParams
    {
        get
        {
            // Size 0 means nothing has been put yet, either because the instance is fresh or
            // because its dictionaries were filled without AddParam; the dictionaries are then
            // copied in. Once Size is non-zero no copy happens, because AddParam already wrote
            // each entry to both places.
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
        // Dictionary.Add runs first and throws ArgumentException on a repeated name, so a
        // duplicate never reaches _customEventParams and the two stores stay in step.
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

    public BackOfficeParamsWrapper AddPayingPlayer()
    {
        // Payer is 1 once purchaseSequenceNumber is positive: 3 gives 1 and 0 gives 0.
        AddParam("Payer", PlayerProgressManager.Instance.progress.purchaseSequenceNumber > 0 ? 1 : 0);
        return this;
    }

    public BackOfficeParamsWrapper AddCDNRevision()
    {
        AddParam("cdnRevision", PlayerProgressManager.Instance.progress.cdnRevision);
        return this;
    }

    public BackOfficeParamsWrapper AddABData()
    {
        // Without an A/B test the same three keys are still sent, with ABTest as int 0 and Group
        // and LevelType as "None", so every event carries them. With a test, LevelType is
        // MatchManager.ABLevelType only once the test data was loaded, and "Basic" otherwise.
        if (PlayerProgressManager.Instance.progress.abTest != null)
        {
            AddParam("ABTest", PlayerProgressManager.Instance.progress.abTest.id);
            AddParam("Group", PlayerProgressManager.Instance.progress.abTest.group);
            if (PlayerProgressManager.Instance.progress.abTest.wasLoaded)
                AddParam("LevelType", MatchManager.ABLevelType);
            else
                AddParam("LevelType", "Basic");
        }
        else
        {
            AddParam("ABTest", 0);
            AddParam("Group", "None");
            AddParam("LevelType", "None");
        }

        return this;
    }

    public BackOfficeParamsWrapper AddUsedBoosterFromDict
        (GeneralItemId boosterId, Dictionary<GeneralItemId, int> dict)
    {
        // The key is the enum member name. A booster missing from the dictionary reports 0 instead
        // of throwing on the lookup.
        AddParam(boosterId.ToString(), dict.ContainsKey(boosterId) ? dict[boosterId] : 0);
        return this;
    }

    public BackOfficeParamsWrapper AddInfinityBoosterFromDict(GeneralItemId boosterId, InfinityBooster infinityBooster)
    {
        int used = 0;
        // Infinite lives are judged only by the progress expiry time, so infinityBooster is not
        // read on this path.
        if (boosterId == GeneralItemId.infinityLives)
        {
            if (PlayerProgressManager.Instance.progress.unlimitedLifeTimeEnding > DateTime.UtcNow)
                used = 1;
        }
        else
        {
            // For the other infinity ids, the active booster counts as used only when its expiry
            // is in the future and its booster equals the regular id this infinity id maps to. For
            // example, infinityBombBooster with an active BombBooster gives 1. An id with no
            // mapping stays None.
            if (infinityBooster.unlimitedBoosterEnding > DateTime.UtcNow)
            {
                GeneralItemId boosterIdForMatchController = GeneralItemId.None;
                switch (boosterId)
                {
                    case GeneralItemId.infinityLives:
                        boosterIdForMatchController = GeneralItemId.fillLives;
                        break;
                    case GeneralItemId.infinityLineBooster:
                        boosterIdForMatchController = GeneralItemId.LineBooster;
                        break;
                    case GeneralItemId.infinityBombBooster:
                        boosterIdForMatchController = GeneralItemId.BombBooster;
                        break;
                    case GeneralItemId.infinityColorBombBooster:
                        boosterIdForMatchController = GeneralItemId.ColorBombBooster;
                        break;
                }

                if (infinityBooster.booster == boosterIdForMatchController)
                    used = 1;
            }
        }

        AddParam(boosterId.ToString(), used);
        return this;
    }

    public BackOfficeParamsWrapper AddIncreasedCurrentLevel()
    {
        // Sends currentLevel + 1, so a stored 41 goes out as 42. AddCurrentLevel below sends 41
        // under the same key.
        AddParam("user_level", PlayerProgressManager.Instance.progress.currentLevel + 1);
        return this;
    }

    public BackOfficeParamsWrapper AddCurrentLevel()
    {
        AddParam("user_level", PlayerProgressManager.Instance.progress.currentLevel);
        return this;
    }

    public BackOfficeParamsWrapper AddLastPlayedLevel()
    {
        // Adds one to MatchManager's getLevel and sends it under "level", the key
        // AddHillClimbLevel also writes.
        int level = MatchManager.Instance.getLevel + 1;
        AddParam("level", level);
        return this;
    }

    public BackOfficeParamsWrapper AddPreviousLocation()
    {
        List<string> bankTransactionLocations = PlayerProgressManager.Instance.progress.bankTransactionLocations;

        // With no recorded bank locations the key is omitted rather than sent empty.
        if (bankTransactionLocations.Count > 0)
        {
            string lastLocation = bankTransactionLocations.Last();

            // A location equal to the NoMoreMoves member name gets "_" and MatchManager.usedStep5
            // appended: usedStep5 of 2 gives "NoMoreMoves_2".
            if (lastLocation.Equals(AnalyticsConstantEvents.BankTransactionLocations.NoMoreMoves.ToString()))
                lastLocation += "_" + MatchManager.Instance.usedStep5;

            AddParam("locationName", lastLocation);
        }

        return this;
    }

    public BackOfficeParamsWrapper AddGoldFromReward(List<RewardItem> reward)
    {
        // Only the first coin entry is read. Later coin entries in the same reward are ignored,
        // and a reward without coins sends 0.
        RewardItem coins = reward.FirstOrDefault(r => r.id == GeneralItemId.coin);

        if (coins != null)
            AddParam("gold", coins.quantity);
        else
            AddParam("gold", 0);
        return this;
    }

    public BackOfficeParamsWrapper AddItemFromReward(List<RewardItem> reward, GeneralItemId itemId)
    {
        RewardItem rewardItem = reward.FirstOrDefault(r => r.id == itemId);

        AddParam(itemId.ToString(), rewardItem != null ? rewardItem.quantity : 0);

        return this;
    }

    public BackOfficeParamsWrapper AddPurchaseSequenceNumber()
    {
        AddParam("sequenceNumber", PlayerProgressManager.Instance.progress.purchaseSequenceNumber);
        return this;
    }

    public BackOfficeParamsWrapper AddBundleId()
    {
        AddParam("bundle", Application.identifier);
        return this;
    }

    public BackOfficeParamsWrapper AddPromoId()
    {
        Promo promo = PlayerProgressManager.Instance.progress.promo;

        // promo_id is omitted when there is no promo object.
        if (promo != null)
            AddParam("promo_id", PlayerProgressManager.Instance.progress.promo.uidActivePromo);
        return this;
    }

    public BackOfficeParamsWrapper AddWindow(string name)
    {
        AddParam("Window", name);
        return this;
    }

    public BackOfficeParamsWrapper AddCrownLevel()
    {
        // With crown rush disabled, 0 is sent and CrownRushManager is not read.
        AddParam("crown_level", GeneralPlayerPrefs.crEnabled ? CrownRushManager.Instance.CurrentLevel : 0);
        return this;
    }

    public BackOfficeParamsWrapper AddMap()
    {
        AddParam("Map", MatchManager.Instance.playModeWidget.GetCurrentPlayMode.Equals(PlayMode.HillClimb)
            ? "HillClimb"
            : "Main");
        return this;
    }

    public BackOfficeParamsWrapper AddHillClimbData()
    {
        // Availability is checked separately for each key. When the event is unavailable the id is
        // "None" and TimeLeft is 0, so both keys are always present.
        AddParam("TBEvent_ID", PlayerProgressManager.Instance.IsHillClimbEventAvailable()
            ? PlayerProgressManager.Instance.progress.hcProgress.eventId
            : "None");
        AddParam("TimeLeft", PlayerProgressManager.Instance.IsHillClimbEventAvailable()
            ? PlayerProgressManager.Instance.GetHillClimbEndTimeInHours()
            : 0);
        return this;
    }

    public BackOfficeParamsWrapper AddHillClimbId()
    {
        AddParam("TBEvent_ID", PlayerProgressManager.Instance.IsHillClimbEventAvailable()
            ? PlayerProgressManager.Instance.progress.hcProgress.eventId
            : "None");
        return this;
    }

    public BackOfficeParamsWrapper AddHillClimbLevel()
    {
        // Writes hcLevel + 1 under "level", so this cannot share an instance with
        // AddLastPlayedLevel.
        AddParam("level", PlayerProgressManager.Instance.progress.hcProgress.hcLevel + 1);
        return this;
    }

    public BackOfficeParamsWrapper AddHillClimbEventTryData()
    {
        AddParam("Try", PlayerProgressManager.Instance.GetHillClimbEventWinTryCount());
        return this;
    }

    public BackOfficeParamsWrapper AddCrownAvailability()
    {
        AddParam("crown_available", GeneralPlayerPrefs.crEnabled ? 1 : 0);
        return this;
    }

    public BackOfficeParamsWrapper AddCloseness()
    {
        AddParam("closenessRate", GetCloseness());
        return this;
    }

    /// <summary>
    /// Returns the summed counts of MatchManager.goals as a rounded percentage of the summed
    /// GoalsLevel counts from the level config. Example: config goals of 10 and 20 give a
    /// denominator of 30, and current counts of 6 and 3 give a numerator of 9, so RoundToInt(900 /
    /// 30) = 30. Float sums keep the fraction until the final rounding.
    /// </summary>
    public static int GetCloseness()
    {
        float numerator = 0;
        float denominator = 0;

        for (int i = 0; i < MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count; i++)
        {
            denominator += MatchManager.Instance.LevelConfigMediator.GoalsLevel[i].count;
        }

        for (int j = 0; j < MatchManager.Instance.goals.Count; j++)
        {
            numerator += MatchManager.Instance.goals[j].count;
        }

        return Mathf.RoundToInt(numerator * 100 / denominator);
    }

    /// <summary>
    /// Primary for step 5
    /// </summary>
    public static int GetMovesUsed()
    {
        // Remaining steps come from stepsLeftForAnalytics when the level is completed and from
        // stepsLeftOnWin otherwise. Clamping to 0..Steps keeps the base part between 0 and the
        // level's step count.
        var leftSteps = MatchManager.Instance.isCompletedLevel
            ? MatchManager.Instance.stepsLeftForAnalytics
            : MatchManager.Instance.stepsLeftOnWin;
        var allSteps = MatchManager.Instance.LevelConfigMediator.Steps;
        leftSteps = Mathf.Clamp(leftSteps, 0, allSteps);
        // Each usedStep5 adds five steps on top of the level's own, so the result can pass 100.
        // With Steps 20, 0 left and usedStep5 2, (20 - 0 + 10) / 20 gives 150. With 5 left and
        // usedStep5 1 it gives 100.
        int usedSteps = allSteps - leftSteps + MatchManager.Instance.usedStep5 * 5;
        int movesUsed = Mathf.RoundToInt(((float) usedSteps / allSteps) * 100);
        return movesUsed;
    }

    public BackOfficeParamsWrapper AddPurchaseBundle(string bundle)
    {
        // Prepends the package prefix unless the string already contains it anywhere, so "coins_1"
        // gains the prefix and a full identifier is left as is.
        if (!bundle.Contains("com.dorbero.travelingblast."))
            bundle = "com.dorbero.travelingblast." + bundle;
        AddParam("bundle", bundle);
        return this;
    }

    public BackOfficeParamsWrapper AddLocationEpisodeName()
    {
        // Sends the episode name from the last level result under "locationName", the key
        // AddPreviousLocation also writes.
        string levelName = PlayerProgressManager.Instance.progress.lastLevelResult.selectedEpisodeName;
        AddParam("locationName", levelName);
        return this;
    }

    public BackOfficeParamsWrapper AddOutOfMovesSequenceNumber()
    {
        // Writes under "sequenceNumber" like AddPurchaseSequenceNumber, so only one of the two can
        // be used per instance.
        AddParam("sequenceNumber", PlayerProgressManager.Instance.progress.noMoreLivesShowForLevelSequence);
        return this;
    }

    public BackOfficeParamsWrapper AddCurrentLevelDDAColorConfig()
    {
        var level = MatchManager.Instance.getLevel;
        var ddaProgress = PlayerProgressManager.Instance.progress.ddaProgress;
        var activeColorOptionIndex = -1;
        // ColorConfig is 1 only when the level has a DDA entry whose activeColorOptionIndex is 0.
        // A missing entry leaves -1 and sends 0, as does any other index.
        if (ddaProgress.levels.ContainsKey(level))
        {
            activeColorOptionIndex = ddaProgress.levels[level].activeColorOptionIndex;
        }

        AddParam("ColorConfig", activeColorOptionIndex == 0 ? 1 : 0);
        return this;
    }

    public BackOfficeParamsWrapper AddGoldenTicketAvailability()
    {
        AddParam("GoldenTicket", DependencyInjector.Resolve<ITopScoresModel>().IsEventAvailable.Value ? 1 : 0);
        return this;
    }

    public BackOfficeParamsWrapper AddGoldenTicketsCount(bool isWin = true)
    {
        int lastResultAttempts = PlayerProgressManager.Instance.progress.lastLevelResult.attempts;
        var topScores = DependencyInjector.Resolve<ITopScoresModel>();
        if (topScores.Cups != null && topScores.Cups.Collection != null)
        {
            // Uses the cup whose Attempts equals the last result's attempts, and falls back to the
            // last cup when none matches. More than one match makes SingleOrDefault throw, and an
            // empty collection makes Last throw.
            var cup = topScores.Cups.Collection.SingleOrDefault(c => c.Attempts.Value == lastResultAttempts);
            if (cup == null)
                cup = topScores.Cups.Collection.Last();
            // Tickets are sent only for a win while the event is available; otherwise the key is
            // still written, as 0.
            AddParam("GoldenTicket", topScores.IsEventAvailable.Value && isWin ? cup.Tickets.Value : 0);
        }
        else
            AddParam("GoldenTicket", 0);

        return this;
    }

    public string ToJson()
    {
        // Serializes with Newtonsoft defaults. The private dictionaries are included through
        // [JsonProperty], and the public EventParams property is read as well, which runs its
        // getter.
        return JsonConvert.SerializeObject(this);
    }

    public BackOfficeParamsWrapper AddGoldenTicketData(bool isResult)
    {
        var topScores = DependencyInjector.Resolve<ITopScoresModel>();

        // Whole hours until expiry, truncated toward zero, so 5.9 hours becomes 5. A past expiry
        // gives a negative value, which is sent as 0 below.
        var timeLeft = (int) (topScores.EventExpirationTime.Value - DateTime.UtcNow).TotalHours;

        if (topScores.League != null && topScores.League.Value != null)
        {
            AddParam("groupId", topScores.League.Value.GroupId.Value);
            AddParam("leagueId", (int) topScores.League.Value.Type.Value);
            // For a result the event id comes from the last entry in EventRewards, otherwise from
            // the current EventId. Without a league the same key is written as the string "None",
            // so it lands in _stringParams instead of _intParams.
            AddParam("TBEvent_ID", isResult
                ? (int) topScores.EventRewards.Collection.Last().EventId.Value
                : (int) topScores.EventId.Value);

            AddParam("Tickets", topScores.Player.Value != null && isResult ? topScores.Player.Value.Tickets.Value : 0);
        }
        else
        {
            AddParam("groupId", 0);
            AddParam("leagueId", 0);
            AddParam("TBEvent_ID", "None");
            AddParam("Tickets", 0);
        }

        // leaderboardPlace is written whether or not a league exists. It is 0 unless this is a
        // result and a player record exists.
        AddParam("leaderboardPlace",
            topScores.Player.Value != null && isResult ? topScores.Player.Value.Position.Value : 0);

        AddParam("Time", timeLeft > 0 ? timeLeft : 0);

        return this;
    }
}
