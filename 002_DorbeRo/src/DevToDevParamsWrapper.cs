/*
 * Builds parameters for one DevToDev analytics event through chained Add* calls that read game
 * state from PlayerProgressManager, MatchManager, ScoreManager, CrownRushManager and the injected
 * ITopScoresModel, each returning the same instance. Unlike BackOfficeParamsWrapper, values go
 * straight into a single DevToDevCustomParams with no dictionaries, so there is no JSON form and
 * no refill step. Where the back-office version writes a default such as "None" or 0, several
 * helpers here omit the key instead, including hill-climb data, A/B data, crown rush and golden
 * tickets. The static GetCloseness, GetMovesUsed and IsUsedHelp compute match statistics without
 * needing an instance.
 */
using System;
using System.Linq;
using UnityEngine;
using BackOfficeAnalytics;
using BackOfficeManager;
using DependencyInjection;
using DevToDev;
using TelreVex.MagicBakery;
using Helpers;
using Promo_;
using TopScores;
using DorbeRo.Match2;

public class DevToDevParamsWrapper
{
    /// <summary>
    /// Wraps a fresh DevToDev.CustomEventParams created in the constructor. Every Add* method
    /// writes into it, and EventParams hands it out.
    /// </summary>
    private DevToDevCustomParams _customEventParams;

    public DevToDevParamsWrapper()
    {
        _customEventParams = new DevToDevCustomParams(new DevToDev.CustomEventParams());
    }

    public DevToDevCustomParams EventParams
    {
        get { return _customEventParams; }
    }

    /// <summary>
    /// The four overloads pass the value on with its compile-time type. An int argument is sent as
    /// int and a long such as 5L as long, so a cast selects the stored type.
    /// </summary>
    public DevToDevParamsWrapper AddParam(string key, int value)
    {
        _customEventParams.AddParam(key, value);
        return this;
    }

    public DevToDevParamsWrapper AddParam(string key, long value)
    {
        _customEventParams.AddParam(key, value);
        return this;
    }

    public DevToDevParamsWrapper AddParam(string key, double value)
    {
        _customEventParams.AddParam(key, value);
        return this;
    }

    public DevToDevParamsWrapper AddParam(string key, string value)
    {
        _customEventParams.AddParam(key, value);
        return this;
    }

    public DevToDevParamsWrapper AddVersion()
    {
        _customEventParams.AddParam("version", Application.version);
        return this;
    }

    public DevToDevParamsWrapper AddPurchaseBundle(string purchaseBundle)
    {
        // Same prefixing rule as the back-office wrapper: a string that already contains the
        // package prefix anywhere is left unchanged.
        if (!purchaseBundle.Contains("com.dorbero.travelingblast."))
            purchaseBundle = "com.dorbero.travelingblast." + purchaseBundle;
        _customEventParams.AddParam("bundle", purchaseBundle);
        return this;
    }

    public DevToDevParamsWrapper AddLevelAbilityCollect()
    {
        int collected;
        // A missing LevelAbility entry, or a count of zero or less, sends 0, so the key is always
        // present. AddLevelStat instead omits the key in those cases.
        if (MatchManager.Instance.GetCollectedBoosters.ContainsKey(GeneralItemId.LevelAbility.ToString()) &&
            MatchManager.Instance.GetCollectedBoosters[GeneralItemId.LevelAbility.ToString()] > 0)
            collected = MatchManager.Instance.GetCollectedBoosters[GeneralItemId.LevelAbility.ToString()];
        else
            collected = 0;
        _customEventParams.AddParam("LevelAbilityCollect", collected);
        return this;
    }

    public DevToDevParamsWrapper AddMap()
    {
        // Sends "HillClimb" when the current play mode is PlayMode.HillClimb, and "Main" for any
        // other mode.
        _customEventParams.AddParam("Map", MatchManager.Instance.playModeWidget.GetCurrentPlayMode.Equals(PlayMode.HillClimb) ? "HillClimb" : "Main");
        return this;
    }

    public DevToDevParamsWrapper AddHillClimbData()
    {
        // Both keys are omitted when the hill-climb event is unavailable, rather than set to
        // defaults.
        if (PlayerProgressManager.Instance.IsHillClimbEventAvailable())
        {
            _customEventParams.AddParam("TBEvent_ID", PlayerProgressManager.Instance.progress.hcProgress.eventId);
            _customEventParams.AddParam("TimeLeft", PlayerProgressManager.Instance.GetHillClimbEndTimeInHours());
        }

        return this;
    }

    public DevToDevParamsWrapper AddHillClimbId()
    {
        if (PlayerProgressManager.Instance.IsHillClimbEventAvailable())
        {
            _customEventParams.AddParam("TBEvent_ID", PlayerProgressManager.Instance.progress.hcProgress.eventId);
        }

        return this;
    }

    public DevToDevParamsWrapper AddHillClimbLevelNotIncreased()
    {
        // Sends hcLevel as stored, while AddHillClimbLevel below sends hcLevel + 1 under the same
        // key, for example 7 versus 8.
        AddParam("level", PlayerProgressManager.Instance.progress.hcProgress.hcLevel);
        return this;
    }

    public DevToDevParamsWrapper AddHillClimbLevel()
    {
        AddParam("level", PlayerProgressManager.Instance.progress.hcProgress.hcLevel + 1);
        return this;
    }

    public DevToDevParamsWrapper AddHillClimbEventTryData()
    {
        AddParam("Try", PlayerProgressManager.Instance.GetHillClimbEventWinTryCount());
        return this;
    }

    public DevToDevParamsWrapper AddIncreasedCurrentLevel()
    {
        _customEventParams.AddParam("user_level", PlayerProgressManager.Instance.progress.currentLevel + 1);
        return this;
    }

    public DevToDevParamsWrapper AddCurrentLevel()
    {
        _customEventParams.AddParam("user_level", PlayerProgressManager.Instance.progress.currentLevel);
        return this;
    }

    public DevToDevParamsWrapper AddLastPlayedLevel()
    {
        int level = MatchManager.Instance.getLevel + 1;
        _customEventParams.AddParam("level", level);
        return this;
    }

    public DevToDevParamsWrapper AddVersionAndCurrentLevel()
    {
        // The order only sets insertion order: user_level first, then version.
        AddCurrentLevel();
        AddVersion();
        return this;
    }

    /// <summary>
    /// Unlike AddLastPlayedLevel, the caller supplies the level and it is sent without adding one.
    /// </summary>
    public DevToDevParamsWrapper AddActiveLevel(int level)
    {
        _customEventParams.AddParam("level", level);
        return this;
    }

    public DevToDevParamsWrapper AddCloseness()
    {
        // Uses this class's GetCloseness, which computes the same value as
        // BackOfficeParamsWrapper.GetCloseness.
        _customEventParams.AddParam("closenessRate", GetCloseness());
        return this;
    }

    public DevToDevParamsWrapper AddCDNRevision()
    {
        _customEventParams.AddParam("cdnRevision", PlayerProgressManager.Instance.progress.cdnRevision);
        return this;
    }

    public DevToDevParamsWrapper AddABData()
    {
        // With no A/B test nothing is added. LevelType is ABLevelType only after the test data was
        // loaded, and "Basic" otherwise.
        if (PlayerProgressManager.Instance.progress.abTest != null)
        {
            _customEventParams.AddParam("ABTest", PlayerProgressManager.Instance.progress.abTest.id);
            _customEventParams.AddParam("Group", PlayerProgressManager.Instance.progress.abTest.group);
            if (PlayerProgressManager.Instance.progress.abTest.wasLoaded)
                _customEventParams.AddParam("LevelType", MatchManager.ABLevelType);
            else
                _customEventParams.AddParam("LevelType", "Basic");
        }

        return this;
    }

    //Для всех ивентов на WIN и LOSE, т.е. попытках
    public DevToDevParamsWrapper AddLevelStat
        (bool needHelp = false, bool needMoves = false, bool needCloseness = true)
    {
        // attempts and powerUpUsed are always added. The flags add help (usedStep5), movesUsed and
        // closenessRate, and closenessRate is on by default. For example, AddLevelStat(needMoves:
        // true) sends attempts, powerUpUsed, movesUsed and closenessRate.
        _customEventParams.AddParam("attempts", PlayerProgressManager.Instance.progress.attemptsLevel.value);
        _customEventParams.AddParam("powerUpUsed", MatchManager.Instance.boostersCreatedOnField);

        if (needHelp)
            _customEventParams.AddParam("help", MatchManager.Instance.usedStep5);

        if (needMoves)
            _customEventParams.AddParam("movesUsed", GetMovesUsed());

        if (needCloseness)
            _customEventParams.AddParam("closenessRate", GetCloseness());
        // LevelAbilityCollect appears only for a positive count, so events with no collected
        // abilities lack the key.
        if (MatchManager.Instance.GetCollectedBoosters.ContainsKey(GeneralItemId.LevelAbility.ToString()))
        {
            if (MatchManager.Instance.GetCollectedBoosters[GeneralItemId.LevelAbility.ToString()] > 0)
                _customEventParams.AddParam("LevelAbilityCollect",
                    MatchManager.Instance.GetCollectedBoosters[GeneralItemId.LevelAbility.ToString()]);
        }

        return this;
    }

    public DevToDevParamsWrapper AddScoresAndStars()
    {
        _customEventParams.AddParam("starsNumber", ScoreManager.Instance.starSystem.GetCountStars());
        _customEventParams.AddParam("scoreNumber", ScoreManager.Instance.ScoresInCurrentLevel);
        return this;
    }

    /// <summary>
    /// AddItem and AddItemQuantity share the "type" key and differ only in naming the number
    /// "amount" or "quantity".
    /// </summary>
    public DevToDevParamsWrapper AddItem(string typeItem, int amount)
    {
        _customEventParams.AddParam("type", typeItem);
        _customEventParams.AddParam("amount", amount);
        return this;
    }

    public DevToDevParamsWrapper AddItemQuantity(string typeItem, int amount)
    {
        _customEventParams.AddParam("type", typeItem);
        _customEventParams.AddParam("quantity", amount);
        return this;
    }

    /// <summary>
    /// Index of the purchase, from the first one to the last one
    /// </summary>
    public DevToDevParamsWrapper AddPurchaseSequenceNumber()
    {
        _customEventParams.AddParam("sequenceNumber", PlayerProgressManager.Instance.progress.purchaseSequenceNumber);
        return this;
    }

    public DevToDevParamsWrapper AddPromoId()
    {
        Promo promo = PlayerProgressManager.Instance.progress.promo;

        // promo_id is skipped when there is no promo object.
        if (promo != null)
            _customEventParams.AddParam("promo_id", PlayerProgressManager.Instance.progress.promo.uidActivePromo);
        return this;
    }

    public DevToDevParamsWrapper AddPreviousLocation()
    {
        // An empty list adds no key. A NoMoreMoves location gets "_" plus usedStep5 appended, for
        // example "NoMoreMoves_1".
        var bankTransactionLocations = PlayerProgressManager.Instance.progress.bankTransactionLocations;

        if (bankTransactionLocations.Count > 0)
        {
            var lastLocation = bankTransactionLocations.Last();

            if (lastLocation.Equals(AnalyticsConstantEvents.BankTransactionLocations.NoMoreMoves.ToString()))
                lastLocation += "_" + MatchManager.Instance.usedStep5;

            _customEventParams.AddParam("locationName", lastLocation);
        }

        return this;
    }
    
    public DevToDevParamsWrapper AddCrownRushData(bool isWin)
    {
        // Nothing is sent with crown rush disabled. When it is enabled, a loss sends 0 and a win
        // sends the current crown level.
        if (GeneralPlayerPrefs.crEnabled)
            _customEventParams.AddParam("crown_level", isWin == false ? 0 : CrownRushManager.Instance.CurrentLevel);
        return this;
    }

    public DevToDevParamsWrapper AddCrownLevel()
    {
        // Always sends the key, with 0 when crown rush is disabled, unlike AddCrownRushData.
        AddParam("crown_level", GeneralPlayerPrefs.crEnabled ? CrownRushManager.Instance.CurrentLevel : 0);
        return this;
    }
    
    public DevToDevParamsWrapper AddCrownAvailability()
    {
        AddParam("crown_available", GeneralPlayerPrefs.crEnabled ? 1 : 0);
        return this;
    }

    public DevToDevParamsWrapper AddCurrentLevelDDAColorConfig()
    {
        var level = MatchManager.Instance.getLevel;
        var ddaProgress = PlayerProgressManager.Instance.progress.ddaProgress;
        var activeColorOptionIndex = -1;
        // ColorConfig is 1 only for a DDA entry with activeColorOptionIndex 0. No entry (-1) or
        // any other index sends 0.
        if (ddaProgress.levels.ContainsKey(level))
        {
            activeColorOptionIndex = ddaProgress.levels[level].activeColorOptionIndex;
        }
        
        AddParam("ColorConfig", activeColorOptionIndex == 0 ? 1 : 0);
        return this;
    }

    public DevToDevParamsWrapper AddFinalyzeSkipAnim()
    {
        // Converts the level config's AnimSkip flag to 1 or 0.
        AddParam("SkipAnimation", MatchManager.Instance.LevelConfigMediator.AnimSkip ? 1 : 0);
        return this;
    }

    public DevToDevParamsWrapper AddGoldenTicketAvailability()
    {
        AddParam("GoldenTicket", DependencyInjector.Resolve<ITopScoresModel>().IsEventAvailable.Value ? 1 : 0);
        return this;
    }

    public DevToDevParamsWrapper AddGoldenTicketsCount()
    {
        int lastResultAttempts = PlayerProgressManager.Instance.progress.lastLevelResult.attempts;
        var topScores = DependencyInjector.Resolve<ITopScoresModel>();
        // Returns without adding a key when IsEventAvailable is null or false, so GoldenTicket is
        // absent outside the event.
        if (topScores.IsEventAvailable == null || !topScores.IsEventAvailable.Value)
            return this;

        if (topScores.Cups != null && topScores.Cups.Collection != null)
        {
            // Matches the cup by the last result's attempts and falls back to the last cup.
            // Several matches make SingleOrDefault throw, and an empty collection makes Last
            // throw. Unlike the back-office version there is no win flag, so a loss also reports
            // the cup's tickets.
            var cup = topScores.Cups.Collection.SingleOrDefault(c => c.Attempts.Value == lastResultAttempts);
            if (cup == null)
                cup = topScores.Cups.Collection.Last();

            if (topScores.IsEventAvailable != null && topScores.IsEventAvailable.Value)
                AddParam("GoldenTicket", cup.Tickets.Value);
        }

        return this;
    }

    public DevToDevParamsWrapper AddGoldenTicketData(bool isResult)
    {
        var topScores = DependencyInjector.Resolve<ITopScoresModel>();

        // Hours left, truncated, so 2.7 becomes 2. A negative value is sent as 0 under Time.
        var timeLeft = (int) (topScores.EventExpirationTime.Value - DateTime.UtcNow).TotalHours;

        // groupId and leagueId are omitted without a league. TBEvent_ID is still added as an int
        // either way, so with isResult the EventRewards collection must hold at least one entry
        // for Last to succeed.
        if (topScores.League != null && topScores.League.Value != null)
        {
            AddParam("groupId", topScores.League.Value.GroupId.Value);
            AddParam("leagueId", (int) topScores.League.Value.Type.Value);
        }

        AddParam("TBEvent_ID", isResult
            ? (int) topScores.EventRewards.Collection.Last().EventId.Value
            : (int) topScores.EventId.Value);

        // leaderboardPlace and Tickets are sent only for a result that has a player record.
        if (isResult && topScores.Player.Value != null)
        {
            AddParam("leaderboardPlace", topScores.Player.Value.Position.Value);
            AddParam("Tickets", topScores.Player.Value.Tickets.Value);
        }

        AddParam("Time", timeLeft > 0 ? timeLeft : 0);

        return this;
    }

    /// <summary>
    /// Same percentage as the back-office GetCloseness: config totals of 40 and current totals of
    /// 10 give RoundToInt(1000 / 40) = 25.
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
    /// 0 = not used; 1 = used
    /// </summary>
    public static int IsUsedHelp()
    {
        int usedHelpNumber;
        // Help counts as used when usedStep5 is positive or when any of the seven listed boosters
        // has a positive count in UsedBoosters. Because && binds tighter than ||, each ContainsKey
        // guards its own lookup, and a booster missing from the dictionary counts as unused.
        if (MatchManager.Instance.usedStep5 > 0
            || MatchManager.Instance.UsedBoosters.ContainsKey(GeneralItemId.Eraser) &&
            MatchManager.Instance.UsedBoosters[GeneralItemId.Eraser] > 0
            || MatchManager.Instance.UsedBoosters.ContainsKey(GeneralItemId.ColorMagnet) &&
            MatchManager.Instance.UsedBoosters[GeneralItemId.ColorMagnet] > 0
            || MatchManager.Instance.UsedBoosters.ContainsKey(GeneralItemId.RollingPin) &&
            MatchManager.Instance.UsedBoosters[GeneralItemId.RollingPin] > 0
            || MatchManager.Instance.UsedBoosters.ContainsKey(GeneralItemId.BoxOfSoda) &&
            MatchManager.Instance.UsedBoosters[GeneralItemId.BoxOfSoda] > 0
            || MatchManager.Instance.UsedBoosters.ContainsKey(GeneralItemId.LineBooster) &&
            MatchManager.Instance.UsedBoosters[GeneralItemId.LineBooster] > 0
            || MatchManager.Instance.UsedBoosters.ContainsKey(GeneralItemId.BombBooster) &&
            MatchManager.Instance.UsedBoosters[GeneralItemId.BombBooster] > 0
            || MatchManager.Instance.UsedBoosters.ContainsKey(GeneralItemId.ColorBombBooster) &&
            MatchManager.Instance.UsedBoosters[GeneralItemId.ColorBombBooster] > 0)
            usedHelpNumber = 1;
        else
            usedHelpNumber = 0;
        
        return usedHelpNumber;
    }
    
    /// <summary>
    /// Primary for step 5
    /// </summary>
    public static int GetMovesUsed()
    {
        // Takes stepsLeftForAnalytics for a completed level and stepsLeftOnWin otherwise, then
        // clamps it to 0..Steps before adding five steps per usedStep5.
        var leftSteps = MatchManager.Instance.isCompletedLevel
            ? MatchManager.Instance.stepsLeftForAnalytics
            : MatchManager.Instance.stepsLeftOnWin;
        var allSteps = MatchManager.Instance.LevelConfigMediator.Steps;
        leftSteps = Mathf.Clamp(leftSteps, 0, allSteps);
        int usedSteps = allSteps - leftSteps + MatchManager.Instance.usedStep5 * 5;
        // Dividing as float before scaling keeps the fraction. Steps 25, 10 left and usedStep5 0
        // give 15 / 25 = 60; with usedStep5 1 they give 20 / 25 = 80.
        int movesUsed = Mathf.RoundToInt(((float) usedSteps / allSteps) * 100);
        return movesUsed;
    }
}
