/*
 * Delivers a one-off reward in two ways. At Init, if an old encrypted progress save exists, it
 * fetches a reward table and picks the entry that matches the saved player id. A personal-reward
 * check task can also pass results in through ProcessResponse. Both paths fill _currentReward.
 * CollectReward grants that reward to the inventory once a collect task completes, then clears it
 * and calls RenameProgress. The caller's callback is kept until then and invoked once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DefaultNamespace;
using Injection;
using Tasks;
using DorbeRo.Constants;
using DorbeRo.DTO.PersonalReward;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace Traveling.Managers
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class SystemRewardManager : IInitializeManager, ISystemRewardManager
    {
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private INetworkManager _networkManager;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private IInjector _injector;
        [Inject] private IManageableTaskScheduler _manageableTaskScheduler;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private ICryptoManager _cryptoManager;
        
        /// <summary>
        /// At most one pending reward; null means there is nothing to collect.
        /// </summary>
        private SystemRewardItem _currentReward;
        /// <summary>
        /// Filled by HasOldSave from the saved fbId field, so Init must run before ParseResetReward
        /// can match a player.
        /// </summary>
        private string _oldPlayerID;
        private Action _callback;

        public void Init()
        {
            // Sends the request only when a non-empty old save was found.
            if (HasOldSave()) _networkManager.SendRequest(URL,OnRequestFinished);
        }
        
        public void RequestActivity()
        {
            CheckPersonalRewardTask task = new CheckPersonalRewardTask(_injector);
            _manageableTaskScheduler.ExecuteImmediately(task);
        }
        
        public void ProcessResponse(CheckPersonalRewardResponse response)
        {
            if (response == null || response.Rewards == null) return;
            // Only the first reward is taken, and only when none is pending. With rewards A and B
            // and nothing pending, A is kept and B is ignored.
            foreach (PersonalRewardDTO personalRewardDto in response.Rewards)
            {
                if(_currentReward == null)
                {
                    _currentReward = new SystemRewardItem
                    {
                        ID = personalRewardDto.ID,
                        Message = personalRewardDto.Message,
                        Boosters = personalRewardDto.Boosters
                    };
                }
            }
        }

        public SystemRewardItem CurrentReward
        {
            get { return _currentReward; }
        }

        private void OnRequestFinished(ExtendedResponseData responseData)
        {
            // Only an HTTP 408 (request timeout) response is skipped; any other status is parsed.
            if (responseData.StatusCode != 408)
            {
                ParseResetReward(responseData);
            }
        }

        /// <summary>
        /// The first table entry is the default. Each UniqReward whose Players list holds the old
        /// id replaces it, so the last match wins: with U1 [a] and U2 [a, b], player a gets U2.
        /// </summary>
        private void ParseResetReward(ExtendedResponseData responseData)
        {
            ResetRewardVO vo = _localDataManager.Deserialize<ResetRewardVO>(responseData.Json);
            _currentReward = vo.Rewards[0];
            if (vo.Rewards[0].UniqReward != null)
            {
                foreach (var rewardItem in vo.Rewards[0].UniqReward)
                {
                    if (rewardItem.Players != null && rewardItem.Players.Contains(_oldPlayerID))
                    {
                        _currentReward = rewardItem.Reward;
                    }
                }
            }
        }

        public void CollectReward(Action callback)
        {
            // A second call before completion replaces the stored callback.
            _callback = callback;
            CollectPersonalRewardTask task = new CollectPersonalRewardTask(_injector);
            task.Complete += OnCollectRequestComplete;
            _manageableTaskScheduler.ExecuteImmediately(task);
        }

        private void OnCollectRequestComplete(ITask task)
        {
            // Unsubscribes at once, so a later completion of this task does not grant the reward
            // again.
            task.Complete -= OnCollectRequestComplete;
            List<RewardItem> rewardItems = new List<RewardItem>();
            // Each booster key is cast to an item id. The same amount goes to the inventory and to
            // the analytics list; a pair (k, 3) adds 3 of item k.
            foreach (KeyValuePair<int, int> booster in _currentReward.Boosters)
            {
                rewardItems.Add(new RewardItem
                {
                    Id = (DorbeRo.Enums.GeneralItemId)booster.Key,
                    Quantity = booster.Value
                });
                _inventoryManager.Add((DorbeRo.Enums.GeneralItemId) booster.Key, booster.Value);
            }
            _analyticManager.RewardCollect(rewardItems, Locations.SystemReward);

            _currentReward = null;
            _localDataManager.RenameProgress();
            // The callback is cleared after it runs, so it fires once per CollectReward.
            if (_callback != null)
            {
                _callback();
                _callback = null;
            }
        }

        /// <summary>
        /// Any exception from decryption or parsing is swallowed. The result then reflects saveData
        /// as it stood: if Decrypt throws, it still holds the raw loaded text, so a non-empty file
        /// returns true.
        /// </summary>
        private bool HasOldSave()
        {
            string saveData = _localDataManager.LoadData(
                Path.Combine(LocalPathConstants.APPLICATION, "PlayerProgress"));
            try
            {
                saveData = _cryptoManager.Decrypt(saveData);
                if (!string.IsNullOrEmpty(saveData))
                {
                    var progress = _localDataManager.Deserialize<PlayerProgress>(saveData);
                    _oldPlayerID = progress.fbId;
                }
            }
            catch (Exception) { }
            return !string.IsNullOrEmpty(saveData);
        }

        /// <summary>
        /// Builds the server root plus "assets/Bonuses/ResetReward.json", with the cache version
        /// appended directly after the file name.
        /// </summary>
        private static string URL
        {
            get
            {
                var url = new StringBuilder();
                url.Append(ServerConstants.SERVER_ROOT_NEWMAP);
                url.Append("assets/Bonuses/");
                url.Append("ResetReward.json");
                url.Append(ServerConstants.ServerCacheVersion);
                return url.ToString();
            }
        }

    }
}
