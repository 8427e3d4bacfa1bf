/*
 * Keeps a disk snapshot of a level in progress so that a level left by pausing or quitting the app
 * can still be reported as ended on the next launch. SaveData takes the snapshot on pause or quit
 * while a game scene is open, and the resume path deletes it, so the file survives only if the app
 * does not come back from pause. On start, Init reloads any snapshot, sends the stored fail,
 * departure, level-end and attempt events, charges the lost level (a life, or a Hill Climb loss)
 * and deletes the file. While the snapshot field is set, SaveData writes nothing new.
 */
using System.Collections.Generic;
using System.IO;
using BackOfficeSDK;
using TelreVex.MagicBakery;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Flat record of one level's analytics state; level-end and attempt payloads are kept as JSON
/// strings, and SaveData blanks the level-end string of the mode not being played.
/// </summary>
[System.Serializable]
public class AnalyticsFallbackData
{
    public int level;
    public int attempts;
    public int closenessRate;
    public int help;
    public int powerUpUsed;
    public int levelAbilityCollect;
    public string version;
    public int revision;
    public int movesUsed;
    public bool isBought5moves;
    public int currency;
    public int sequenceNumber;
    public int crownLevel;
    public int hcLevel;
    public int hcTry;
    public int hcTimeLeft;
    public string hcEventId;
    public string levelEndDataJson;
    public string levelAttemptDataJson;
    /// <summary>
    /// Non-empty only in a Hill Climb snapshot, because SaveData blanks it otherwise; Init uses
    /// this to pick the Hill Climb reporting branch.
    /// </summary>
    public string levelEndDataJsonHC;
}

public class AnalyticsManager : AbstractManager
{
    /// <summary>
    /// Set in Init, so LoadData, SaveData and DeleteData all depend on Init having run first.
    /// </summary>
    private string _fallbackDataSavePath;
    /// <summary>
    /// Checked against the current state only; the two-state pairs in SaveData cover transitions
    /// out of some of these states.
    /// </summary>
    private readonly List<StateType> _excludedSaveProgressPopUps = new List<StateType>
    {
        StateType.LevelRetry,
        StateType.LevelReward,
        StateType.QuickTip,
        StateType.NoMoreLives
    };

    /// <summary>
    /// Null means no snapshot is held; a non-null value blocks SaveData until DeleteData clears it.
    /// </summary>
    private AnalyticsFallbackData _analyticsFallbackData;

    public override void Init()
    {
        _fallbackDataSavePath = Path.Combine(ConstPath.APPLICATION, "AnalyticsData");
        AnalyticService.StartSession();
        LoadData();
        if (_analyticsFallbackData != null)
        {
            // The same emptiness test is repeated below, so a snapshot takes the regular or the
            // Hill Climb path in both steps, never a mix.
            if (string.IsNullOrEmpty(_analyticsFallbackData.levelEndDataJsonHC))
            {
                AnalyticService.LevelFail(_analyticsFallbackData);
                AnalyticService.LevelDepartures(_analyticsFallbackData);
            }
            else
            {
                AnalyticService.LevelDeparturesHC(_analyticsFallbackData);
            }

            if (string.IsNullOrEmpty(_analyticsFallbackData.levelEndDataJsonHC))
            {
                var levelEndDataWrapper =
                    JsonConvert.DeserializeObject<BackOfficeParamsWrapper>(_analyticsFallbackData.levelEndDataJson);
                AnalyticService.LevelEnd(levelEndDataWrapper);
                // The abandoned regular level costs the player a life, as a failed level would.
                PlayerProgressManager.Instance.LivesChangeCountBy(-1, loseLiveTimeInSeconds: true);
            }
            else
            {
                var levelEndDataWrapper =
                    JsonConvert.DeserializeObject<BackOfficeParamsWrapper>(_analyticsFallbackData.levelEndDataJsonHC);
                AnalyticService.LevelEndHC(levelEndDataWrapper);
                HillClimbManager.LoseLevel();
            }

            // The attempt event is sent from the stored JSON in both modes.
            var levelAttemptInfo =
                JsonConvert.DeserializeObject<LevelAttemptInfo>(_analyticsFallbackData.levelAttemptDataJson);
            AnalyticService.LevelAtempt(levelAttemptInfo);
        }

        // Deleting after reporting stops the same snapshot from being reported again on the next
        // launch; with nothing loaded, DeleteData returns without touching the file.
        DeleteData();
        base.Init();
    }

    public override void RegisterAppQuit()
    {
        base.RegisterAppQuit();
        // The snapshot is written before the session is ended.
        SaveData();
        AnalyticService.EndSession();
        AnalyticService.SessionOff();
    }

    public override void RegisterAppPause(bool pauseStatus)
    {
        base.RegisterAppPause(pauseStatus);

        // On resume the snapshot is discarded, so the next pause can write a fresh one; SaveData
        // refuses while an old one is held.
        if (!pauseStatus)
        {
            DeleteData();
            return;
        }

        SaveData();
        AnalyticService.SessionOff();
    }

    public override void RegisterAppFocus(bool hasFocus)
    {
        base.RegisterAppFocus(hasFocus);

        if (hasFocus)
        {
            AnalyticService.SessionOn();
        }
    }


    private void DeleteData()
    {
        // The file is deleted only when a snapshot is held in memory.
        if (_analyticsFallbackData == null) return;

        _analyticsFallbackData = null;
        LocalDataManager.DeleteFile(_fallbackDataSavePath);
    }

    private void LoadData()
    {
        var data = LocalDataManager.LoadData(_fallbackDataSavePath, true, false);

        // A missing or empty file leaves the field null, so Init reports nothing.
        if (string.IsNullOrEmpty(data)) return;

        _analyticsFallbackData = LocalDataManager.Deserialize<AnalyticsFallbackData>(data);
    }

    private void SaveData()
    {
        var prevState = StateManager.Instance.stateController.PreviousState;
        var curState = StateManager.Instance.CurrentState;
        // Skips saving outside a scene whose name contains "Game", during the listed popup
        // transitions or excluded states, and when a snapshot already exists.
        if (!LoaderScene.Instance.CurrentSceneName.Contains("Game") ||
            prevState == StateType.LevelRetry && curState == StateType.BuyBooster ||
            prevState == StateType.QuickTip && curState == StateType.Bank ||
            prevState == StateType.NoMoreLives && curState == StateType.Bank ||
            _analyticsFallbackData != null || _excludedSaveProgressPopUps.Contains(curState))
        {
            return;
        }


        // The level is stored one-based: currentLevel 0 is saved as level 1. Currency is the step
        // item's price times usedStep5, so a price of 900 with usedStep5 = 2 stores 1800.
        // levelAbilityCollect is the collected count when the key is present and above zero, else
        // 0.
        _analyticsFallbackData = new AnalyticsFallbackData
        {
            level = PlayerProgressManager.Instance.progress.currentLevel + 1,
            attempts = PlayerProgressManager.Instance.progress.attemptsLevel.value,
            closenessRate = DevToDevParamsWrapper.GetCloseness(),
            help = MatchManager.Instance.usedStep5,
            powerUpUsed = MatchManager.Instance.boostersCreatedOnField,
            levelAbilityCollect =
                MatchManager.Instance.GetCollectedBoosters.ContainsKey(GeneralItemId.LevelAbility.ToString())
                && MatchManager.Instance.GetCollectedBoosters[GeneralItemId.LevelAbility.ToString()] > 0
                    ? MatchManager.Instance.GetCollectedBoosters[GeneralItemId.LevelAbility.ToString()]
                    : 0,
            version = Application.version,
            revision = PlayerProgressManager.Instance.progress.cdnRevision,
            movesUsed = DevToDevParamsWrapper.GetMovesUsed(),
            isBought5moves = AnalyticService.IsBought5Steps(),
            currency = PurchasesController.Instance.ItemPrice(ProductId.GameStep) * MatchManager.Instance.usedStep5,
            sequenceNumber = MatchManager.Instance.usedStep5,
            crownLevel = GeneralPlayerPrefs.crEnabled ? CrownRushManager.Instance.CurrentLevel : 0,
            levelEndDataJson = AnalyticService.GenerateParamsForLevelEnd(AnalyticsConstantEvents.LevelEndResult.AppClose).ToJson(),
            levelAttemptDataJson = JsonConvert.SerializeObject(AnalyticService.GenerateParamsForLevelAttempt()),
            levelEndDataJsonHC = AnalyticService.GenerateParamsForLevelEndHC(AnalyticsConstantEvents.LevelEndResult.AppClose).ToJson()
        };

        // The Hill Climb fields stay at their defaults outside Hill Climb mode.
        if (MatchManager.Instance.playModeWidget.GetCurrentPlayMode.Equals(PlayMode.HillClimb))
        {
            _analyticsFallbackData.hcLevel = PlayerProgressManager.Instance.progress.hcProgress.hcLevel + 1;
            _analyticsFallbackData.hcTry = PlayerProgressManager.Instance.GetHillClimbEventWinTryCount();
            _analyticsFallbackData.hcTimeLeft = PlayerProgressManager.Instance.GetHillClimbEndTimeInHours();
            _analyticsFallbackData.hcEventId = PlayerProgressManager.Instance.progress.hcProgress.eventId;
            // Blanking the regular level-end JSON makes Init's emptiness test choose the Hill
            // Climb branch.
            _analyticsFallbackData.levelEndDataJson = string.Empty;
        }
        else
        {
            _analyticsFallbackData.levelEndDataJsonHC = string.Empty;
        }

        LocalDataManager.SaveData(
            _fallbackDataSavePath, LocalDataManager.Serialize(_analyticsFallbackData), false
        );
    }
}
