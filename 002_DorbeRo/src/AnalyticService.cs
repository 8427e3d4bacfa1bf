/*
 * Reports gameplay, economy, social and session events to several analytics back ends from one
 * static facade. A typical public method returns at once unless IsEnabled is true. It then reads
 * current state from singletons such as PlayerProgressManager and MatchManager, builds parameters
 * through the fluent DevToDevParamsWrapper or BackOfficeParamsWrapper, and hands them to
 * DevToDevSendEvent or BackOfficeSendEvent. InitializeAnalitics has to run before LevelStart,
 * LevelCompleted and RealPayment, which call the AppsFlyer and Facebook senders it creates. Shared
 * state is those senders, the two last-sent tutorial ids, and MatchManager's
 * LevelAttemptInfoMediator, which ExtraMoves and RealPayment add to and LevelAtempt resets.
 */
using System;
using System.Collections.Generic;
using BackOfficeSDK;
using CustomDebugLogger;
using DevToDev;
using Exceptions;
using Facebook.Unity;
using TelreVex.Analytics;
using UnityEngine;
using DorbeRo.Match2;
using Zenject;

/// <summary>
/// Static class, so every field below is shared by all callers and keeps its value between calls;
/// there is no instance that could be recreated to start over.
/// </summary>
public static class AnalyticService
{
    #region static fields
    
    public const string FC_INDENTIFIER = "telrevex";
    public const string WA_INDENTIFIER = "dorbero";
    /// <summary>
    /// Production DevToDev application id and secret key, returned unchanged by AppIdDevToDev and
    /// SecretKeyDevToDev and passed to DevToDev.Analytics.Initialize in InitializeAnalitics.
    /// </summary>
    private const string DEV_TO_DEV_APP_ID_Prod = "YOUR_DEVTODEV_APP_ID";
    private const string DEV_TO_DEV_SECRET_KEY_Prod = "YOUR_DEVTODEV_SECRET_KEY";
    /// <summary>
    /// Application id that StartSession passes to BackOffice.AppOpen together with the stored
    /// Facebook id.
    /// </summary>
    private const string BACKOFFICE_APP_ID = "YOUR_BACKOFFICE_APP_ID";
    
    #endregion

    /// <summary>
    /// Created in InitializeAnalitics and null before that. SessionOn checks it for null, but
    /// LevelStart, LevelCompleted and RealPayment call it directly, so those methods depend on
    /// initialization having already run.
    /// </summary>
    private static AppsFlayerEvent _sendEventAppsFlayer = null;
    /// <summary>
    /// Facebook counterpart of the sender above, created in the same place. SessionOn guards it
    /// with FB.IsInitialized rather than a null check, while LevelStart, LevelCompleted and
    /// RealPayment call it without a guard.
    /// </summary>
    private static FacebookEvent _sendEventFacebook = null;

    /// <summary>
    /// Last id sent by TutorialState, used to drop an immediate repeat of the same id. It starts at
    /// 0, and ids of 0 or below are rejected before the comparison, so the first positive id is
    /// never dropped.
    /// </summary>
    static int _previousBaseSended = 0;
    /// <summary>
    /// Same role for CustomTutorial, kept separate so that a base tutorial id and a custom tutorial
    /// id with the same number do not suppress each other.
    /// </summary>
    static int _previousCustomSended = 0;
    /// <summary>
    /// Offset added to a custom tutorial id before it goes into the BackOffice Tutorials event,
    /// which also carries the unshifted ids from TutorialState. Custom id 2 is sent there as 35,
    /// while DevToDev receives 2.
    /// </summary>
    const int _tutorialsIdDelta = 33;
    private static float _sessionDuration = 0f;

    #region properties
    /// <summary>
    /// Master switch, false by default. Most event methods return without sending anything while it
    /// is false. InitializeAnalitics, the two send helpers, the Generate builders and
    /// ResetLevelAttemptData do not check it, so a direct caller of the helpers must do the check.
    /// </summary>
    public static bool IsEnabled { get; set; } = false;

    /// <summary>
    /// Negated form of IsEnabled, read by the clan system methods near the end of the class.
    /// </summary>
    public static bool IsDisabled => !IsEnabled;
    
    /// <summary>
    /// Returns the production app id constant with no build or platform switch; SecretKeyDevToDev
    /// below works the same way.
    /// </summary>
    static string AppIdDevToDev
    {
        get
        {
            return DEV_TO_DEV_APP_ID_Prod;
        }
    }

    static string SecretKeyDevToDev
    {
        get
        {
            return DEV_TO_DEV_SECRET_KEY_Prod;
        }
    }
    
    #endregion

    /// <summary>
    /// Forwards straight to BackOffice.SendEvent with no IsEnabled check, so anything that calls it
    /// directly sends even while analytics is disabled.
    /// </summary>
    public static void BackOfficeSendEvent(string eventName, CustomParams eventParams)
    {
      BackOffice.SendEvent(eventName, eventParams);
    }
    
    /// <summary>
    /// Unwraps the Params collection from the wrapper's DevToDevCustomParams before handing it to
    /// DevToDev.Analytics.CustomEvent; like the BackOffice helper it does not check IsEnabled.
    /// </summary>
    public static void DevToDevSendEvent(string eventName, DevToDevCustomParams eventParams)
    {
      DevToDev.Analytics.CustomEvent(eventName, eventParams.Params);
    }

    /// <summary>
    /// Sets DevToDev user properties, starts DevToDev and creates the AppsFlyer and Facebook
    /// senders. It has no IsEnabled check of its own, so SDK initialization and sender creation
    /// happen either way. The four user-data calls before them return early if IsEnabled is still
    /// false when this runs.
    /// </summary>
    public static void InitializeAnalitics()
    {
        // The DevToDev user id is assigned only when a Facebook id is stored; with a null or empty
        // fbId it is left unset here.
        if (!string.IsNullOrEmpty(PlayerProgressManager.Instance.progress.fbId))
            DevToDev.Analytics.UserId = PlayerProgressManager.Instance.progress.fbId;

        // Levels are reported one higher than the stored currentLevel, the same +1 that LevelUp
        // uses; a stored 0 is reported as level 1.
        DevToDev.Analytics.CurrentLevel(PlayerProgressManager.Instance.progress.currentLevel + 1);
        // These user-data calls run before DevToDev.Analytics.Initialize below, and each of them
        // returns immediately when IsEnabled is false.
        PushAvailable();
        SoundOn(PlayerProgressManager.Instance.progress.projectSettings.sound);
        SFXOn(PlayerProgressManager.Instance.progress.projectSettings.music);
        SetReferralSource();
      
        // Logging is switched off before Initialize is called.
        DevToDev.Analytics.SetActiveLog(false);
        DevToDev.Analytics.Initialize(AppIdDevToDev, SecretKeyDevToDev);
        // The AppsFlyer sender is the AFAndroid implementation of AppsFlayerEvent. Each sender
        // gets its Initialization call right after construction.
        _sendEventAppsFlayer = new AFAndroid();
        _sendEventAppsFlayer.Initialization();
        _sendEventFacebook = new FacebookEvent();
        _sendEventFacebook.Initialization();
        
    }

    /// <summary>
    /// Opens a session on three services in turn: DevToDev, then BackOffice with the app id and the
    /// stored Facebook id (which may be empty), then AppsFlyer's launch tracking. EndSession closes
    /// only the DevToDev session.
    /// </summary>
    public static void StartSession()
    {
        if (!IsEnabled) {
            return;
        }
        DevToDev.Analytics.StartSession();
      
        BackOffice.AppOpen(BACKOFFICE_APP_ID, PlayerProgressManager.Instance.progress.fbId);
        
        AppsFlyer.trackAppLaunch();
        DebugLogger.D($"StartSession", LogColor.White, LogTags.Analytics);
    }
    
    /// <summary>
    /// Sends a retention-day ping to AppsFlyer and Facebook. The AppsFlyer call is skipped while
    /// its sender is null, and the Facebook call is skipped while FB.IsInitialized is false.
    /// </summary>
    public static void SessionOn ()
    {
        if (!IsEnabled) {
            return;
        }
        if (_sendEventAppsFlayer != null)
        _sendEventAppsFlayer.RetentionDay();

        if (FB.IsInitialized)
            _sendEventFacebook.RetentionDay();
    }

    /// <summary>
    /// Closes the DevToDev session opened by StartSession; BackOffice and AppsFlyer get no matching
    /// end call here.
    /// </summary>
    public static void EndSession()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDev.Analytics.EndSession();
        DebugLogger.D($"EndSession", LogColor.White, LogTags.Analytics);
    }

    /// <summary>
    /// Reports a loading step with the scene name under the key LoadingStage. DevToDev receives it
    /// as event LoadingStage and BackOffice as Loading Stage X, so the two back ends record the
    /// same step under different event names.
    /// </summary>
    public static void LoadingStage(string sceneName)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddParam("LoadingStage", sceneName);
        DevToDevSendEvent("LoadingStage", paramsDevToDev.EventParams);
    
        BackOfficeParamsWrapper paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("LoadingStage", sceneName);
        BackOfficeSendEvent("Loading Stage X", paramsBackOffice.EventParams);
    }
    
    /// <summary>
    /// Reports that a window opened. The DevToDev event adds crown_level, card_id and TBEvent_ID
    /// only when they apply. The BackOffice event always carries all three, filling in 0 or None
    /// when they do not apply, so its set of columns stays fixed.
    /// </summary>
    public static void WindowOpen(string location, string postCardId = "")
    {
       
        if (!IsEnabled)
        {
            return;
        }

        var devToDevParams  = new DevToDevParamsWrapper();
        devToDevParams.AddVersion().AddCDNRevision().AddABData().AddParam("name", location).AddIncreasedCurrentLevel().AddMap();
        // crown_level is read from CrownRushManager only for the CrownRush window, and only when
        // Crown Rush is enabled in GeneralPlayerPrefs.
        if (location.Equals(AnalyticsConstantEvents.Locations.CrownRush.ToString()) && GeneralPlayerPrefs.crEnabled)
        {
            devToDevParams.AddParam("crown_level", CrownRushManager.Instance.CurrentLevel);
        }

        // card_id is attached only for the PostCardView window, and only when postCardId differs
        // from the empty default.
        if (location.Equals(AnalyticsConstantEvents.Locations.PostCardView.ToString()) && postCardId != string.Empty)
        {
            devToDevParams.AddParam("card_id", postCardId);
        }

        // TBEvent_ID is attached only while PlayerProgressManager reports a HillClimb event as
        // available.
        if (PlayerProgressManager.Instance.IsHillClimbEventAvailable())
        {
            devToDevParams.AddParam("TBEvent_ID", PlayerProgressManager.Instance.progress.hcProgress.eventId);
        }
        
        DevToDevSendEvent("WindowOpen", devToDevParams.EventParams);

        var bfParams =  new BackOfficeParamsWrapper();
        bfParams.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("name", location).AddIncreasedCurrentLevel().AddMap();
        // For BackOffice the CrownRush window takes its level from AddCrownLevel without the
        // crEnabled check used above; any other window gets crown_level 0.
        if (location.Equals(AnalyticsConstantEvents.Locations.CrownRush.ToString()))
        {
            bfParams.AddCrownLevel();
        }
        else
        {
            bfParams.AddParam("crown_level", 0);
        }
        bfParams.AddCrownAvailability();
        // A null or empty postCardId becomes None whatever the window: a PostCardView open with
        // card 12 sends 12, a Bank open sends None.
        bfParams.AddParam("card_id", !string.IsNullOrEmpty(postCardId) ? postCardId : "None");
        bfParams.AddParam("TBEvent_ID", PlayerProgressManager.Instance.IsHillClimbEventAvailable() ? PlayerProgressManager.Instance.progress.hcProgress.eventId : "None");
        
        BackOfficeSendEvent("WindowOpen", bfParams.EventParams);
    }

    /// <summary>
    /// Sends a LevelAttempt record built from current match state, then clears the accumulated
    /// attempt counters so that the next attempt starts from zero.
    /// </summary>
    public static void LevelAtempt()
    {
        if (!IsEnabled)
        {
            return;
        }

        LevelAttemptInfo levelInfo = GenerateParamsForLevelAttempt();
        // Keeps only year, month and day and sets the time to midnight, so 14:35 on a day becomes
        // 00:00 of that day, with an Unspecified kind. GenerateParamsForLevelAttempt already
        // produces midnight values, so here such a value comes out unchanged.
        var formatedTime = new DateTime(levelInfo.LevelVerDate.Year, levelInfo.LevelVerDate.Month, levelInfo.LevelVerDate.Day, 0, 0, 0, 0);
        levelInfo.LevelVerDate = formatedTime;
        BackOffice.LevelAttempt(levelInfo);

        ResetLevelAttemptData();
    }

    /// <summary>
    /// Overload for a caller-built LevelAttemptInfo, for example one captured earlier with
    /// GenerateParamsForLevelAttempt. It normalizes the date the same way and still resets the
    /// mediator, even though it read nothing from it.
    /// </summary>
    public static void LevelAtempt(LevelAttemptInfo levelInfo)
    {
        if (!IsEnabled)
        {
            return;
        }
        var formatedTime = new DateTime(levelInfo.LevelVerDate.Year, levelInfo.LevelVerDate.Month, levelInfo.LevelVerDate.Day, 0, 0, 0, 0);
        levelInfo.LevelVerDate = formatedTime;
        BackOffice.LevelAttempt(levelInfo);

        ResetLevelAttemptData();
    }

    /// <summary>
    /// Replaces MatchManager's LevelAttemptInfoMediator with a new object and zeroes the counters
    /// that ExtraMoves (GoldValue) and RealPayment (Gross) add to during a level. Completed and
    /// UnusedSteps are not assigned, so they keep whatever a newly constructed LevelAttemptInfo
    /// holds.
    /// </summary>
    static void ResetLevelAttemptData()
    {
        MatchManager.Instance.LevelAttemptInfoMediator = new LevelAttemptInfo();
        MatchManager.Instance.LevelAttemptInfoMediator.AddSteps = 0;
        MatchManager.Instance.LevelAttemptInfoMediator.BoostsBeforeLvl = 0;
        MatchManager.Instance.LevelAttemptInfoMediator.BoostsOnLvl = 0;
        MatchManager.Instance.LevelAttemptInfoMediator.NewDepositor = 0;
        MatchManager.Instance.LevelAttemptInfoMediator.Gross = 0;
        MatchManager.Instance.LevelAttemptInfoMediator.GoldValue = 0;
        MatchManager.Instance.LevelAttemptInfoMediator.CoinsSpent = 0;
        // LevelVer 1 and the fixed date on the next line are the same fallback that
        // GenerateParamsForLevelAttempt uses when a level config has no FileChangeData.
        MatchManager.Instance.LevelAttemptInfoMediator.LevelVer = 1; //default
        MatchManager.Instance.LevelAttemptInfoMediator.LevelVerDate = new DateTime(2018, 7, 31, 0, 0, 0); //default
    }

    /// <summary>
    /// Takes a snapshot of the current level attempt from player progress, MatchManager's level
    /// config, its live goals and the LevelAttemptInfoMediator counters. It has no IsEnabled check
    /// and sends nothing, so it can capture data before the match state changes.
    /// </summary>
    public static LevelAttemptInfo GenerateParamsForLevelAttempt()
    {
        var levelAttemptInfo = new LevelAttemptInfo();

        levelAttemptInfo.BundleVersion = PlayerProgressManager.Instance.progress.cdnRevision;

        // ABGroup is the test id and group joined by an underscore, so id 4 and group B give 4_B.
        // A missing A/B test, or one that has not finished loading, gives None.
        if (PlayerProgressManager.Instance.progress.abTest != null && PlayerProgressManager.Instance.progress.abTest.wasLoaded)
        {
            levelAttemptInfo.ABGroup = $"{PlayerProgressManager.Instance.progress.abTest.id}_{PlayerProgressManager.Instance.progress.abTest.group}";
        }
        else
        {
            levelAttemptInfo.ABGroup = "None";
        }

        levelAttemptInfo.IsTutorial = MatchManager.WasTutorialOnLevel;
        // TypeId is 1 for a regular level and 2 when the last level result was played in HillClimb
        // mode.
        levelAttemptInfo.TypeId = 1;
        if (PlayerProgressManager.Instance.progress.lastLevelResult.playMode.Equals(PlayMode.HillClimb))
        {
            levelAttemptInfo.TypeId = 2;
        }

        // getLevel is reported plus one, so a zero-based level 9 is sent as 10.
        levelAttemptInfo.LevelId = MatchManager.Instance.getLevel + 1;

        // Up to four goal targets are copied from the level config, and a level with fewer goals
        // gets 0 in the unused slots: two goals of 30 and 12 give 30, 12, 0, 0.
        levelAttemptInfo.Goal1 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 0 ? MatchManager.Instance.LevelConfigMediator.GoalsLevel[0].count : 0;
        levelAttemptInfo.Goal2 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 1 ? MatchManager.Instance.LevelConfigMediator.GoalsLevel[1].count : 0;
        levelAttemptInfo.Goal3 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 2 ? MatchManager.Instance.LevelConfigMediator.GoalsLevel[2].count : 0;
        levelAttemptInfo.Goal4 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 3 ? MatchManager.Instance.LevelConfigMediator.GoalsLevel[3].count : 0;

        // With a pending victory, the collected amount is taken to be the full target. Otherwise
        // it is the target minus what is still left in MatchManager.goals, so a target of 30 with
        // 8 remaining gives 22. The second form indexes goals by the same position, so goals needs
        // at least as many entries as GoalsLevel.
        if (PlayerProgressManager.Instance.progress.lastLevelResult.isHavePendingVictory)
        {
            levelAttemptInfo.TilesRec1 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 0 ? MatchManager.Instance.LevelConfigMediator.GoalsLevel[0].count : 0;
            levelAttemptInfo.TilesRec2 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 1 ? MatchManager.Instance.LevelConfigMediator.GoalsLevel[1].count : 0;
            levelAttemptInfo.TilesRec3 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 2 ? MatchManager.Instance.LevelConfigMediator.GoalsLevel[2].count : 0;
            levelAttemptInfo.TilesRec4 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 3 ? MatchManager.Instance.LevelConfigMediator.GoalsLevel[3].count : 0;
        }
        else
        {
            levelAttemptInfo.TilesRec1 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 0 ? (MatchManager.Instance.LevelConfigMediator.GoalsLevel[0].count - MatchManager.Instance.goals[0].count) : 0;
            levelAttemptInfo.TilesRec2 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 1 ? (MatchManager.Instance.LevelConfigMediator.GoalsLevel[1].count - MatchManager.Instance.goals[1].count) : 0;
            levelAttemptInfo.TilesRec3 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 2 ? (MatchManager.Instance.LevelConfigMediator.GoalsLevel[2].count - MatchManager.Instance.goals[2].count) : 0;
            levelAttemptInfo.TilesRec4 = MatchManager.Instance.LevelConfigMediator.GoalsLevel.Count > 3 ? (MatchManager.Instance.LevelConfigMediator.GoalsLevel[3].count - MatchManager.Instance.goals[3].count) : 0;
        }

        levelAttemptInfo.StepsLim = MatchManager.Instance.LevelConfigMediator.Steps;
        // These counters come from the mediator that ExtraMoves and RealPayment add to during the
        // level and that ResetLevelAttemptData clears after each send.
        levelAttemptInfo.Completed = MatchManager.Instance.LevelAttemptInfoMediator.Completed;
        levelAttemptInfo.AddSteps = MatchManager.Instance.LevelAttemptInfoMediator.AddSteps;
        levelAttemptInfo.BoostsOnLvl = MatchManager.Instance.LevelAttemptInfoMediator.BoostsOnLvl;
        levelAttemptInfo.BoostsBeforeLvl = MatchManager.Instance.LevelAttemptInfoMediator.BoostsBeforeLvl;
        levelAttemptInfo.UnusedSteps = MatchManager.Instance.LevelAttemptInfoMediator.UnusedSteps;
        levelAttemptInfo.GoldValue = MatchManager.Instance.LevelAttemptInfoMediator.GoldValue;
        levelAttemptInfo.CoinsSpent = MatchManager.Instance.LevelAttemptInfoMediator.CoinsSpent;
        levelAttemptInfo.NewDepositor = MatchManager.Instance.LevelAttemptInfoMediator.NewDepositor;
        levelAttemptInfo.Gross = MatchManager.Instance.LevelAttemptInfoMediator.Gross;

        // Level version and its date come from the config's FileChangeData, with the date cut to
        // midnight. Without FileChangeData the fallback is version 1 and a fixed default date.
        if (MatchManager.Instance.LevelConfigMediator.Config.FileChangeData != null)
        {
            levelAttemptInfo.LevelVer = MatchManager.Instance.LevelConfigMediator.Config.FileChangeData.Version;
            var date = MatchManager.Instance.LevelConfigMediator.Config.FileChangeData.Date;
            var formatedTime = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, 0);
            levelAttemptInfo.LevelVerDate = formatedTime;
        }
        else
        {
            levelAttemptInfo.LevelVer = 1;
            levelAttemptInfo.LevelVerDate = new DateTime(2018, 7, 31, 0, 0, 0, 0);
        }

        return levelAttemptInfo;
    }

    /// <summary>
    /// Reports collected rewards in three passes. First comes a DevToDev currency accrual per item,
    /// skipped in HillClimb play mode; then one DevToDev RewardCollect event per item; then a
    /// single BackOffice RewardCollect event for the whole list. With an empty list the two loops
    /// send nothing, but the BackOffice event is still sent.
    /// </summary>
    public static void RewardCollect(List<RewardItem> reward, AnalyticsConstantEvents.Locations location)
    {
        if (!IsEnabled)
        {
            return;
        }

        foreach (RewardItem rItem in reward)
        {
            // The play mode is read from MatchManager's widget on every iteration. HillClimb
            // rewards are left out of currency accrual but still appear in the events below.
            if (MatchManager.Instance.playModeWidget.GetCurrentPlayMode != PlayMode.HillClimb)
            {
                // Rewards collected in the Bank location count as purchased currency; rewards
                // anywhere else count as earned.
                Analytics.CurrencyAccrual((double)rItem.quantity, rItem.id.ToString(), (location == AnalyticsConstantEvents.Locations.Bank) ? AccrualType.Purchase : AccrualType.Earned);
            }
        }

        foreach (RewardItem rItem in reward)
        {
            DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
            paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddParam("type", rItem.id.ToString()).AddParam("amount", rItem.quantity).AddParam("locationName", location.ToString()).AddIncreasedCurrentLevel().AddMap();

            // HillClimb rewards carry the event id and the hours left from
            // GetHillClimbEndTimeInHours; daily bonus rewards carry the wheel's use count.
            if (location.Equals(AnalyticsConstantEvents.Locations.HillClimb))
            {
                paramsDevToDev.AddParam("TBEvent_ID", PlayerProgressManager.Instance.progress.hcProgress.eventId);
                paramsDevToDev.AddParam("TimeLeft", PlayerProgressManager.Instance.GetHillClimbEndTimeInHours());
            }

            if (location.Equals(AnalyticsConstantEvents.Locations.DailyBonus))
            {
                paramsDevToDev.AddParam("DailyBonusNumberOfUses", PlayerProgressManager.Instance.progress.wheel.numberOfUses);
            }

            DevToDevSendEvent("RewardCollect", paramsDevToDev.EventParams);
        }

    
        var paramsBackOffice = new BackOfficeParamsWrapper();
        // One row for the whole reward list. Gold and eleven item types are written through
        // AddGoldFromReward and AddItemFromReward, and DailyBonusNumberOfUses is 0 outside the
        // DailyBonus location.
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("locationName", location.ToString()).AddIncreasedCurrentLevel().AddGoldFromReward(reward).AddItemFromReward(reward, GeneralItemId.Eraser).AddItemFromReward(reward, GeneralItemId.ColorMagnet).AddItemFromReward(reward, GeneralItemId.RollingPin).AddItemFromReward(reward, GeneralItemId.BoxOfSoda).AddItemFromReward(reward, GeneralItemId.BombBooster).AddItemFromReward(reward, GeneralItemId.ColorBombBooster).AddItemFromReward(reward, GeneralItemId.LineBooster).AddItemFromReward(reward, GeneralItemId.infinityLives).AddItemFromReward(reward, GeneralItemId.infinityBombBooster).AddItemFromReward(reward, GeneralItemId.infinityColorBombBooster).AddItemFromReward(reward, GeneralItemId.infinityLineBooster).AddParam("DailyBonusNumberOfUses", location.Equals(AnalyticsConstantEvents.Locations.DailyBonus) ? PlayerProgressManager.Instance.progress.wheel.numberOfUses : 0).AddMap();
        // Outside HillClimb the event id and time left are still sent, as None and 0, so the
        // BackOffice columns stay the same for every location.
        if (location.Equals(AnalyticsConstantEvents.Locations.HillClimb))
        {
            paramsBackOffice.AddParam("TBEvent_ID", PlayerProgressManager.Instance.progress.hcProgress.eventId);
            paramsBackOffice.AddParam("TimeLeft", PlayerProgressManager.Instance.GetHillClimbEndTimeInHours());
        }
        else
        {
            paramsBackOffice.AddParam("TBEvent_ID", "None");
            paramsBackOffice.AddParam("TimeLeft", 0);
        }

        BackOfficeSendEvent("RewardCollect", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// Wraps a single item and amount in a one-element list so it can be passed to RewardCollect;
    /// (Eraser, 3) gives one RewardItem with quantity 3.
    /// </summary>
    public static List<RewardItem> ConvertRewardToArray(GeneralItemId itemId, int itemQuantity)
    {
        List<RewardItem> reward = new List<RewardItem>();
        reward.Add(new RewardItem { id = itemId, quantity = itemQuantity });
        return reward;
    }

    /// <summary>
    /// Stores the notification setting in DevToDev user data as the string On or Off rather than as
    /// a boolean.
    /// </summary>
    public static void PushAvailable()
    {
        if (!IsEnabled)
        {
            return;
        }

        String pa = PlayerProgressManager.Instance.progress.projectSettings.notification ? "On" : "Off";
        DevToDev.Analytics.ActiveUser.SetUserData("PushAvailable", pa);
        DebugLogger.D($"DevToDev - {"PushAvailable"} = {pa}", LogColor.White, LogTags.Analytics);
    }

    /// <summary>
    /// SoundOn and SFXOn store the boolean they are given under Sound_on and SFX_on respectively,
    /// and log the value.
    /// </summary>
    public static void SoundOn(bool state)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDev.Analytics.ActiveUser.SetUserData("Sound_on", state);
        DebugLogger.D($"DevToDev - {"Sound_on"} = {state}", LogColor.White, LogTags.Analytics);
    }

    public static void SFXOn(bool state)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDev.Analytics.ActiveUser.SetUserData("SFX_on", state);
        DebugLogger.D($"DevToDev - {"SFX_on"} = {state}", LogColor.White, LogTags.Analytics);
    }

    /// <summary>
    /// Stores the current coin count from player progress as the GoldBalance user property.
    /// </summary>
    public static void GoldBalance()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDev.Analytics.ActiveUser.SetUserData("GoldBalance", PlayerProgressManager.Instance.progress.coins);
        DebugLogger.D($"DevToDev - {"GoldBalance"} = {PlayerProgressManager.Instance.progress.coins}", LogColor.White, LogTags.Analytics);
    }

    /// <summary>
    /// Stores the player's current count of one booster in a user property named after the booster.
    /// boosterName must name a GeneralItemId member exactly, since Enum.Parse is case-sensitive
    /// here and throws ArgumentException for a string that names no member.
    /// </summary>
    public static void BoosterAbilityBalance(string boosterName)
    {
        if (!IsEnabled)
        {
            return;
        }

        int ba = PlayerProgressManager.Instance.GetBoosterCount((GeneralItemId)Enum.Parse(typeof(GeneralItemId), boosterName));
        DevToDev.Analytics.ActiveUser.SetUserData(boosterName, ba);
        DebugLogger.D($"DevToDev - Boosters and Abilities = {boosterName}, {ba}", LogColor.White, LogTags.Analytics);
    }

    /// <summary>
    /// Sends a referral with fixed literal values for source and campaign; nothing in this method
    /// reads an install source.
    /// </summary>
    private static void SetReferralSource()
    {
        if (!IsEnabled)
        {
            return;
        }

        Dictionary<ReferralProperty, string> param =
           new Dictionary<ReferralProperty, string>() {
                 {ReferralProperty.Source, "Chanel"},
                 {ReferralProperty.Campaign, "Campaign"} };
        DevToDev.Analytics.Referral(param);
    }

    /// <summary>
    /// A positive currency means gold was paid, which sends a BuyBoosters event and a Purchase
    /// accrual. Zero or a negative currency sends only an Earned accrual. Accruals are skipped in
    /// HillClimb mode. The balance property is refreshed in every enabled case, so typeItem has to
    /// be a valid GeneralItemId name.
    /// </summary>
    public static void BoostersBuy(string typeItem, int amount, int currency)
    {
        if (!IsEnabled)
        {
            return;
        }
        //Не стал разделять с каких платежей в нативных. Покупка бустера атомарна и пишется до того, как в внутренние бустеры
        //переменной игрока добавится приобретенный бустер. Сейчас пишется отдельно событие на покупку внутри, когда он потрачен
        //и там прописано больше информации. Назначение - статистика покупок и траты - одно.
        if (currency > 0)
        {
            DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
            paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddParam("name", typeItem).AddParam("amount", amount).AddParam("goldSpend", currency).AddIncreasedCurrentLevel().AddMap().AddHillClimbData();
            DevToDevSendEvent("BuyBoosters", paramsDevToDev.EventParams);

            if (MatchManager.Instance.playModeWidget.GetCurrentPlayMode != PlayMode.HillClimb)
            {
                DevToDev.Analytics.CurrencyAccrual((double)amount, typeItem, AccrualType.Purchase);
                DebugLogger.D($"DevToDev - CurrencyAccrual = {amount.ToString()}, {typeItem}, {AccrualType.Purchase}", LogColor.White, LogTags.Analytics);
            }
        }
        else
        {
            if (MatchManager.Instance.playModeWidget.GetCurrentPlayMode != PlayMode.HillClimb)
            {
                DevToDev.Analytics.CurrencyAccrual((double)amount, typeItem, AccrualType.Earned);
                DebugLogger.D($"DevToDev - CurrencyAccrual = {amount.ToString()}, {typeItem}, {AccrualType.Earned}", LogColor.White, LogTags.Analytics);
            }
        }
        // Runs after both branches and reads the count stored in PlayerProgressManager at this
        // moment.
        BoosterAbilityBalance(typeItem);
    }

    /// <summary>
    /// Reports a booster use to DevToDev and BackOffice and refreshes the booster balance. The
    /// BackOffice row also carries Time, which is the TotalSeconds() value of the unlimited-booster
    /// end time when an unlimited booster of the same type is still running, and 0 otherwise.
    /// </summary>
    public static void BoosterSpend(GeneralItemId typeItem, int amount)
    {
        if (!IsEnabled) {
            return;
        }
        var devToDevParams = new DevToDevParamsWrapper();
        devToDevParams.AddVersion().AddCDNRevision().AddABData().AddParam("name", typeItem.ToString()).AddParam("amount", amount).AddLastPlayedLevel().AddCurrentLevelDDAColorConfig().AddMap().AddHillClimbData();
        DevToDevSendEvent("BoostersSpend", devToDevParams.EventParams);

        // A QuickTip location on MatchManager is changed to PreStart after the DevToDev event has
        // been sent, so that event is built with QuickTip still in place.
        if (MatchManager.Instance.location.Equals(AnalyticsConstantEvents.Locations.QuickTip))
        {
            MatchManager.Instance.location = AnalyticsConstantEvents.Locations.PreStart;
        }

        BoosterAbilityBalance(typeItem.ToString());

        var bfParams = new BackOfficeParamsWrapper();
        bfParams.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("name", typeItem.ToString()).AddParam("amount", amount).AddLastPlayedLevel().AddMap().AddHillClimbData();
        var pPrefsInfBooster = PlayerProgressManager.Instance.progress.infinityBooster;
        if (pPrefsInfBooster.booster == typeItem && DateTime.UtcNow < pPrefsInfBooster.unlimitedBoosterEnding)
            bfParams.AddParam("Time", (int)pPrefsInfBooster.unlimitedBoosterEnding.TotalSeconds());
        else
            bfParams.AddParam("Time", 0);
        bfParams.AddCurrentLevelDDAColorConfig();
        BackOfficeSendEvent("BoostersSpend", bfParams.EventParams);
    }

    /// <summary>
    /// Reports the use of a booster covered by an active unlimited period. Nothing is sent unless
    /// the stored unlimited booster matches typeItem and its end time is still in the future. The
    /// amount is fixed at 1, under the same BoostersSpend event name that BoosterSpend uses.
    /// </summary>
    public static void InfinityBoosterSpend(GeneralItemId typeItem)
    {
        if (!IsEnabled) {
            return;
        }
        if (PlayerProgressManager.Instance.progress.infinityBooster.unlimitedBoosterEnding > DateTime.UtcNow &&
            PlayerProgressManager.Instance.progress.infinityBooster.booster.Equals(typeItem))
        {
            // Remaining seconds are the difference of two DateOptions.ConvertToTimestamp values,
            // so an end 90 seconds from now gives 90, narrowed to int. DevToDev receives this as a
            // string under unlim_booster, BackOffice as a number under Time.
            long unlimtedSeconds = (DateOptions.ConvertToTimestamp(PlayerProgressManager.Instance.progress.infinityBooster.unlimitedBoosterEnding) 
                                - DateOptions.ConvertToTimestamp(DateTime.UtcNow));
            int unlimitedBoosterLeftSeconds = (int)unlimtedSeconds;

            DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
            paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddParam("name", typeItem.ToString())
                .AddParam("amount", 1).AddIncreasedCurrentLevel().AddMap().AddHillClimbData();
            paramsDevToDev.AddParam("unlim_booster", unlimitedBoosterLeftSeconds.ToString());
            // The location is adjusted twice: None becomes PreStart before the DevToDev event is
            // sent, and QuickTip becomes PreStart after it.
            if (MatchManager.Instance.location.Equals(AnalyticsConstantEvents.Locations.None))
            {
                MatchManager.Instance.location = AnalyticsConstantEvents.Locations.PreStart;
            }

            DevToDevSendEvent("BoostersSpend", paramsDevToDev.EventParams);
            if (MatchManager.Instance.location.Equals(AnalyticsConstantEvents.Locations.QuickTip))
            {
                MatchManager.Instance.location = AnalyticsConstantEvents.Locations.PreStart;
            }

            var bfParams = new BackOfficeParamsWrapper();
            bfParams.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("name", typeItem.ToString())
                .AddParam("amount", 1).AddLastPlayedLevel().AddMap().AddHillClimbData();
            var pPrefsInfBooster = PlayerProgressManager.Instance.progress.infinityBooster;
            if (pPrefsInfBooster.booster == typeItem && DateTime.UtcNow < pPrefsInfBooster.unlimitedBoosterEnding)
                bfParams.AddParam("Time", unlimitedBoosterLeftSeconds);
            else
                bfParams.AddParam("Time", 0);
            bfParams.AddCurrentLevelDDAColorConfig();
            BackOfficeSendEvent("BoostersSpend", bfParams.EventParams);
        }
    }

    /// <summary>
    /// Starts a DevToDev progression event keyed by MatchManager.nameConfig with empty parameters;
    /// EndProgressionEvent closes it with the same key.
    /// </summary>
    public static void StartProgressionEvent()
    {
        if (!IsEnabled)
        {
            return;
        }
        Analytics.StartProgressionEvent(MatchManager.Instance.nameConfig, new LocationEventParams());
        DebugLogger.D($"DevToDev - {$"StartProgressionEvent"} = {MatchManager.Instance.nameConfig}", LogColor.White, LogTags.Analytics);
    }

    /// <summary>
    /// Ends the progression event opened by StartProgressionEvent, reporting success, duration, and
    /// what was spent and earned.
    /// </summary>
    public static void EndProgressionEvent(bool isCompleted)
    {
        if (!IsEnabled)
        {
            return;
        }

        Dictionary<string, int> spent = new Dictionary<string, int>();

        // Spent lists each used booster with a non-zero count. It leaves out LevelAbility, and
        // also the one ability among Eraser, RollingPin, BoxOfSoda and ColorMagnet that matches
        // idTutorialOpenAbility.
        foreach (var bIt in MatchManager.Instance.UsedBoosters)
        {
            if (bIt.Key.Equals(GeneralItemId.LevelAbility) || bIt.Value == 0)
                continue;
            if ((MatchManager.Instance.idTutorialOpenAbility == GeneralItemId.Eraser && bIt.Key.Equals(GeneralItemId.Eraser))
                || (MatchManager.Instance.idTutorialOpenAbility == GeneralItemId.RollingPin && bIt.Key.Equals(GeneralItemId.RollingPin))
                || (MatchManager.Instance.idTutorialOpenAbility == GeneralItemId.BoxOfSoda && bIt.Key.Equals(GeneralItemId.BoxOfSoda))
                || (MatchManager.Instance.idTutorialOpenAbility == GeneralItemId.ColorMagnet && bIt.Key.Equals(GeneralItemId.ColorMagnet)))
                continue;

            spent.Add(bIt.Key.ToString(), bIt.Value);
        }
        
        // Extra moves are added only when usedStep5 is above zero, while gold is added even when
        // it is zero. Dictionary.Add throws on a repeated key, so this relies on steps5 not
        // already being in UsedBoosters with a non-zero count.
        if (MatchManager.Instance.usedStep5 > 0)
            spent.Add(GeneralItemId.steps5.ToString(), MatchManager.Instance.usedStep5);
        spent.Add("gold", MatchManager.Instance.GoldSpendForLevel);

        Dictionary<string, int> earned = new Dictionary<string, int>();
        // Stars are reported only for a completed level; a failed level sends an empty earned set.
        if (isCompleted)
            earned.Add("starsNumber", PlayerProgressManager.Instance.progress.lastLevelResult.stars);

        LocationEventParams locationEventWithParams = new LocationEventParams();
        locationEventWithParams.SetSuccessfulCompletion(isCompleted);
        // Duration in seconds since the activity start, truncated by the cast: 125.7 minus 5.2
        // gives 120.5, which becomes 120.
        locationEventWithParams.SetDuration((long)(Time.timeSinceLevelLoad - MatchManager.Instance.activityStartTimestamp));
        locationEventWithParams.SetSpent(spent);
        locationEventWithParams.SetEarned(earned);

        Analytics.EndProgressionEvent(MatchManager.Instance.nameConfig, locationEventWithParams);
        DebugLogger.D($"DevToDev - {$"EndProgressionEvent = "}{locationEventWithParams}", LogColor.White, LogTags.Analytics);
    }

    /// <summary>
    /// Reports a level-up to DevToDev with the one-based level and the caller's resource snapshot.
    /// It then reports to BackOffice with the gold balance and the stored counts of seven booster
    /// and ability types.
    /// </summary>
    public static void LevelUp(Dictionary<string, int> nowResources)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDev.Analytics.LevelUp(PlayerProgressManager.Instance.progress.currentLevel + 1, nowResources);
        DebugLogger.D($"DevToDev - {$"LevelUp : {PlayerProgressManager.Instance.progress.currentLevel + 1} "}{nowResources}", LogColor.White, LogTags.Analytics);

        var levelUpParams = new BackOfficeParamsWrapper();
        levelUpParams.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("GoldBalance", PlayerProgressManager.Instance.progress.coins);
        levelUpParams.AddParam(GeneralItemId.BombBooster.ToString(), PlayerProgressManager.Instance.GetBoosterCount(GeneralItemId.BombBooster));
        levelUpParams.AddParam(GeneralItemId.ColorBombBooster.ToString(), PlayerProgressManager.Instance.GetBoosterCount(GeneralItemId.ColorBombBooster));
        levelUpParams.AddParam(GeneralItemId.LineBooster.ToString(), PlayerProgressManager.Instance.GetBoosterCount(GeneralItemId.LineBooster));
        levelUpParams.AddParam(GeneralItemId.Eraser.ToString(), PlayerProgressManager.Instance.GetBoosterCount(GeneralItemId.Eraser));
        levelUpParams.AddParam(GeneralItemId.ColorMagnet.ToString(), PlayerProgressManager.Instance.GetBoosterCount(GeneralItemId.ColorMagnet));
        levelUpParams.AddParam(GeneralItemId.RollingPin.ToString(), PlayerProgressManager.Instance.GetBoosterCount(GeneralItemId.RollingPin));
        levelUpParams.AddParam(GeneralItemId.BoxOfSoda.ToString(), PlayerProgressManager.Instance.GetBoosterCount(GeneralItemId.BoxOfSoda));
        
        BackOfficeSendEvent("LevelUp", levelUpParams.EventParams);
    }

    /// <summary>
    /// Reports a level start to both back ends, then tells AppsFlyer and Facebook that a level was
    /// reached. DevToDev gets crown_level only when Crown Rush is enabled. BackOffice always gets
    /// crown level and availability, plus the state of three unlimited boosters; infinite lives are
    /// not included.
    /// </summary>
    public static void LevelStart()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddLastPlayedLevel();
        if (GeneralPlayerPrefs.crEnabled)
        {
            paramsDevToDev.AddParam("crown_level", CrownRushManager.Instance.CurrentLevel);
        }
        paramsDevToDev.AddCurrentLevelDDAColorConfig();
        paramsDevToDev.AddGoldenTicketAvailability();

        DevToDevSendEvent("LevelStart", paramsDevToDev.EventParams);
        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddLastPlayedLevel();
        paramsBackOffice.AddCrownLevel();
        paramsBackOffice.AddCrownAvailability();
        paramsBackOffice.AddCurrentLevelDDAColorConfig();
        paramsBackOffice.AddGoldenTicketAvailability();
        var pPrefsInfinityBooster = PlayerProgressManager.Instance.progress.infinityBooster;
        paramsBackOffice.AddInfinityBoosterFromDict(GeneralItemId.infinityBombBooster, pPrefsInfinityBooster);
        paramsBackOffice.AddInfinityBoosterFromDict(GeneralItemId.infinityColorBombBooster, pPrefsInfinityBooster);
        paramsBackOffice.AddInfinityBoosterFromDict(GeneralItemId.infinityLineBooster, pPrefsInfinityBooster);
        BackOfficeSendEvent("LevelStart", paramsBackOffice.EventParams);

        _sendEventAppsFlayer.ReachedLevel();
        _sendEventFacebook.ReachedLevel();
    }

    /// <summary>
    /// DevToDev-only failure event. The AddLevelStat flags are (true, false, true) here, against
    /// (true, true, false) in LevelCompleted and (true, true, true) in LevelDepartures, and
    /// AddCrownRushData takes false.
    /// </summary>
    public static void LevelFail()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddABData().AddCDNRevision().AddLastPlayedLevel().AddLevelStat(true, false, true).AddCrownRushData(false).AddCurrentLevelDDAColorConfig();

        DevToDevSendEvent("LevelFail", paramsDevToDev.EventParams);
    }

    /// <summary>
    /// Same event built from a stored AnalyticsFallbackData. It reads no match or progress state;
    /// the only live value it uses is GeneralPlayerPrefs.crEnabled, which decides whether
    /// crown_level is added.
    /// </summary>
    public static void LevelFail(AnalyticsFallbackData analyticsFallbackData)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddParam("version", analyticsFallbackData.version)
            .AddParam("cdnRevision", analyticsFallbackData.revision)
            .AddParam("level", analyticsFallbackData.level)
            .AddParam("attempts", analyticsFallbackData.attempts)
            .AddParam("closenessRate", analyticsFallbackData.closenessRate)
            .AddParam("help", analyticsFallbackData.help)
            .AddParam("powerUpUsed", analyticsFallbackData.powerUpUsed)
            .AddParam("LevelAbilityCollect", analyticsFallbackData.levelAbilityCollect);
        if (GeneralPlayerPrefs.crEnabled)
        {
            paramsDevToDev.AddParam("crown_level", analyticsFallbackData.crownLevel);
        }
        
        DevToDevSendEvent("LevelFail", paramsDevToDev.EventParams);
    }

    /// <summary>
    /// Sends DevToDev LevelComplete with stars, golden ticket count and skip-animation data. It
    /// then calls CompleteTutorial on AppsFlyer and Facebook with the one-based level, so getLevel
    /// 4 sends 5.
    /// </summary>
    public static void LevelCompleted ()
    {
        if (!IsEnabled) {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddLastPlayedLevel().AddCDNRevision().AddABData().AddLevelStat(true, true, false).AddParam("starsNumber", PlayerProgressManager.Instance.progress.lastLevelResult.stars).AddCrownRushData(true).AddCurrentLevelDDAColorConfig().AddGoldenTicketsCount().AddFinalyzeSkipAnim();

        DevToDevSendEvent("LevelComplete", paramsDevToDev.EventParams); //отправка события

        _sendEventAppsFlayer.CompleteTutorial(MatchManager.Instance.getLevel + 1);
        _sendEventFacebook.CompleteTutorial(MatchManager.Instance.getLevel + 1);
    }

    /// <summary>
    /// DevToDev departure event built from live state. The overload below sends the same event name
    /// from stored data and adds movesUsed.
    /// </summary>
    public static void LevelDepartures()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddLastPlayedLevel().AddLevelStat(true, true, true).AddCrownRushData(false).AddCurrentLevelDDAColorConfig();
        DevToDevSendEvent("LevelDepartures", paramsDevToDev.EventParams);
    }

    public static void LevelDepartures(AnalyticsFallbackData analyticsFallbackData)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev
            .AddParam("version", analyticsFallbackData.version)
            .AddParam("cdnRevision", analyticsFallbackData.revision)
            .AddParam("level", analyticsFallbackData.level)
            .AddParam("attempts", analyticsFallbackData.attempts)
            .AddParam("closenessRate", analyticsFallbackData.closenessRate)
            .AddParam("help", analyticsFallbackData.help)
            .AddParam("powerUpUsed", analyticsFallbackData.powerUpUsed)
            .AddParam("LevelAbilityCollect", analyticsFallbackData.levelAbilityCollect)
            .AddParam("movesUsed", analyticsFallbackData.movesUsed);
        if (GeneralPlayerPrefs.crEnabled)
        {
            paramsDevToDev.AddParam("crown_level", analyticsFallbackData.crownLevel);
        }
        DevToDevSendEvent("LevelDepartures", paramsDevToDev.EventParams);
    }

    /// <summary>
    /// HillClimb departure. Level and try data come from the HillClimb helpers, help is usedStep5,
    /// and powerUpUsed is the number of boosters created on the field.
    /// </summary>
    public static void LevelDeparturesHC()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();

        paramsDevToDev.AddVersion().AddCDNRevision().AddHillClimbLevel().AddHillClimbEventTryData().
            AddParam("movesUsed", DevToDevParamsWrapper.GetMovesUsed()).AddParam("help", MatchManager.Instance.usedStep5).AddLevelAbilityCollect().AddCloseness().AddABData().AddParam("powerUpUsed", MatchManager.Instance.boostersCreatedOnField).AddHillClimbData();

        DevToDevSendEvent("HCLevelDepartures", paramsDevToDev.EventParams);
    }

    /// <summary>
    /// Stored-data version of the HillClimb departure; level, Try, TimeLeft and TBEvent_ID come
    /// from the hc fields of the snapshot.
    /// </summary>
    public static void LevelDeparturesHC(AnalyticsFallbackData analyticsFallbackData)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();

        paramsDevToDev.AddParam("version", analyticsFallbackData.version)
            .AddParam("cdnRevision", analyticsFallbackData.revision)
            .AddParam("movesUsed", analyticsFallbackData.movesUsed)
            .AddParam("help", analyticsFallbackData.help)
            .AddParam("LevelAbilityCollect", analyticsFallbackData.levelAbilityCollect)
            .AddParam("closenessRate", analyticsFallbackData.closenessRate)
            .AddParam("powerUpUsed", analyticsFallbackData.powerUpUsed)
            .AddParam("level", analyticsFallbackData.hcLevel)
            .AddParam("Try", analyticsFallbackData.hcTry)
            .AddParam("TimeLeft", analyticsFallbackData.hcTimeLeft)
            .AddParam("TBEvent_ID", analyticsFallbackData.hcEventId);
        
        DevToDevSendEvent("HCLevelDepartures", paramsDevToDev.EventParams);
    }
    
    /// <summary>
    /// Builds the BackOffice LevelEnd parameters from live state and sends them straight away.
    /// </summary>
    public static void LevelEnd(AnalyticsConstantEvents.LevelEndResult result)
    {
        if (!IsEnabled)
        {
            return;
        }

        var parms = GenerateParamsForLevelEnd(result);
        BackOfficeSendEvent("LevelEnd", parms.EventParams);
    }

    /// <summary>
    /// Sends a wrapper the caller built earlier, for instance one returned by
    /// GenerateParamsForLevelEnd, without reading any state itself.
    /// </summary>
    public static void LevelEnd(BackOfficeParamsWrapper customParamsWrapper)
    {
        if (!IsEnabled)
        {
            return;
        }

        BackOfficeSendEvent("LevelEnd", customParamsWrapper.EventParams);
    }

    /// <summary>
    /// Collects the full level-end row: result, level, crown data, attempt count, closeness, extra
    /// moves and the level ability, three boosters and four abilities used. It adds moves used,
    /// stars, score, gold spent, skip-animation flag, episode, duration, four unlimited-booster
    /// states, field boosters, DDA color config and golden tickets. It sends nothing and has no
    /// IsEnabled check.
    /// </summary>
    public static BackOfficeParamsWrapper GenerateParamsForLevelEnd(AnalyticsConstantEvents.LevelEndResult result)
    {
        var usedBoosters = MatchManager.Instance.UsedBoosters;
        var boParams = new BackOfficeParamsWrapper();
        // Stars and Score are sent only for a Complete result and are 0 for any other, so a Fail
        // still reports a score of 0 whatever score is stored.
        boParams.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("Result", result.ToString()).AddLastPlayedLevel().AddCrownLevel().AddCrownAvailability().AddParam("attempt", MatchManager.Instance.GetAttemptsCount()).AddCloseness().AddParam("ExtraMoves", MatchManager.Instance.usedStep5).AddUsedBoosterFromDict(GeneralItemId.LevelAbility, usedBoosters).AddParam("movesUsed", BackOfficeParamsWrapper.GetMovesUsed()).AddParam("starsNumber", result == AnalyticsConstantEvents.LevelEndResult.Complete ? PlayerProgressManager.Instance.progress.lastLevelResult.stars : 0).AddParam("Score", result == AnalyticsConstantEvents.LevelEndResult.Complete ? PlayerProgressManager.Instance.progress.lastLevelResult.score : 0).AddParam("goldSpend", MatchManager.Instance.GoldSpendForLevel).AddParam("SkipAnimation", MatchManager.Instance.LevelConfigMediator.AnimSkip ? 1 : 0);
        boParams.AddUsedBoosterFromDict(GeneralItemId.LineBooster, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.BombBooster, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.ColorBombBooster, usedBoosters);
        boParams.AddUsedBoosterFromDict(GeneralItemId.Eraser, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.ColorMagnet, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.RollingPin, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.BoxOfSoda, usedBoosters);
        // Duration is whole seconds since activityStartTimestamp, truncated by the int cast.
        boParams.AddLocationEpisodeName().AddParam("duration", (int)(Time.timeSinceLevelLoad - MatchManager.Instance.activityStartTimestamp));
        var pFileInfinityBooster = PlayerProgressManager.Instance.progress.infinityBooster;
        boParams.AddInfinityBoosterFromDict(GeneralItemId.infinityBombBooster, pFileInfinityBooster).AddInfinityBoosterFromDict(GeneralItemId.infinityColorBombBooster, pFileInfinityBooster).AddInfinityBoosterFromDict(GeneralItemId.infinityLineBooster, pFileInfinityBooster).AddInfinityBoosterFromDict(GeneralItemId.infinityLives, pFileInfinityBooster);
        boParams.AddParam("powerUpUsed", MatchManager.Instance.boostersCreatedOnField);
        boParams.AddCurrentLevelDDAColorConfig();
        // The flag tells AddGoldenTicketsCount whether the level was completed.
        boParams.AddGoldenTicketsCount(result == AnalyticsConstantEvents.LevelEndResult.Complete);
        return boParams;
    }

    public static void LevelEndHC(AnalyticsConstantEvents.LevelEndResult result)
    {
        if (!IsEnabled)
        {
            return;
        }
        var parms = GenerateParamsForLevelEndHC(result);
        BackOfficeSendEvent("HCLevelEnd", parms.EventParams);
    }

    public static void LevelEndHC(BackOfficeParamsWrapper customParamsWrapper)
    {
        if (!IsEnabled)
        {
            return;
        }
        BackOfficeSendEvent("HCLevelEnd", customParamsWrapper.EventParams);
    }

    /// <summary>
    /// HillClimb version of the level-end row. It uses the HillClimb level and try data instead of
    /// the regular level, crown, attempt and episode fields, and sends no stars, score, DDA or
    /// golden ticket data.
    /// </summary>
    public static BackOfficeParamsWrapper GenerateParamsForLevelEndHC(AnalyticsConstantEvents.LevelEndResult result)
    {
        var usedBoosters = MatchManager.Instance.UsedBoosters;
        var boParams = new BackOfficeParamsWrapper();
        boParams.AddPayingPlayer().AddCDNRevision().AddParam("Result", result.ToString()).AddHillClimbLevel().AddHillClimbEventTryData().AddCloseness().AddParam("ExtraMoves", MatchManager.Instance.usedStep5).AddUsedBoosterFromDict(GeneralItemId.LevelAbility, usedBoosters).AddParam("movesUsed", BackOfficeParamsWrapper.GetMovesUsed()).AddHillClimbData().AddParam("goldSpend", MatchManager.Instance.GoldSpendForLevel).AddParam("duration", (int)(Time.timeSinceLevelLoad - MatchManager.Instance.activityStartTimestamp)).AddABData().AddParam("SkipAnimation", MatchManager.Instance.LevelConfigMediator.AnimSkip ? 1 : 0).AddParam("powerUpUsed", MatchManager.Instance.boostersCreatedOnField);
        boParams.AddUsedBoosterFromDict(GeneralItemId.LineBooster, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.BombBooster, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.ColorBombBooster, usedBoosters);
        boParams.AddUsedBoosterFromDict(GeneralItemId.Eraser, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.ColorMagnet, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.RollingPin, usedBoosters).AddUsedBoosterFromDict(GeneralItemId.BoxOfSoda, usedBoosters);
        var pFileInfinityBooster = PlayerProgressManager.Instance.progress.infinityBooster;
        boParams.AddInfinityBoosterFromDict(GeneralItemId.infinityBombBooster, pFileInfinityBooster).AddInfinityBoosterFromDict(GeneralItemId.infinityColorBombBooster, pFileInfinityBooster).AddInfinityBoosterFromDict(GeneralItemId.infinityLineBooster, pFileInfinityBooster).AddInfinityBoosterFromDict(GeneralItemId.infinityLives, pFileInfinityBooster);
        return boParams;
    }
    
    /// <summary>
    /// Reports an extra-moves purchase with sequenceNumber set to usedStep5 as it stands now. The
    /// gold cost is added to the attempt's GoldValue only while the Game scene is loaded.
    /// </summary>
    public static void ExtraMoves(int currency)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddLastPlayedLevel().AddParam("sequenceNumber", MatchManager.Instance.usedStep5).AddParam("goldSpend", currency).AddCurrentLevelDDAColorConfig().AddMap().AddHillClimbData();

        DevToDevSendEvent("ExtraMoves", paramsDevToDev.EventParams);

        if (LoaderScene.Instance.CurrentSceneName.Equals("Game")) {
            MatchManager.Instance.LevelAttemptInfoMediator.GoldValue += currency;
        }
    }

    /// <summary>
    /// attempts is the stored fail count plus one, so two recorded fails give 3.
    /// </summary>
    public static void OutOfMovesPopUpOpen()
    {
        if (!IsEnabled)
        {
            return;
        }
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();

        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddLastPlayedLevel().AddCloseness().AddParam("attempts", PlayerProgressManager.Instance.progress.failLev.count + 1).AddCurrentLevelDDAColorConfig();
        // DevToDev's sequenceNumber comes from noMoreLivesShowForLevelSequence; BackOffice gets
        // its value through AddOutOfMovesSequenceNumber instead.
        paramsDevToDev.AddParam("sequenceNumber", PlayerProgressManager.Instance.progress.noMoreLivesShowForLevelSequence);
        if (GeneralPlayerPrefs.crEnabled)
        {
            paramsDevToDev.AddParam("crown_level", CrownRushManager.Instance.CurrentLevel);
        }

        DevToDevSendEvent("OutOfMovesWindowOpen", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddOutOfMovesSequenceNumber().AddLastPlayedLevel().AddParam("attempts", PlayerProgressManager.Instance.progress.failLev.count + 1).AddCrownLevel().AddCrownAvailability().AddCloseness().AddCurrentLevelDDAColorConfig();
        BackOfficeSendEvent("OutOfMovesWindowOpen", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// Sends the location name and the one-based current level to both back ends under
    /// LocationOpen.
    /// </summary>
    public static void LocationOpen(string locationName)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel();
        paramsDevToDev.AddParam("name", locationName);

        DevToDevSendEvent("LocationOpen", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("name", locationName).AddIncreasedCurrentLevel();
        BackOfficeSendEvent("LocationOpen", paramsBackOffice.EventParams);
    }
    
    /// <summary>
    /// Reports a purchase made with in-game gold. DevToDev's InAppPurchase gets gold as both the
    /// item type and the currency, and BackOffice receives the id, amount and price alongside the
    /// usual context fields.
    /// </summary>
    public static void InAppPurchase(string purchaseId, int purchaseAmount, int purchasePrice)
    {
        if (!IsEnabled)
        {
            return;
        }

        Analytics.InAppPurchase(purchaseId, "gold", purchaseAmount, purchasePrice, "gold");
        DebugLogger.D($"DevToDev - {$"InAppPurchase : {purchaseId} / {"gold"} / {purchaseAmount} / {purchasePrice} / {"gold"}"}", LogColor.White, LogTags.Analytics);

        var boParams = new BackOfficeParamsWrapper();
        boParams.AddParam("purchaseId", purchaseId).AddParam("purchaseAmount", purchaseAmount).AddParam("purchasePrice ", purchasePrice).AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddMap().AddHillClimbData();

        BackOfficeSendEvent("InAppPurchase", boParams.EventParams);
    }

    /// <summary>
    /// Reports a real-money purchase to DevToDev, AppsFlyer, Facebook and BackOffice. Every
    /// monetary report uses absolutePriceInDollar with currency USD; purchasePrice and
    /// currencyISOCode appear only in the debug log line. Nothing is sent if PurchasingManager has
    /// no product named purchaseName.
    /// </summary>
    public static void RealPayment(string paymentId, decimal purchasePrice, double absolutePriceInDollar, string purchaseName, string currencyISOCode)
    {
        if (!IsEnabled)
        {
            return;
        }

        BankProductItem product = PurchasingManager.Instance.GetProduct(purchaseName);

        if (product == null)
        {
            DebugLogger.E("Cannot get product by id " + purchaseName, LogColor.Red, LogTags.Analytics);
            return;
        }

        string localProductIdLocalProductId;
        // The store product id is chosen by platform: the Google Play id on Android, the App Store
        // id on iOS, and the generic Id anywhere else, including the editor. That id is sent as
        // the product and as the purchase bundle.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                localProductIdLocalProductId = product.GPlayId;
                break;
            case RuntimePlatform.IPhonePlayer:
                localProductIdLocalProductId = product.AppStoreId;
                break;
            default:
                localProductIdLocalProductId = product.Id;
                break;
        }

        Analytics.RealPayment(paymentId, (float)absolutePriceInDollar, localProductIdLocalProductId, "USD");
        DebugLogger.D($"DevToDev - {$"RealPayment : {paymentId} / {(float)purchasePrice} / {localProductIdLocalProductId} / {currencyISOCode}"}", LogColor.White, LogTags.Analytics);

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddIncreasedCurrentLevel().AddABData().AddPurchaseSequenceNumber().AddPurchaseBundle(localProductIdLocalProductId).AddCrownAvailability().AddCrownLevel().AddPreviousLocation().AddMap().AddHillClimbData();

        // The played level is attached only while the Game scene is loaded. Outside that scene
        // DevToDev simply omits AddLastPlayedLevel, while BackOffice below writes level 0 instead.
        if (LoaderScene.Instance.CurrentSceneName.Equals("Game"))
        {
            paramsDevToDev.AddLastPlayedLevel();
        }

        DevToDevSendEvent("Purchases", paramsDevToDev.EventParams);

        _sendEventAppsFlayer.Payment("USD", (float)absolutePriceInDollar, "1", paymentId);
        _sendEventAppsFlayer.Deposit("USD", (float)absolutePriceInDollar);
        _sendEventFacebook.Payment(purchaseName, "USD", (float)absolutePriceInDollar, "1", paymentId); //отправка события
        _sendEventFacebook.Deposit(purchaseName, paymentId, "USD", (float)absolutePriceInDollar, "1");
        BackOffice.Purchase(absolutePriceInDollar, "USD", paymentId); //уникальный по игре

        var boParams = new BackOfficeParamsWrapper();
        boParams.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddPurchaseSequenceNumber().AddCrownAvailability().AddCrownLevel().AddPreviousLocation().AddPurchaseBundle(localProductIdLocalProductId).AddMap().AddHillClimbData();
        if (LoaderScene.Instance.CurrentSceneName.Equals("Game"))
            boParams.AddLastPlayedLevel();
        else
            boParams.AddParam("level", 0);
        BackOfficeSendEvent("Purchases", boParams.EventParams);

        // The dollar price is added to the attempt's Gross only in the Game scene, so LevelAtempt
        // later reports it together with that attempt.
        if (LoaderScene.Instance.CurrentSceneName.Equals("Game"))
        {
            MatchManager.Instance.LevelAttemptInfoMediator.Gross += (float)absolutePriceInDollar;
        }
    }
    
    /// <summary>
    /// DevToDev-only event for refilling lives, where currency is the gold spent.
    /// </summary>
    public static void LivesRefill(int currency)
    {
        if (!IsEnabled)
        {
            return;
        }

            DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
            paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("goldSpend", currency).AddMap().AddHillClimbData();

            DevToDevSendEvent("LivesRefill", paramsDevToDev.EventParams); //отправка события
    }
    
    /// <summary>
    /// Sends the event name and HillClimb data to both back ends under EventAvailable.
    /// </summary>
    public static void EventAvailable(string name)
    {
        if (!IsEnabled)
        {
            return;
        }

      DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
      paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("name",name).AddHillClimbData();
      DevToDevSendEvent("EventAvailable", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("name",name).AddHillClimbData();
        BackOfficeSendEvent("EventAvailable", paramsBackOffice.EventParams);
    }
    
    /// <summary>
    /// Star chest readiness carries only the shared context fields, with no extra parameters.
    /// </summary>
    public static void StarChestReady()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel();
        DevToDevSendEvent("StarChestReady", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel();
        BackOfficeSendEvent("StarChestReady", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// The connect location is read from FacebookManager; DevToDev gets it as locationName and
    /// BackOffice through AddWindow.
    /// </summary>
    public static void FacebookLoginStart()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("locationName", FacebookManager.Instance.connectLocation.ToString()).AddMap();
        DevToDevSendEvent("FacebookLoginStart", paramsDevToDev.EventParams);
        
        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddWindow(FacebookManager.Instance.connectLocation.ToString()).AddMap();
        BackOfficeSendEvent("FacebookLoginStart", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// A null or empty error id is sent as None. The cancel flag goes to DevToDev as the bool's
    /// string form, True or False, and to BackOffice as 1 or 0.
    /// </summary>
    public static void FacebookLoginFail(string errorId, bool wasCanceled)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("locationName", FacebookManager.Instance.connectLocation.ToString())
            .AddParam("error", !string.IsNullOrEmpty(errorId) ? errorId : "None").AddParam("cancel", wasCanceled.ToString()).AddMap();
        DevToDevSendEvent("FacebookLoginFail", paramsDevToDev.EventParams);
        
        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddWindow(FacebookManager.Instance.connectLocation.ToString())
            .AddParam("error", !string.IsNullOrEmpty(errorId) ? errorId : "None").AddParam("cancel", wasCanceled ? 1 : 0).AddMap();
        BackOfficeSendEvent("FacebookLoginFail", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// On success DevToDev also records a Facebook social-network connection in addition to the
    /// custom event.
    /// </summary>
    public static void FacebookLoginComplete()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("locationName", FacebookManager.Instance.connectLocation.ToString()).AddMap();
        DevToDevSendEvent("FacebookLoginComplete", paramsDevToDev.EventParams);

        Analytics.SocialNetworkConnect(SocialNetwork.Facebook);
        DebugLogger.D($"DevToDev - (SocialNetworkConnect){"FacebookLoginComplete"} : {SocialNetwork.Facebook}", LogColor.White, LogTags.Analytics);
        
        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddWindow(FacebookManager.Instance.connectLocation.ToString()).AddMap();
        BackOfficeSendEvent("FacebookLoginComplete", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// Automatic reconnects carry no location, unlike the manual login events above.
    /// </summary>
    public static void FacebookAutoConnect()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel();
        DevToDevSendEvent("FacebookAutoConnect", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel();
        BackOfficeSendEvent("FacebookAutoConnect", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// BackOffice gets the connect location twice, as locationName and through AddWindow, while
    /// DevToDev gets only locationName.
    /// </summary>
    public static void InviteFriendsOpen()
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("locationName", FacebookManager.Instance.connectLocation.ToString());
        DevToDevSendEvent("InviteFriendsOpen", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("locationName", FacebookManager.Instance.connectLocation.ToString()).AddWindow(FacebookManager.Instance.connectLocation.ToString());
        BackOfficeSendEvent("InviteFriendsOpen", paramsBackOffice.EventParams);
    }

    public static void InviteFriendsSent(int friendsCount)
    {
        if (!IsEnabled)
        {
            return;
        }

        var paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("locationName", FacebookManager.Instance.connectLocation.ToString()).AddParam("FriendsCount", friendsCount);
        DevToDevSendEvent("InviteFriendsSent", paramsDevToDev.EventParams);
        
        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddWindow(FacebookManager.Instance.connectLocation.ToString()).AddParam("locationName", FacebookManager.Instance.connectLocation.ToString()).AddParam("FriendsCount", friendsCount);
        BackOfficeSendEvent("InviteFriendsSent", paramsBackOffice.EventParams);
    }
    
    /// <summary>
    /// DevToDev adds version and level in one AddVersionAndCurrentLevel call, while BackOffice uses
    /// AddIncreasedCurrentLevel; CollectLife and SendLives split the same way.
    /// </summary>
    public static void AskLife(int friendsCount)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersionAndCurrentLevel().AddCDNRevision().AddABData().AddParam("FriendsCount", friendsCount);
        DevToDevSendEvent("AskLife", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("FriendsCount", friendsCount);
        BackOfficeSendEvent("AskLife", paramsBackOffice.EventParams);
    }
    
    public static void CollectLife(int collectedLivesCount)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersionAndCurrentLevel().AddCDNRevision().AddABData().AddParam("amount", collectedLivesCount);
        DevToDevSendEvent("CollectLife", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("amount", collectedLivesCount);
        BackOfficeSendEvent("CollectLife", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// The event sent to both back ends is named SendLife, without the s of the method name.
    /// </summary>
    public static void SendLives(int friendsCount)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersionAndCurrentLevel().AddCDNRevision().AddABData().AddParam("FriendsCount", friendsCount);
        DevToDevSendEvent("SendLife", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("FriendsCount", friendsCount);
        BackOfficeSendEvent("SendLife", paramsBackOffice.EventParams);
    }
    
    /// <summary>
    /// Event names are literal strings sent as written, including the spelling
    /// InformmationPointOpen; changing one changes the name both back ends receive.
    /// </summary>
    public static void InformationPointOpen(string id, string location)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddIncreasedCurrentLevel().AddCDNRevision().AddABData().AddParam("PointId", id).AddParam("locationName", location);
        DevToDevSendEvent("InformmationPointOpen", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("PointId", id).AddParam("locationName", location);
        BackOfficeSendEvent("InformmationPointOpen", paramsBackOffice.EventParams);
    }

    public static void InformationPointTap(string id, string location) {
        if (!IsEnabled) {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddIncreasedCurrentLevel().AddCDNRevision().AddABData().AddParam("PointId", id).AddParam("locationName", location);
        DevToDevSendEvent("InformmationPointTap", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddIncreasedCurrentLevel().AddABData().AddParam("PointId", id).AddParam("locationName", location);
        BackOfficeSendEvent("InformmationPointTap", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// HillClimb extras are added only when the tapped icon's name equals the HillClimb location
    /// name.
    /// </summary>
    public static void IconTap(string iconName)
    {
        if (!IsEnabled)
        {
            return;
        }

        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("IconName",iconName).AddABData();
        if (iconName.Equals(AnalyticsConstantEvents.Locations.HillClimb.ToString()))
        {
            paramsDevToDev.AddParam("TBEvent_ID", PlayerProgressManager.Instance.progress.hcProgress.eventId);
            paramsDevToDev.AddParam("TimeLeft", PlayerProgressManager.Instance.GetHillClimbEndTimeInHours());
        }
        DevToDevSendEvent("IconTap", paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("IconName", iconName).AddABData();
        if (iconName.Equals(AnalyticsConstantEvents.Locations.HillClimb.ToString()))
        {
            paramsBackOffice.AddParam("TBEvent_ID", PlayerProgressManager.Instance.progress.hcProgress.eventId);
            paramsBackOffice.AddParam("TimeLeft", PlayerProgressManager.Instance.GetHillClimbEndTimeInHours());
        }
        BackOfficeSendEvent("IconTap", paramsBackOffice.EventParams);
    }

    /// <summary>
    /// True when usedStep5, the counter that ExtraMoves also sends as sequenceNumber, is above
    /// zero.
    /// </summary>
    public static bool IsBought5Steps()
    {
        return MatchManager.Instance.usedStep5 > 0;
    }

    /// <summary>
    /// BackOffice-only event; DevToDev receives nothing for a postcard share.
    /// </summary>
    public static void PostcardShare(string cardId)
  { 
    if (!IsEnabled)
    {
      return;
    }

    var paramsBackOffice = new BackOfficeParamsWrapper();
    paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddIncreasedCurrentLevel().AddParam("card_id",cardId);
    BackOfficeSendEvent("PostcardShare", paramsBackOffice.EventParams);
  }

  /// <summary>
  /// The golden-ticket data helper is told whether this is the GoldenTicketFinish window; any other
  /// TopScores location passes false.
  /// </summary>
  public static void GoldenTicketWindowOpen(AnalyticsConstantEvents.TopScoresLocations location)
  {
    if (!IsEnabled)
    {
      return;
    }

    DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
    paramsDevToDev.AddVersion().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("name", location.ToString()).AddGoldenTicketData(location == AnalyticsConstantEvents.TopScoresLocations.GoldenTicketFinish).AddABData();
    DevToDevSendEvent("GoldenTicketWindowOpen", paramsDevToDev.EventParams);

    var paramsBackOffice = new BackOfficeParamsWrapper();
    paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("name", location.ToString()).AddGoldenTicketData(location == AnalyticsConstantEvents.TopScoresLocations.GoldenTicketFinish).AddABData();
    BackOfficeSendEvent("GoldenTicketWindowOpen", paramsBackOffice.EventParams);
  }

  /// <summary>
  /// NotificationGet and NotificationOpen send the notification key as name with the same fields,
  /// and differ only in event name.
  /// </summary>
  public static void NotificationGet(string notificationKey)
  {
    if (!IsEnabled)
    {
      return;
    }

    DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
    paramsDevToDev.AddVersion().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("name",notificationKey).AddABData();
    DevToDevSendEvent("NotificationGet", paramsDevToDev.EventParams);

    var paramsBackOffice = new BackOfficeParamsWrapper();
    paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("name", notificationKey).AddABData();
    BackOfficeSendEvent("NotificationGet", paramsBackOffice.EventParams);
  }

  public static void NotificationOpen(string notificationKey)
  {
    if (!IsEnabled)
    {
      return;
    }

    DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
    paramsDevToDev.AddVersion().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("name",notificationKey).AddABData();
    DevToDevSendEvent("NotificationOpen", paramsDevToDev.EventParams);

    var paramsBackOffice = new BackOfficeParamsWrapper();
    paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("name", notificationKey).AddABData();
    BackOfficeSendEvent("NotificationOpen", paramsBackOffice.EventParams);
  }

  /// <summary>
  /// BackOffice also gets the one-based regular level, which the DevToDev HCLevelStart leaves out.
  /// </summary>
  public static void HCLevelStart()
  {
    if (!IsEnabled)
    {
      return;
    }

    DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
    paramsDevToDev.AddVersion().AddCDNRevision().AddHillClimbLevel().AddABData().AddHillClimbData();
    DevToDevSendEvent("HCLevelStart", paramsDevToDev.EventParams);

    var paramsBackOffice = new BackOfficeParamsWrapper();
    paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddIncreasedCurrentLevel().AddHillClimbLevel().AddABData().AddHillClimbData();
    BackOfficeSendEvent("HCLevelStart", paramsBackOffice.EventParams);
  }

  /// <summary>
  /// DevToDev-only HillClimb failure with try, closeness and ability data, plus the extra-move and
  /// field-booster counts.
  /// </summary>
  public static void HCLevelFail()
  {
    if (!IsEnabled)
    {
      return;
    }

    DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
    paramsDevToDev.AddVersion().AddCDNRevision().AddHillClimbLevel().AddHillClimbEventTryData()
        .AddCloseness().AddABData().AddLevelAbilityCollect().AddHillClimbData();
    paramsDevToDev.AddParam("help", MatchManager.Instance.usedStep5);
    paramsDevToDev.AddParam("powerUpUsed", MatchManager.Instance.boostersCreatedOnField);

    DevToDevSendEvent("HCLevelFail", paramsDevToDev.EventParams);
  }

  /// <summary>
  /// Uses AddHillClimbLevelNotIncreased where the other HillClimb events use AddHillClimbLevel.
  /// </summary>
  public static void HCLevelComplete()
  {
    if (!IsEnabled)
    {
      return;
    }

    DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
    paramsDevToDev.AddVersion().AddCDNRevision().AddHillClimbLevelNotIncreased().AddHillClimbData().AddHillClimbEventTryData()
        .AddLevelAbilityCollect().AddABData()
        .AddFinalyzeSkipAnim(); 
    paramsDevToDev.AddParam("movesUsed", DevToDevParamsWrapper.GetMovesUsed());
    paramsDevToDev.AddParam("help", MatchManager.Instance.usedStep5);
    paramsDevToDev.AddParam("powerUpUsed", MatchManager.Instance.boostersCreatedOnField);

    DevToDevSendEvent("HCLevelComplete", paramsDevToDev.EventParams);
  }

  /// <summary>
  /// Shows the HillClimb out-of-moves window to both back ends. DevToDev takes the sequence number
  /// from progress, and BackOffice takes it from AddOutOfMovesSequenceNumber.
  /// </summary>
  public static void HCOutOfMovesWindowOpen()
  {
    if (!IsEnabled)
    {
      return;
    }

    DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
    paramsDevToDev.AddVersion().AddCDNRevision().AddHillClimbLevel().AddHillClimbData()
        .AddABData().AddCloseness().AddHillClimbEventTryData();
    paramsDevToDev.AddParam("sequenceNumber", PlayerProgressManager.Instance.progress.noMoreLivesShowForLevelSequence);
    DevToDevSendEvent("HCOutOfMovesWindowOpen", paramsDevToDev.EventParams);

    var paramsBackOffice = new BackOfficeParamsWrapper();
    paramsBackOffice
        .AddPayingPlayer().AddCDNRevision()
        .AddHillClimbLevel().AddOutOfMovesSequenceNumber().AddHillClimbData().AddCloseness().AddABData().AddHillClimbEventTryData();
    BackOfficeSendEvent("HCOutOfMovesWindowOpen", paramsBackOffice.EventParams);
  }

  /// <summary>
  /// Reports a base tutorial step to DevToDev's Tutorial call and to BackOffice. Only back-to-back
  /// repeats are filtered, so 3, 3, 4, 3 sends 3, 4, 3. An ignored 0 does not clear the remembered
  /// id, so 3, 0, 3 sends 3 once.
  /// </summary>
  public static void TutorialState(int id)
  {
    if (!IsEnabled)
    {
      return;
    }
    
    if (id <= 0) //нет обучения/окончено
    {
      return;
    }

    if (_previousBaseSended == id) //предотвращение повторного ивента
    {
      return;
    }

    _previousBaseSended = id;

    DevToDev.Analytics.Tutorial(id);
    DebugLogger.D($"DevToDev - Tutorial = {id.ToString()}", LogColor.White, LogTags.Analytics);

    var paramsBackOffice = new BackOfficeParamsWrapper();
    paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("TutorialState",id);
    BackOfficeSendEvent("Tutorials", paramsBackOffice.EventParams);
  }

  /// <summary>
  /// Custom tutorial steps go to DevToDev as a Tutorials custom event with the raw id, and to
  /// BackOffice as TutorialState shifted by _tutorialsIdDelta, so id 5 becomes 38. Filtering works
  /// as in TutorialState but uses its own remembered id.
  /// </summary>
  public static void CustomTutorial(int id)
  {
    if (!IsEnabled)
    {
      return;
    }

    if (id <= 0) //нет обучения/окончено
    {
      return;
    }

    if (_previousCustomSended == id) //предотвращение повторного ивента
    {
      return;
    }

    _previousCustomSended = id;

    DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
    paramsDevToDev.AddVersion().AddCDNRevision().AddParam("id", id).AddABData();
    DevToDevSendEvent("Tutorials", paramsDevToDev.EventParams);

    var paramsBackOffice = new BackOfficeParamsWrapper();
    paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddABData().AddParam("TutorialState",id + _tutorialsIdDelta);
    BackOfficeSendEvent("Tutorials", paramsBackOffice.EventParams);
  }
  
  public static void CompleteTutorial(int level)
  {
  }

  /// <summary>
  /// The clan system events check IsDisabled rather than IsEnabled. They take the player level as
  /// an argument, sent as user_level, instead of reading it from progress.
  /// </summary>
  public static void ClanSystemLifeAsk(int teamId, int memberCount, int playerLevel) {
        if (IsDisabled)
            return;

        string eventName = "LifeAsk";
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddParam("user_level", playerLevel).AddParam("TeamId", teamId).AddParam("Members", memberCount).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddParam("user_level", playerLevel).AddParam("TeamId", teamId).AddParam("Members", memberCount).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    public static void ClanSystemLifeSend(int teamId, int memberCount, int playerLevel) {
        if (IsDisabled)
            return;
            string eventName = "LifeSend";
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddParam("user_level", playerLevel).AddParam("TeamId", teamId).AddParam("Members", memberCount).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddParam("user_level", playerLevel).AddParam("TeamId", teamId).AddParam("Members", memberCount).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    /// <summary>
    /// Same as LifeAsk except that no member count is sent.
    /// </summary>
    public static void ClanSystemLifeAskAvailable(int teamId, int playerLevel) {
        if (IsDisabled)
            return;

        string eventName = "LifeAskAvailable";
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddParam("user_level", playerLevel).AddParam("TeamId", teamId).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddParam("user_level", playerLevel).AddParam("TeamId", teamId).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    public static void ClanSystemLifeUse(int playerLevel) {
        if (IsDisabled)
            return;

        string eventName = "LifeUse";
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddParam("user_level", playerLevel).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddParam("user_level", playerLevel).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    /// <summary>
    /// One event name, CreateTeam, covers both creating and editing a team; GoldSpend is the cost
    /// the caller passes in.
    /// </summary>
    public static void ClanSystemCreateOrEditTeam(int teamId, string teamName, string teamType, int necessaryLevel, int goldSpend) {
        if (IsDisabled)
            return;

        string eventName = "CreateTeam";
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("team_name", teamName).AddParam("TeamId", teamId).
            AddParam("type", teamType).AddParam("NecessaryLevel", necessaryLevel).AddParam("GoldSpend", goldSpend).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddIncreasedCurrentLevel().AddParam("team_name", teamName).AddParam("TeamId", teamId).
            AddParam("type", teamType).AddParam("NecessaryLevel", necessaryLevel).AddParam("GoldSpend", goldSpend).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    /// <summary>
    /// Unlike the request and accept events, joining an open team sends the one-based current level
    /// rather than a user_level argument.
    /// </summary>
    public static void ClanSystemJoinToTeam(int teamId, int starsCount, int memberCount, int necessaryLevel) {
        if (IsDisabled)
            return;

        string eventName = "JoinTeam";
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddIncreasedCurrentLevel().
            AddParam("TeamId", teamId).AddParam("Team_stars", starsCount).AddParam("Members", memberCount).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddIncreasedCurrentLevel().
            AddParam("TeamId", teamId).AddParam("Team_stars", starsCount).AddParam("Members", memberCount).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    public static void ClanSystemJoinClosedTeam(int teamId, int starsCount, int memberCount, int userLevel) {
        if (IsDisabled)
            return;

        string eventName = "RequestToJoin";
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddParam("user_level", userLevel).
            AddParam("TeamId", teamId).AddParam("Team_stars", starsCount).AddParam("Members", memberCount).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddParam("user_level", userLevel).AddParam("TeamId", teamId).
            AddParam("Team_stars", starsCount).AddParam("Members", memberCount).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    /// <summary>
    /// The decision is sent as Acception, 1 for accept and 0 for reject, in both back ends.
    /// </summary>
    public static void ClanSystemAcceptJoinClosedTeam(int teamId, int starsCount, int memberCount, int userLevel, bool isAccept) {
        if (IsDisabled)
            return;

        string eventName = "PrivatJoin";
        int accepted = isAccept ? 1 : 0;
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddParam("Acception", accepted).AddParam("user_level", userLevel)
            .AddParam("TeamId", teamId).AddParam("Team_stars", starsCount).AddParam("Members", memberCount).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddParam("Acception", accepted).AddParam("user_level", userLevel)
            .AddParam("TeamId", teamId).AddParam("Team_stars", starsCount).AddParam("Members", memberCount).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    /// <summary>
    /// exclude carries excludeType exactly as the caller gives it, next to the team type string.
    /// </summary>
    public static void ClanSystemLeaveTeam(int teamId, int starsCount, int memberCount, string teamType, int excludeType, int userLevel) {
        if (IsDisabled)
            return;

        string eventName = "LeaveTeam";
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddParam("TeamId", teamId).AddParam("user_level", userLevel)
            .AddParam("Team_stars", starsCount).AddParam("type", teamType).AddParam("exclude", excludeType).AddParam("Members", memberCount).AddABData();
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddParam("TeamId", teamId).AddParam("user_level", userLevel)
            .AddParam("Team_stars", starsCount).AddParam("type", teamType).AddParam("exclude", excludeType).AddParam("Members", memberCount).AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    /// <summary>
    /// Uses the RewardCollect event name that RewardCollect uses, but reports gold only. The
    /// BackOffice row writes 0 under the names of the eleven item types and under
    /// DailyBonusNumberOfUses. DevToDev gets TBEvent_ID only while a HillClimb event is available.
    /// </summary>
    public static void ClanSystemRewardCollect(int goldAmount, int userLevel) {
        if (IsDisabled)
            return;

        string eventName = "RewardCollect";
        PlayerProgressManager mngPPrefs = PlayerProgressManager.Instance;
        DevToDevParamsWrapper paramsDevToDev = new DevToDevParamsWrapper();
        paramsDevToDev.AddVersion().AddCDNRevision().AddParam("gold", goldAmount).AddParam("user_level", userLevel).AddParam("locationName", AnalyticsConstantEvents.Locations.TeamHelp.ToString()).AddMap().AddABData();
        if (mngPPrefs.IsHillClimbEventAvailable())
        {
            paramsDevToDev.AddParam("TBEvent_ID", mngPPrefs.progress.hcProgress.eventId);
        }
        DevToDevSendEvent(eventName, paramsDevToDev.EventParams);

        var paramsBackOffice = new BackOfficeParamsWrapper();
        paramsBackOffice.AddPayingPlayer().AddCDNRevision().AddParam("gold", goldAmount).AddParam("user_level", userLevel).AddParam("locationName", AnalyticsConstantEvents.Locations.TeamHelp.ToString())
            .AddParam(GeneralItemId.Eraser.ToString(), 0).AddParam(GeneralItemId.ColorMagnet.ToString(), 0).AddParam(GeneralItemId.RollingPin.ToString(), 0)
            .AddParam(GeneralItemId.BoxOfSoda.ToString(), 0).AddParam(GeneralItemId.BombBooster.ToString(), 0).AddParam(GeneralItemId.ColorBombBooster.ToString(), 0)
            .AddParam(GeneralItemId.LineBooster.ToString(), 0).AddParam(GeneralItemId.infinityLives.ToString(), 0).AddParam(GeneralItemId.infinityBombBooster.ToString(), 0)
                .AddParam(GeneralItemId.infinityColorBombBooster.ToString(), 0).AddParam(GeneralItemId.infinityLineBooster.ToString(), 0).AddParam("DailyBonusNumberOfUses", 0)
                .AddHillClimbData().AddMap().AddABData();
        BackOfficeSendEvent(eventName, paramsBackOffice.EventParams);
    }

    public static void SessionOff() { }
    public static void RealPaymentSuccessful() { }
    public static void EventExpired() { }
    public static void LevelAbilityCollect() { }
}
