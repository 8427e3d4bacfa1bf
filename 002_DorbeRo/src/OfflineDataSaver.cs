/*
 * Keeps a local backlog of progress changes made while server requests fail, and uploads it later
 * as one ServerPlayerProgress. ServerManager calls SaveOfflineData with a failed request's type
 * and payload. Each handler folds that change into the cached object and rewrites the whole object
 * as JSON to the Offline file under ConstPath.APPLICATION. While startOfflineData is true,
 * ServerManager holds back typed requests and routes them here. SendOfflineData uploads the
 * backlog, and ResetOfflineData deletes the file and clears the cache and flag after a successful
 * upload or an Error status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerJsonModels;
using CustomDebugLogger;
using UnityEngine;
using DorbeRo.Match2;

public class OfflineDataSaver
{
    /// <summary>
    /// Raw JSON last read from the Offline file; a non-empty value means a backlog exists. Only
    /// loads and ResetOfflineData change it, not SaveOffline.
    /// </summary>
    private string _offlineData = string.Empty;
    private ServerPlayerProgress _offlineProgressCash;

    /// <summary>
    /// Loads lazily on first read. A missing or empty file gives a new empty ServerPlayerProgress;
    /// otherwise the stored JSON is parsed. The result stays cached until reset, so edits happen in
    /// memory and reach the file only through SaveOffline.
    /// </summary>
    private ServerPlayerProgress _offlineProgress
    {
        get
        {
            if (_offlineProgressCash == null)
            {
                _offlineData = LocalDataManager.LoadData(Path.Combine(ConstPath.APPLICATION, "Offline"));
                if (string.IsNullOrEmpty(_offlineData)) { _offlineProgressCash = new ServerPlayerProgress(); }
                else { _offlineProgressCash = LocalDataManager.Deserialize<ServerPlayerProgress>(_offlineData); }
            }

            return _offlineProgressCash;
        }
        set
        {
            _offlineProgressCash = value;
        }
    }

    /// <summary>
    /// While true, ServerManager sends only TypeRequest.none requests and hands every other request
    /// to SaveOfflineData.
    /// </summary>
    public bool startOfflineData { get; private set; }

    /// <summary>
    /// The file is deleted before the fields are cleared, so a later lazy load also starts empty.
    /// </summary>
    public void ResetOfflineData()
    {
        LocalDataManager.DeleteFile(Path.Combine(ConstPath.APPLICATION, "Offline"));

        startOfflineData = false;
        _offlineData = string.Empty;
        _offlineProgress = new ServerPlayerProgress();
        _offlineProgress.fbId = string.Empty;
    }

    /// <summary>
    /// Reads the disk only while the cached string is empty. If the file has content,
    /// startOfflineData is raised, so a backlog left from an earlier session puts the app back into
    /// offline mode. Returns true when either the cache or the file holds data.
    /// </summary>
    public bool IsHasOfflineData()
    {
        if (string.IsNullOrEmpty(_offlineData))
        {
            _offlineData = LocalDataManager.LoadData(Path.Combine(ConstPath.APPLICATION, "Offline"));

            if (!string.IsNullOrEmpty(_offlineData))
            { startOfflineData = true; }
        }

        return !string.IsNullOrEmpty(_offlineData);
    }
    
    public void SaveOfflineData(TypeRequest typeData, string data)
    {
        // Loading first lets a backlog from an earlier session be detected before this change is
        // added.
        if (string.IsNullOrEmpty(_offlineData)) { IsHasOfflineData(); }

        // Set for every type, including none. From then on, typed requests keep going into the
        // backlog until ResetOfflineData runs.
        startOfflineData = true;

        switch (typeData)
        {
            // A none request has nothing to store; only the flag above changes.
            case TypeRequest.none:
                break;
            case TypeRequest.pictureRecived:
                PictureRecived(data);
                break;
            case TypeRequest.balance:
                BalanceChanged(data);
                break;
            case TypeRequest.pictureChange:
                PictureChanged(data);
                break;
            case TypeRequest.unlimLife:
                UpdateUnlimLife();
                break;
            case TypeRequest.life:
                UpdateLife();
                break;
            case TypeRequest.starChestCollect:
                StarChestCollect(data);
                break;
            case TypeRequest.slotMachine:
                MakeSpin(data);
                break;
            // Crown rush and treasure chest keep only the latest level and are written to disk at once.
            case TypeRequest.crownRushLevel:
                CrownRushLevelSet(data);
                break;
            case TypeRequest.treasureChestLevel:
                TreasureChestLevelSet(data);
                break;
            case TypeRequest.hillClimbData:
                HCDataSet();
                break;
            default:
                DebugLogger.D("OFFLINE: Can not find: " + typeData, LogColor.none, LogTags.Saver);
                break;
        }
    }

    public void SendOfflineData(Action<bool> callback)
    {
        LoaderScene.Instance.ShowSpinLoader();

        // The upload is tagged with the current user ids. Any group that is null, for example when
        // the stored file lacked it, is replaced by an empty one so every section appears in the
        // payload.
        PlayerProgress localProgress = PlayerProgressManager.Instance.progress;
        _offlineProgress.fbId = localProgress.fbId;
        _offlineProgress.deviceId = localProgress.deviceId;

        #region FIXING WAKEN_UP PROGRESS

        _offlineProgress.completedLevels = _offlineProgress.completedLevels ?? new List<ServerCompletedLevel>();
        _offlineProgress.openPictures = _offlineProgress.openPictures ?? new List<ServerOpenPicture>();
        _offlineProgress.slotMachine = _offlineProgress.slotMachine ?? new ServerSlotMachineData();
        _offlineProgress.serverGeneralGroup = _offlineProgress.serverGeneralGroup ?? new ServerGeneralGroup();
        _offlineProgress.serverTimeGroup = _offlineProgress.serverTimeGroup ?? new ServerTimeGroup();
        _offlineProgress.crownRushData = _offlineProgress.crownRushData ?? new CrownRushData();
        _offlineProgress.treasureChestData = _offlineProgress.treasureChestData ?? new TreasureChestData();
        _offlineProgress.hcProgress = _offlineProgress.hcProgress ?? new List<DorbeRo.Match2.HillClimbProgress>();

        #endregion

        // Timers are recomputed from local progress at send time without writing the file, so the
        // server gets the seconds remaining as of now.
        UpdateUnlimLife(false);
        UpdateLife(false);

        _offlineProgress.inventory = _offlineProgress.inventory ?? new ServerInventory();
        _offlineProgress.inventory.stars = PlayerProgressManager.Instance.AllStarsQuantity;

        string offlineProgress = LocalDataManager.Serialize<ServerPlayerProgress>(_offlineProgress);
        // On a mobile device with no identified user, the upload is skipped. Identification starts
        // with an empty callback, the caller gets false, and the backlog stays on disk for a later
        // try.
        if (Application.isMobilePlatform && !ServerManager.Instance.UserRequests.isUserIdentified)
        {
            ServerManager.Instance.UserRequests.IdentifyUser(() => {
            });

            // The spinner shown above is hidden before the caller is told.
            LoaderScene.Instance.HideSpinLoader();
            callback.Invoke(false);
        }
        else
        {
            // Sent as TypeRequest.none, so it goes out even while offline mode is on, and a failed
            // upload is not folded back into the backlog.
            ServerManager.Instance.SendRequest(ConstServerPath.SEND_OFFLINE_DATA,
                offlineProgress,
                TypeRequest.none,
                delegate (bool isGoodRequest, RequestStatus status, string data)
                {
                    if (isGoodRequest)
                    { ResetOfflineData(); }
                    else
                    {
                        // If a failed reply's status parses as Error, the backlog is discarded as
                        // well. Any other failure keeps it for another attempt.
                        RequestStatus requestStatus = ServerManager.Instance.StatusRequest(data);
                        if (requestStatus == RequestStatus.Error) { ResetOfflineData(); }
                    }

                    LoaderScene.Instance.HideSpinLoader();

                    callback.Invoke(isGoodRequest);
                });
        }
    }

    /// <summary>
    /// Adds one entry for each received picture id; an id already in the list is added again.
    /// </summary>
    private void PictureRecived(string data)
    {
        ServerNewOpenPictures response = LocalDataManager.Deserialize<ServerNewOpenPictures>(data);

        for (int i = 0; i < response.openPictureIds.Count; i++)
        {
            ServerOpenPicture picture = new ServerOpenPicture();
            picture.pictureID = response.openPictureIds[i];

            if (_offlineProgress.openPictures == null) { _offlineProgress.openPictures = new List<ServerOpenPicture>(); }
            _offlineProgress.openPictures.Add(picture);
        }

        SaveOffline();
    }

    /// <summary>
    /// Merges the delta into the stored inventory. Coins and paint points add up, so 50 stored
    /// coins plus a failed +20 gives 70. Stars are replaced by the current local total. Each
    /// booster id is increased, or created with the received amount.
    /// </summary>
    private void BalanceChanged(string data)
    {
        ServerInventory inventory = LocalDataManager.Deserialize<ServerInventory>(data);

        _offlineProgress.inventory = _offlineProgress.inventory ?? new ServerInventory();

        _offlineProgress.inventory.coins += inventory.coins;
        _offlineProgress.inventory.paintPoints += inventory.paintPoints;
        _offlineProgress.inventory.stars = PlayerProgressManager.Instance.AllStarsQuantity;

        foreach (KeyValuePair<int, int> booster in inventory.boosters)
        {
            if (_offlineProgress.inventory.boosters.ContainsKey(booster.Key)) { _offlineProgress.inventory.boosters[booster.Key] += booster.Value; }
            else { _offlineProgress.inventory.boosters.Add(booster.Key, booster.Value); }
        }

        SaveOffline();
    }

    /// <summary>
    /// Marks a picture bought only when it is already in the offline list. Otherwise the file is
    /// rewritten unchanged.
    /// </summary>
    private void PictureChanged(string data)
    {
        ServerChangePicture picture = LocalDataManager.Deserialize<ServerChangePicture>(data);

        if (_offlineProgress.openPictures == null) { _offlineProgress.openPictures = new List<ServerOpenPicture>(); }

        ServerOpenPicture offlinePicture = _offlineProgress.openPictures.Find(x => x.pictureID.Equals(picture.openPicture.pictureID));
        if (offlinePicture != null) { offlinePicture.isBought = true; }

        SaveOffline();
    }

    /// <summary>
    /// Ignores the request payload and takes the end time from local progress. Passing needSend
    /// false lets SendOfflineData refresh the value in memory without writing the file.
    /// </summary>
    private void UpdateUnlimLife(bool needSend = true)
    {
        _offlineProgress.serverTimeGroup = _offlineProgress.serverTimeGroup ?? new ServerTimeGroup();
        // Remaining seconds until unlimitedLifeTimeEnding; a past time gives a negative number.
        _offlineProgress.serverTimeGroup.unlimitedLifeTime = (int)(PlayerProgressManager.Instance.progress.unlimitedLifeTimeEnding.Subtract(DateTime.UtcNow)).TotalSeconds;

        if(needSend) { SaveOffline(); }
    }

    /// <summary>
    /// Same pattern for the regular life timer. For example, a lastLifeTime 300 seconds from now
    /// stores 300.
    /// </summary>
    private void UpdateLife(bool needSend = true)
    {
        _offlineProgress.serverTimeGroup = _offlineProgress.serverTimeGroup ?? new ServerTimeGroup();
        // Replaces the previous value with the remaining seconds until lastLifeTime.
        _offlineProgress.serverTimeGroup.lastLifeTime = (int)(PlayerProgressManager.Instance.progress.lastLifeTime.Subtract(DateTime.UtcNow)).TotalSeconds;

        if(needSend) { SaveOffline(); }
    }

    /// <summary>
    /// Counts one more opened star chest, then applies the chest's reward as a balance delta. That
    /// step also saves the file.
    /// </summary>
    private void StarChestCollect(string data)
    {
        _offlineProgress.serverGeneralGroup = _offlineProgress.serverGeneralGroup ?? new ServerGeneralGroup();
        _offlineProgress.serverGeneralGroup.openStarChests++;

        BalanceChanged(data);
    }

    /// <summary>
    /// Expects serverTimeGroup and slotMachine to be non-null here. The last free spin time is
    /// replaced, while free and paid spin counts add up, so 2 stored plus 1 gives 3.
    /// </summary>
    private void MakeSpin(string data)
    {
        ServerSlotMachine slot = LocalDataManager.Deserialize<ServerSlotMachine>(data);

        _offlineProgress.serverTimeGroup.lastFreeSpin = slot.time;

        _offlineProgress.slotMachine.freeSpin += slot.slotMachineData.freeSpin;
        _offlineProgress.slotMachine.payedSpin += slot.slotMachineData.payedSpin;

        SaveOffline();
    }

    /// <summary>
    /// Any other fields of the previous crownRushData are dropped along with the old object.
    /// </summary>
    private void CrownRushLevelSet(string data)
    {
        CrownRushSendLevelData response = LocalDataManager.Deserialize<CrownRushSendLevelData>(data);

       _offlineProgress.crownRushData = new CrownRushData();
       _offlineProgress.crownRushData.crownRushLevel = response.crownRushLevel;

       SaveOffline();
    }

    /// <summary>
    /// As with crown rush, all earlier treasureChestData fields are dropped.
    /// </summary>
    private void TreasureChestLevelSet(string data)
    {
        TreasureChestSendLevelData response = LocalDataManager.Deserialize<TreasureChestSendLevelData>(data);

        _offlineProgress.treasureChestData = new TreasureChestData();
        _offlineProgress.treasureChestData.treasureChestLevel = response.treasureChestLevel;

        SaveOffline();
    }

    /// <summary>
    /// Ignores the payload. Snapshots the current local hill climb progress as the only list entry,
    /// replacing any earlier snapshot.
    /// </summary>
    private void HCDataSet()
    {
        _offlineProgress.hcProgress = new List<HillClimbProgress>();
        _offlineProgress.hcProgress.Add(new HillClimbProgress());

        _offlineProgress.hcProgress[0].hcLevel = PlayerProgressManager.Instance.progress.hcProgress.hcLevel;
        _offlineProgress.hcProgress[0].hcEpisode = PlayerProgressManager.Instance.progress.hcProgress.hcEpisode;
        _offlineProgress.hcProgress[0].hcLivesCount = PlayerProgressManager.Instance.progress.hcProgress.hcLivesCount;
        _offlineProgress.hcProgress[0].hcRewardGot = PlayerProgressManager.Instance.progress.hcProgress.hcRewardGot;

        _offlineProgress.hcProgress[0].eventId = PlayerProgressManager.Instance.progress.hcProgress.eventId;

        SaveOffline();
    }

    /// <summary>
    /// Serializes the whole cached object on every call and overwrites the file.
    /// </summary>
    private void SaveOffline()
    {
        string dataForSave = LocalDataManager.Serialize<ServerPlayerProgress>(_offlineProgress);
        LocalDataManager.SaveData(Path.Combine(ConstPath.APPLICATION, "Offline"), dataForSave);
    }
}
