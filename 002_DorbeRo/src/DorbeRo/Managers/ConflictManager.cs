/*
 * Resolves a conflict between local progress and another account's server progress.
 * SetConflictingUserData records the other player, device and level and marks the conflict. Solve
 * compares that level with the local one: if it is higher, a task queue downloads the other
 * account's dictionary and progress and overwrites the local managers from it; otherwise the local
 * device id is replaced and local progress is uploaded. Both paths notify the server when social
 * is connected, then clear state and raise OnConflictSolved on success, or raise OnSolveFailed if
 * the queue aborts. Only the conflict flag is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using DefaultNamespace;
using DorbeRo.DTO;
using DorbeRo.DTO.Conflict;
using Injection;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Stores;
using Tasks;
using Traveling.Enumerators;
using Traveling.Enumerators.Initial;
using Traveling.Enumerators.ModelStore;
using Traveling.HillClimb;
using Traveling.Managers.Map;
using Traveling.Tasks.ServerRequests;
using Traveling.Tasks.ServerRequests.Progress;
using UnityEngine;
using DorbeRo.Traveling.RequestTasks;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.Utils;
using ActionTask = Tasks.ActionTask;

namespace DorbeRo.Managers
{
    public class ConflictManager : IConflictManager, ISavableManager
    {
        [Inject] private IInjector _injector;
        [Inject] private IBankManager _bankManager;
        [Inject] private ILivesManager _livesManager;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private ISocialManager _socialManager;
        [Inject] private IIdentityManager _identityManager;
        [Inject] private IPostcardManager _postcardManager;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private IStarChestManager _starChestManager;
        [Inject] private ICrownRushManager _crownRushManager;
        [Inject] private IHillClimbManager _hillClimbManager;
        [Inject] private IGameStateManager _gameStateManager;
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IPromoPackManager _promoPackManager;
        [Inject] private IMapProgressManager _mapProgressManager;
        [Inject] private IMapTutorialManager _mapTutorialManager;
        [Inject] private ITreasureChestManager _treasureChestManager;
        [Inject] private IWheelOfFortuneManager _wheelOfFortuneManager;
        [Inject] private IManageableTaskScheduler _manageableTaskScheduler;

        private ConflictingUserData _conflictingUserData;
        /// <summary>
        /// Read by the fill step of the download queue; it must be set through
        /// SetConflictingProgress before that step runs.
        /// </summary>
        private GetAllProgressResponseDTO _conflictingProgress;
        private bool _isProgressConflicting;

        public event Action OnConflictSolved;
        public event Action OnSolveFailed;
        public event Action OnChange;

        public bool IsProgressConflicting
        {
            get => _isProgressConflicting;
            // OnChange fires on every assignment, even when the value is unchanged.
            private set
            {
                _isProgressConflicting = value;
                OnChange.SafeInvoke();
            }
        }

        /// <summary>
        /// With the default level 0, Solve takes the upload path unless the local level is below 0.
        /// </summary>
        public void SetConflictingUserData(string conflictingPlayerId, long conflictingDeviceId, int conflictingLevel = 0)
        {
            _conflictingUserData = new ConflictingUserData { deviceId = conflictingDeviceId, playerId = conflictingPlayerId, level = conflictingLevel };
            IsProgressConflicting = true;
        }

        /// <summary>
        /// Requires SetConflictingUserData to have been called first. For example, a conflicting
        /// level of 30 against a local level of 25 downloads the other progress, while equal levels
        /// upload local progress.
        /// </summary>
        public void Solve(bool reloadMain = true)
        {
            TaskQueue queue;
            if (_conflictingUserData.level > _playerManager.Level)
            {
                queue = CreateGetAllProgressTask(reloadMain);
                queue.Complete += ApplyConflictingProgress;
            }
            else
            {
                // On the upload path the conflicting device id is adopted and the flag is cleared
                // at once, before the queue finishes.
                _identityManager.DeviceId = _conflictingUserData.deviceId;
                _identityManager.RaiseOnChange();
                queue = CreateSendAllProgressTask();
                queue.Complete += OnProgressSent;
                IsProgressConflicting = false;
            }
            queue.Aborted += OnTaskAborted;
            _manageableTaskScheduler.ExecuteImmediately(queue);
        }

        public void SetConflictingProgress(GetAllProgressResponseDTO responseDTO)
        {
            _conflictingProgress = responseDTO;
        }

        /// <summary>
        /// After the download has overwritten the managers, state is reset and a SaveModelsTask is
        /// queued to persist the new models.
        /// </summary>
        private void ApplyConflictingProgress(ITask task)
        {
            task.Complete -= ApplyConflictingProgress;
            task.Aborted -= OnTaskAborted;
            Reset();
            _manageableTaskScheduler.QueueTask(new SaveModelsTask(_injector));

            OnConflictSolved.SafeInvoke();
        }

        private void OnProgressSent(ITask task)
        {
            task.Complete -= OnProgressSent;
            task.Aborted -= OnTaskAborted;
            Reset();

            OnConflictSolved.SafeInvoke();
        }

        /// <summary>
        /// Removes both completion handlers because either path may have attached one. Conflict
        /// data is not reset, so Solve can run again.
        /// </summary>
        private void OnTaskAborted(ITask task)
        {
            task.Complete -= ApplyConflictingProgress;
            task.Complete -= OnProgressSent;
            task.Aborted -= OnTaskAborted;

            OnSolveFailed.SafeInvoke();
        }

        private TaskQueue CreateGetAllProgressTask(bool reloadMain)
        {
            var tasks = new List<ITask>
            {
                new GetServerDictionaryRequestTask(_conflictingUserData.playerId, _conflictingUserData.deviceId, _injector),
                new ProgressGetAllRequestTask(_conflictingUserData.playerId, _conflictingUserData.deviceId, _injector),
                new ActionTask(() =>
                {
                    // Map progress is filled before the player manager because FillPlayerManager
                    // derives the level from map progress.
                    FillIdentityManager(_conflictingProgress);
                    FillMapProgressManager(_conflictingProgress);
                    FillBankManager(_conflictingProgress);
                    FillPlayerManager();
                    FillLivesManager(_conflictingProgress);
                    FillInventoryManager(_conflictingProgress);
                    FillStarChestManager(_conflictingProgress);
                    FillCrownRushManager(_conflictingProgress);
                    FillHillClimbManager(_conflictingProgress);
                    FillTreasureChestManager(_conflictingProgress);
                    FillTutorial(_conflictingProgress);
                    FillPostcards(_conflictingProgress);
                    FillPromoPack(_conflictingProgress);
                    FillWheelOfFortune();
                })
            };
            if (reloadMain)
            {
                tasks.Add(new ActionTask(() =>
                {
                    // Setting Temporary first makes the switch to Main an actual change of state,
                    // even when Main is already current.
                    _gameStateManager.Current = GameState.Temporary;
                    _gameStateManager.Current = GameState.Main;
                }));
            }
            if (_socialManager.IsConnected)
            {
                tasks.Add(new ConflictSolvedRequestTask(_injector, _conflictingUserData.playerId));
            }
            return new TaskQueue(tasks);
        }

        /// <summary>
        /// Uploads local progress, then reports the dictionary.
        /// </summary>
        private TaskQueue CreateSendAllProgressTask()
        {
            var tasks = new List<ITask>
            {
                new ProgressSendAllRequestTask(_injector),
                new ReportServerDictionaryRequestTask(_injector),
            };
            if (_socialManager.IsConnected)
            {
                tasks.Add(new ConflictSolvedRequestTask(_injector, _conflictingUserData.playerId));
            }
            return new TaskQueue(tasks);
        }

        /// <summary>
        /// The chosen account is overwritten only when the response carries one.
        /// </summary>
        private void FillIdentityManager(GetAllProgressResponseDTO response)
        {
            _identityManager.DeviceId = _conflictingUserData.deviceId;
            if (response.ChosenAccount != null)
            {
                _identityManager.ChosenAccount = response.ChosenAccount.Id;
            }
            _identityManager.RaiseOnChange();
        }

        private void FillBankManager(GetAllProgressResponseDTO response)
        {
            _bankManager.PurchaseSequenceNumber = response.ServerGeneralGroup.PurchaseSequenceNumber;
        }

        /// <summary>
        /// Uses the highest opened level, otherwise one past the highest passed level; for example,
        /// a highest passed level of 12 gives level 13. Analytics are silenced during the change,
        /// then a plain object is applied as the player's save DTO.
        /// </summary>
        private void FillPlayerManager()
        {
            _playerManager.SilentAnalyticsLevelUp = true;
            if (_mapProgressManager.MaxOpenedPoint != null)
            {
                _playerManager.Level = _mapProgressManager.MaxOpenedPoint.LevelIndex;
            }
            else if (_mapProgressManager.MaxPassedPoint != null)
            {
                _playerManager.Level = _mapProgressManager.MaxPassedPoint.LevelIndex + 1;
            }
            _playerManager.SilentAnalyticsLevelUp = false;
            ServerSavableHelper.ApplySaveDTO(_playerManager, new object(), true);
        }

        /// <summary>
        /// Server times are offsets in seconds from now; for example, 600 means ten minutes from
        /// now.
        /// </summary>
        private void FillLivesManager(GetAllProgressResponseDTO response)
        {
            _livesManager.UpdateData(System.DateTime.UtcNow.AddSeconds(response.ServerTimeGroup.LastLifeRegenerationEndTime),
                System.DateTime.UtcNow.AddSeconds(response.ServerTimeGroup.UnlimLivesEndTime));
        }

        private void FillInventoryManager(GetAllProgressResponseDTO response)
        {
            _inventoryManager.ApplyServerSaveDTO(response.Inventory);
        }

        /// <summary>
        /// Total stars are clamped to between spent and spent plus needed; for example, spent 40,
        /// needed 20 and 75 stars gives 60.
        /// </summary>
        private void FillStarChestManager(GetAllProgressResponseDTO response)
        {
            _starChestManager.StarChestsOpen = response.ServerGeneralGroup.OpenStarChests;
            _starChestManager.TotalStars = Mathf.Clamp(
                response.Inventory.Stars,
                _starChestManager.SpendStars,
                _starChestManager.SpendStars + _starChestManager.NeedStars);
        }

        private void FillCrownRushManager(GetAllProgressResponseDTO response)
        {
            ServerSavableHelper.ApplySaveDTO(_crownRushManager, response.CrownRushData, true);
        }

        /// <summary>
        /// Prefers the entry matching the current event id, otherwise the last entry; with no
        /// entries, hill-climb progress is left unchanged.
        /// </summary>
        private void FillHillClimbManager(GetAllProgressResponseDTO response)
        {
            HillClimbProgressDTO dto = null;
            if (!string.IsNullOrEmpty(_hillClimbManager.EventId))
            {
                dto = response.HcProgress.FirstOrDefault(progress => progress.EventId.Equals(_hillClimbManager.EventId));
            }
            if (dto == null)
            {
                dto = response.HcProgress.LastOrDefault();
                if (dto == null)
                {
                    return;
                }
            }
            _hillClimbManager.ApplyServerSaveDTO(dto, true);
        }

        private void FillTreasureChestManager(GetAllProgressResponseDTO response)
        {
            ServerSavableHelper.ApplySaveDTO(_treasureChestManager, response.TreasureChestData, true);
        }

        private void FillMapProgressManager(GetAllProgressResponseDTO response)
        {
            _mapProgressManager.ConvertAndApplyServerProgress(response.CompletedLevels);
        }

        /// <summary>
        /// A null or empty string leaves postcards unchanged, and JSON that fails to parse is
        /// logged and skipped rather than aborting the fill.
        /// </summary>
        private void FillPostcards([NotNull] GetAllProgressResponseDTO conflictingProgress)
        {
            try
            {
                if (!string.IsNullOrEmpty(conflictingProgress.PostCardStorage))
                {
                    _postcardManager.ApplyServerSaveDTO(JsonConvert.DeserializeObject<PostcardStorageDTO>(conflictingProgress.PostCardStorage));
                }
            }
            catch (JsonReaderException e)
            {
                CustomDebugLogger.DebugLogger.E("Cannot deserialize postcards progress from server, skipping... + " + e.Message, 
                    CustomDebugLogger.LogColor.Magenta);
                // ignore, just invalid values
            }
            catch (JsonSerializationException e)
            {
                CustomDebugLogger.DebugLogger.E("Cannot deserialize postcards progress from server, skipping... + " + e.Message, 
                    CustomDebugLogger.LogColor.Magenta);
                // ignore, just invalid values
            }
        }

        /// <summary>
        /// Only the first promo entry is applied; a missing or empty list resets promo packs.
        /// </summary>
        private void FillPromoPack([NotNull] GetAllProgressResponseDTO dto)
        {
            if (dto.PromoStorage == null || dto.PromoStorage.Count == 0)
            {
                _promoPackManager.Reset();
                return;
            }
            _promoPackManager.ApplySaveDTO(dto.PromoStorage[0]);
        }

        private void FillWheelOfFortune()
        {
            ServerSavableHelper.ApplySaveDTO(_wheelOfFortuneManager, new object(), true);
        }

        public void Reset()
        {
            IsProgressConflicting = false;
            _conflictingUserData = null;
            _conflictingProgress = null;
        }

        /// <summary>
        /// Only the conflict flag is saved; the conflicting user data and progress are not.
        /// </summary>
        public object GetSaveDTO()
        {
            return new ConflictSaveDTO
            {
                IsProgressConflicted = IsProgressConflicting,
            };
        }

        /// <summary>
        /// Any save that is not a ConflictSaveDTO clears all conflict state.
        /// </summary>
        public void ApplySaveDTO(object save)
        {
            if (save is ConflictSaveDTO dto)
            {
                IsProgressConflicting = dto.IsProgressConflicted;
            }
            else
            {
                Reset();
            }
        }

        /// <summary>
        /// The star chest tutorial uses &gt;= while the others use &gt;; for example, with both
        /// thresholds at 10 and level 10, StarChest is completed but Powerups is not.
        /// </summary>
        private void FillTutorial(GetAllProgressResponseDTO conflictingProgress)
        {
            if (conflictingProgress.ServerGeneralGroup.CurrentLevel >= _localDataManager.Config.starChestOpen)
            {
                _mapTutorialManager.CompleteTutorial(TutorialIDS.StarChest);
            }
            if (conflictingProgress.ServerGeneralGroup.OpenStarChests > 0)
            {
                _mapTutorialManager.CompleteTutorial(TutorialIDS.StarChestOpen);
            }
            if (conflictingProgress.ServerGeneralGroup.CurrentLevel > _localDataManager.Config.powerUpTutorial)
            {
                _mapTutorialManager.CompleteTutorial(TutorialIDS.Powerups);
            }
            if (conflictingProgress.ServerGeneralGroup.CurrentLevel > _localDataManager.Config.postcardTutorial)
            {
                _mapTutorialManager.CompleteTutorial(TutorialIDS.Postcard);
            }
            if (conflictingProgress.ServerGeneralGroup.CurrentLevel > _localDataManager.Config.teamTutorial)
            {
                _mapTutorialManager.CompleteTutorial(TutorialIDS.Team);
            }
        }

        /// <summary>
        /// Holds the other account's identity and level as passed to SetConflictingUserData.
        /// </summary>
        private class ConflictingUserData
        {
            public string playerId;
            public long deviceId;
            public int level;

            public ConflictingUserData()
            {
            }
        }
    }
}
