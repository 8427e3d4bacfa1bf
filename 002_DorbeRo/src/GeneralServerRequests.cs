/*
 * Wraps single game-server calls. Each method builds a JSON payload with ServerCreateData and
 * passes it to ServerManager.SendRequest under a ConstServerPath route. The TypeRequest given with
 * each call decides what OfflineDataSaver records if the request fails, and TypeRequest.none
 * records nothing. SendAllProgress pushes the whole local progress to the server, and
 * GetAllProgress replaces local progress with the server copy. Both show the spin loader until the
 * reply arrives and clear the conflict flag afterwards. All callbacks run later, from
 * ServerManager's request queue, not inside these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelreVex.MagicBakery;
using DorbeRo.Match2;
using ServerJsonModels;

public class GeneralServerRequests
{
    public void SendAllProgress()
    {
        LoaderScene.Instance.ShowSpinLoader();

        // On success the offline backlog is dropped, because the server now holds the full
        // progress. Hiding the loader, writing the conflict progress and resetting the flag run
        // whatever the outcome.
        ServerManager.Instance.SendRequest(ConstServerPath.SEND_ALL_PROGRESS, 
            ServerCreateData.AllProgress(),
            TypeRequest.Common, 
            delegate(bool isGoodRequest, RequestStatus status, string data)
            {
                if (isGoodRequest)
                { ServerManager.Instance.OfflineData.ResetOfflineData(); }

                LoaderScene.Instance.HideSpinLoader();
                PlayerProgressManager.Instance.WriteConflictProgress();
                PlayerProgressManager.Instance.ConflictState = false;
            });
    }

    public void GetAllProgress()
    {
        LoaderScene.Instance.ShowSpinLoader();
        ServerManager.Instance.SendRequest(ConstServerPath.GET_ALL_PROGRESS,
            ServerCreateData.IdentifyUser(),
            TypeRequest.Common,
            delegate(bool isGoodRequest, RequestStatus status, string data)
            {
                // On failure with earlier states stacked, the connection error is queued as a
                // popup over them. With none stacked, the app switches straight to the
                // ConnectionError state.
                if (!isGoodRequest)
                {
                    if (StateManager.Instance.priviosStates.Count > 0)
                    {
                        StateManager.Instance.ShowPopupQueue();
                        StateManager.Instance.AddPopupQueue(StateType.ConnectionError);
                    }
                    else
                    {   StateManager.Instance.ChangeState(StateType.ConnectionError); }
                }
                else
                {
                    // The server copy replaces local progress before the manager reinitialises
                    // from it. The stacked previous states are then cleared, since they were built
                    // on the old progress.
                    StatusProgress progress = LocalDataManager.Deserialize<StatusProgress>(data);
                    ClientProgressHelper.InitNewProgress(progress);
                    PlayerProgressManager.Instance.ReInstance();

                    StateManager.Instance.priviosStates.Clear();
                    // This state decides below whether to navigate. During LevelReward the new
                    // progress is stored, but no scene load or bundle check starts.
                    StateType state = StateManager.Instance.CurrentState;

                    PlayerProgressManager.Instance.WriteConflictProgress();
                    PlayerProgressManager.Instance.VerifyProgress();

                    if(state != StateType.LevelReward)
                    {
                        // Takes the last key of completed in its enumeration order. With no
                        // completed entries, the stored selectedEpisodeNumber is kept.
                        if (PlayerProgressManager.Instance.progress.completed.Keys.Count > 0)
                        { PlayerProgressManager.Instance.progress.selectedEpisodeNumber = PlayerProgressManager.Instance.progress.completed.Keys.Last(); }

                        List<LevelItem> levels = PlayerProgressManager.Instance.GetEpisodeProgress(PlayerProgressManager.Instance.progress.selectedEpisodeNumber);

                        // When the episode's progress list has as many entries as the episode has
                        // levels, for example 15 of 15, the episode counts as finished. The map is
                        // then flagged to offer a new episode with its animation.
                        if (levels.Count == PlayerProgressManager.Instance.GetLevelCountByEpisode(PlayerProgressManager.Instance.progress.selectedEpisodeNumber))
                        {
                            PlayerProgressManager.Instance.progress.needShowSelectNewEpisode = true;
                            StateManager.Instance.PostponedPopUp.ShowMapAnimation = true;
                        }

                        // Mandatory bundles that still need loading come first. In that case
                        // LoadMain runs from the popup's success callback instead of directly.
                        List<AssetItem> assetForLoad = AssetBundleManager.Instance.GetMandatoryAssetList(false);

                        if (assetForLoad.Count > 0)
                        {
                            LoadBundlePopUp.assetItemList = assetForLoad;
                            LoadBundlePopUp.callbackSuccess = delegate 
                            {
                                LoaderScene.Instance.LoadMain();
                            };
                            StateManager.Instance.ChangeState(StateType.LoadBundle);
                        }
                        else
                        {
                            LoaderScene.Instance.LoadMain();
                        }
                    }
                }

                // Runs for both outcomes, after any state change above.
                LoaderScene.Instance.HideSpinLoader();
                PlayerProgressManager.Instance.ConflictState = false;
            });
    }

    public void SendBalanceChange(ServerInventory inventory)
    {
        ServerManager.Instance.SendRequest(ConstServerPath.BALANCE_CHANGE,
            ServerCreateData.ChangeBalance(inventory),
            TypeRequest.balance);
    }

    /// <summary>
    /// Sent with TypeRequest.none, so a failed attempt is not stored offline and is still sent
    /// while offline mode is on.
    /// </summary>
    public void SendCompleteLevel()
    {
        ServerManager.Instance.SendRequest(ConstServerPath.COMPLETE_LEVEL,
            ServerCreateData.LevelProgress(),
            TypeRequest.none);
    }

    /// <summary>
    /// Builds a balance delta from the reward. A coin entry sets coins, and a later coin entry
    /// overwrites an earlier one. Every other entry goes into boosters, keyed by its numeric id.
    /// </summary>
    public void SendOpenStarChest(RewardGroup reward)
    {
        ServerInventory inventory = new ServerInventory();

        foreach (RewardItem booster in reward.rewardBoosters)
        {
            if (booster.id == GeneralItemId.coin) { inventory.coins = booster.quantity; }
            else { inventory.boosters.Add((int)booster.id, booster.quantity); } 
        }

        // Stars carry the player's current total, not a delta.
        inventory.stars = PlayerProgressManager.Instance.AllStarsQuantity;

        ServerManager.Instance.SendRequest(ConstServerPath.OPEN_STAR_CHEST,
            ServerCreateData.ChangeBalance(inventory),
            TypeRequest.starChestCollect);
    }

    /// <summary>
    /// A failure is recorded as TypeRequest.life. OfflineDataSaver then recomputes the life timer
    /// from local progress instead of reading this payload.
    /// </summary>
    public void SendLife(int count)
    {
        ServerManager.Instance.SendRequest(ConstServerPath.LIFES_CHANGED,
            ServerCreateData.LifeChanged(count),
            TypeRequest.life);
    }

    /// <summary>
    /// Same handling as SendLife: on failure the offline copy takes the unlimited-life end time
    /// from local progress.
    /// </summary>
    public void SendUnlimLife(int time)
    {
        ServerManager.Instance.SendRequest(ConstServerPath.RECIVED_UNLIMITED_LIFES,
                ServerCreateData.UnlimLifesChanged(time),
                TypeRequest.unlimLife);
    }

    /// <summary>
    /// On failure this payload is kept offline, and its spin counts are added to the stored totals.
    /// </summary>
    public void SendSlotMachineSpin(bool ifFree)
    {
        ServerManager.Instance.SendRequest(ConstServerPath.MAKE_SPIN,
            ServerCreateData.SlotMachineSpin(ifFree),
            TypeRequest.slotMachine);
    }

    /// <summary>
    /// The reply's time field is the number of seconds until the next free spin. For example, 3600
    /// sets lastFreeSpin one hour after now in UTC. Progress is saved at once.
    /// </summary>
    public void GetTimeFreeSpin(Action<bool> callback)
    {
        ServerManager.Instance.SendRequest(ConstServerPath.GET_FREE_SPIN,
            ServerCreateData.IdentifyUser(),
            TypeRequest.none,
            delegate(bool isGoodRequest, RequestStatus status, string data)
            {
                if (isGoodRequest)
                {
                    ServerJsonModels.StatusTime response = LocalDataManager.Deserialize<ServerJsonModels.StatusTime>(data);
                    PlayerProgressManager.Instance.progress.lastFreeSpin = DateTime.UtcNow.AddSeconds(response.time);
                    PlayerProgressManager.Instance.SaveProgress();
                }
                else
                {
                    StateManager.Instance.ChangeState(StateType.ConnectionError);
                }

                // The callback is optional and gets the request outcome, even after the failure
                // state change above.
                if (callback != null)
                { callback(isGoodRequest); }
            });
    }

    /// <summary>
    /// Like SendCompleteLevel, this uses TypeRequest.none, so a failed purchase report is not kept
    /// in the offline backlog.
    /// </summary>
    public void SendRealPurchase(List<RewardItem> reward, float tier, string promo)
    {
        ServerManager.Instance.SendRequest(ConstServerPath.REAL_PURCHASE,
            ServerCreateData.RealPurchase(reward, tier, promo),
            TypeRequest.none);
    }
}
