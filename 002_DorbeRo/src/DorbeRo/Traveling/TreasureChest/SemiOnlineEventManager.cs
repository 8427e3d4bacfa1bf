/*
 * Base for events whose progress is kept locally and synced with a server, with the event id
 * stored under EventIdKey in the shared server dictionary. Init hooks player level-ups and reads
 * the server id. Level-ups, RequestActivity and ApplyServerSaveDTO decide whether to fetch
 * progress from the server, and RecalculateActivity restores or restarts the event and updates the
 * game's event availability list. Server traffic runs as task sequences whose last step, on the
 * main thread, clears the matching pending flag only if the subclass reports success, so a failed
 * report is sent again by the next RequestActivity.
 */
using System;
using Traveling.Enumerators;
using Injection;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Managers;
using DorbeRo.Utils;
using DorbeRo.Utils.Time;

namespace DorbeRo.Traveling.TreasureChest
{
    public abstract class SemiOnlineEventManager: IEventManager, IInitializeManager, ISavableManager, IServerSavableManager
    {
        #region Inject

        [Injection.Inject] IInjector _injector;
        [Injection.Inject] IIdentityManager _identityManager;
        [Injection.Inject] IManageableTaskScheduler _taskScheduler;
        [Injection.Inject] protected IServerDictionaryManager _serverDictionaryManager;
        [Injection.Inject] protected IPlayerManager _playerManager;
        [Injection.Inject] IGameManager _gameManager;
        [Injection.Inject] protected IAnalyticManager _analyticManager;

        #endregion


        #region Constants

        [Serializable]
        protected class SemiOnlineEventSaveDTO : ManagerSaveDTOBase
        {
            /// <summary>
            /// Defaults to event id 0 with no pending report, the same values Reset sets.
            /// </summary>
            public SemiOnlineEventSaveDTO()
            {
                EventId = 0;
                IsPendingReportProgressToServer = false;
            }
            
            public SemiOnlineEventSaveDTO(int eventId, bool isPendingReportProgressToServer)
            {
                EventId = eventId;
                IsPendingReportProgressToServer = isPendingReportProgressToServer;
            }
            
            public SemiOnlineEventSaveDTO(SemiOnlineEventSaveDTO other)
            {
                EventId = other.EventId;
                IsPendingReportProgressToServer = other.IsPendingReportProgressToServer;
            }
            
            public int EventId { get; set; }
            public bool IsPendingReportProgressToServer { get; set; }
        }

        #endregion
        
        
        #region IInitializeManager

        public virtual void Init()
        {
            _playerManager.OnLevelUpEvent += OnPlayerLevelUpCallback;
            // Get returns -1 when the key was never stored.
            ServerEventId = _serverDictionaryManager.Get(EventIdKey);
        }

        protected virtual void OnPlayerLevelUpCallback()
        {
            // Fetches from the server when an earlier fetch did not succeed and the event is not
            // yet introduced, or when the event has expired; otherwise only recalculates locally.
            if ((IsPendingRequestProgressFromServer && !IsIntroduced) || IsExpired)
            {
                RequestProgressFromServer();
                return;
            }
            RecalculateActivity();

        }
        #endregion


        #region IServerRequestManager

        public void RequestActivity()
        {
            TaskSequenceBuilder builder = new TaskSequenceBuilder();
            // Both tasks are built unexecuted and chained, so a pending report reaches the server
            // before the progress fetch.
            if (IsPendingReportProgressToServer)
            {
                builder.Add(ReportProgressToServer(false));
            }
            
            if (!IsIntroduced || IsExpired)
            {
                builder.Add(RequestProgressFromServer(false));
            }
            
            _taskScheduler.ExecuteImmediately(builder.Build());
        }

        protected virtual void RecalculateActivity(bool isRestore = false)
        {
            // An unavailable event is left untouched and raises no OnChange.
            if (!IsAvailable)
            {
                return;
            }

            // Only a live event that is not yet introduced is restored or restarted; the restore
            // path copies the server id, and the other path reports availability to analytics.
            if (!IsExpired && !IsIntroduced)
            {
                if (isRestore)
                {
                    Restore();
                }
                else
                {
                    Restart();
                }
            }

            if (IsActive)
            {
                AddEventsAvailabilities();
            }
            else
            {
                RemoveEventsAvailabilities();
            }
            
            RaiseOnChange();
        }

        /// <summary>
        /// Adopts the server's event id as the local one.
        /// </summary>
        protected virtual void Restore()
        {
            LocalEventId = ServerEventId;
            RaiseOnChange();
        }

        public virtual void ReportWin()
        {
            RaiseOnChange();
            ReportProgressToServer();
        }

        public virtual void ReportLose()
        {
            RaiseOnChange();
            ReportProgressToServer();
        }

        protected virtual void Restart()
        {
            _analyticManager.EventAvailable(Locations.TreasureChest.ToString());
        }

        protected void AssignNewEventId()
        {
            // Both ids take the same new value, which is then sent in a report.
            LocalEventId = ServerEventId = GenerateNewEventId();
            RaiseOnChange();
            ReportProgressToServer();
        }

        private void AddEventsAvailabilities()
        {
            // The Contains checks keep the availability list free of duplicates.
            if (!_gameManager.EventsAvailabilities.Contains(AnalyticsEventId))
            {
                _gameManager.EventsAvailabilities.Add(AnalyticsEventId);
            }
        }

        private void RemoveEventsAvailabilities()
        {
            if (_gameManager.EventsAvailabilities.Contains(AnalyticsEventId))
            {
                _gameManager.EventsAvailabilities.Remove(AnalyticsEventId);
            }
        }

        #endregion


        #region IServerSavableManager

        public virtual object GetServerSaveDTO()
        {
            // The event id travels through the shared dictionary; this manager itself returns no
            // server save object.
            _serverDictionaryManager.Set(EventIdKey, ServerEventId);
            return null;
        }

        public virtual void ApplyServerSaveDTO(object save, bool isRestore)
        {
            // Re-reads the id from the dictionary, then recalculates with the caller's restore
            // flag.
            ServerEventId = _serverDictionaryManager.Get(EventIdKey);
            RecalculateActivity(isRestore);
        }
        #endregion


        #region ServerRequests

        protected Tasks.Task ReportProgressToServer(bool autoExecute = true)
        {
            // The flag is raised before any request, so if the sequence never completes it stays
            // true in the local save and RequestActivity sends the report again.
            IsPendingReportProgressToServer = true;
            var reportTask = CreateReportProgressToServerTask(_injector);
            
            var builder = new TaskSequenceBuilder();
            builder.Add(reportTask);
            // The subclass report runs first, then the server dictionary is reported, and then the
            // flag is updated from the subclass task's result alone.
            builder.Add(new ReportServerDictionaryRequestTask(_injector));
            builder.Add(new Tasks.ActionTask(() => {
                
                IsPendingReportProgressToServer = !IsReportProgressToServerSuccessful(reportTask);
            }, Tasks.TaskThreadExecute.Main));
            
            Tasks.Task task = builder.Build();
            // With autoExecute false the caller gets the unstarted task to place in its own
            // sequence, as RequestActivity does.
            if (autoExecute)
            {
                _taskScheduler.ExecuteImmediately(task);
            }
            
            return task;
        }

        Tasks.Task RequestProgressFromServer(bool autoExecute = true)
        {
            // This flag is not part of the save DTO, so it starts false on every run.
            IsPendingRequestProgressFromServer = true;
            Tasks.Task requestTask = CreateRequestProgressFromServerTask(_injector);
            
            var builder = new TaskSequenceBuilder();
            // The dictionary is fetched with the player and device ids before the subclass request
            // runs.
            builder.Add(new GetServerDictionaryRequestTask(_identityManager.PlayerId, _identityManager.DeviceId, _injector));
            builder.Add(requestTask);
            builder.Add(new Tasks.ActionTask(() => {
                
                IsPendingRequestProgressFromServer = !IsRequestProgressFromServerSuccessful(requestTask);
            }, Tasks.TaskThreadExecute.Main));
            
            Tasks.Task task = builder.Build();
            if (autoExecute)
            {
                _taskScheduler.ExecuteImmediately(task);
            }

            return task;
        }

        #endregion


        #region Abstract

        protected abstract string EventIdKey { get; } 
        public abstract bool IsIntroduced { get; }
        protected abstract Locations AnalyticsEventId { get; }
        public abstract bool IsAvailable { get; }

        public abstract void ReportIntroduce();
        protected abstract int GenerateNewEventId();
        protected abstract Tasks.Task CreateReportProgressToServerTask(IInjector injector);
        protected abstract Tasks.Task CreateRequestProgressFromServerTask(IInjector injector);
        
        protected abstract bool IsReportProgressToServerSuccessful(Tasks.Task task);
        protected abstract bool IsRequestProgressFromServerSuccessful(Tasks.Task task);

        #endregion

        
        #region Properties

        protected int LocalEventId { get; private set; }
        protected int ServerEventId { get; private set; }
        public long ExpireTimeStamp { get; protected set; }
        /// <summary>
        /// Strict comparison: the event counts as expired only once now passes ExpireTimeStamp.
        /// With the default of 0, any positive current timestamp is greater, so an event stays
        /// expired until a subclass sets the stamp.
        /// </summary>
        public bool IsExpired => DateOptions.ConvertToTimestamp(TimeHelper.UtcNow()) > ExpireTimeStamp;

        /// <summary>
        /// Active needs all three: available, not expired and introduced.
        /// </summary>
        public virtual bool IsActive => IsAvailable && !IsExpired && IsIntroduced;

        bool IsPendingReportProgressToServer { get; set; }

        bool IsPendingRequestProgressFromServer { get; set; }

        #endregion

        #region IManager

        /// <summary>
        /// Only the local id and the pending report flag are reset; ServerEventId and the expiry
        /// are kept.
        /// </summary>
        public virtual void Reset()
        {
            LocalEventId = 0;
            IsPendingReportProgressToServer = false;
        }

        public virtual object GetSaveDTO()
        {
            return new SemiOnlineEventSaveDTO { EventId = LocalEventId, IsPendingReportProgressToServer = IsPendingReportProgressToServer };
        }

        public virtual void ApplySaveDTO(object save)
        {
            if (save is SemiOnlineEventSaveDTO saveDTO)
            {
                LocalEventId = saveDTO.EventId;
                IsPendingReportProgressToServer = saveDTO.IsPendingReportProgressToServer;
            }
            else
            {
                // A foreign or null save resets to defaults.
                Reset();
            }
        }

        protected virtual void RaiseOnChange()
        {
            OnChange();
        }

        /// <summary>
        /// Starts with an empty handler so RaiseOnChange can invoke it without a null check.
        /// </summary>
        public event Action OnChange = () => { };

        #endregion
    }
}
