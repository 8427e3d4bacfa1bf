/*
 * Keeps a saved map from social network name to a numeric user id, and drives connecting and
 * disconnecting through an injected connection service. Connect subscribes to the service's
 * user-load and connect-error events before starting, and the handlers unsubscribe themselves when
 * they run. A new or changed id queues a task sequence that reconnects the game state and shows a
 * reward window. Disconnect uses disconnect events in the same way, then clears the map and queues
 * send tasks. Social starts null, so Reset or ApplySaveDTO must run before any lookup.
 */
using System;
using System.Collections.Generic;
using Base.Managers;
using Injection;
using Tasks;
using Traveling.Enumerators;
using Traveling.Enumerators.Initial;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Constants;
using DorbeRo.Managers.SocialServiceConnection;
using DorbeRo.Traveling.RequestTasks;


namespace DorbeRo.Managers
{
    [Serializable]
    public class SocialManager : ISavableManager, ISocialManager
    {
        /// <summary>
        /// Excluded from serialization so subscribed delegates are not written out with the
        /// manager's saved state.
        /// </summary>
        [NonSerialized] private readonly OneListener _changeListener = new OneListener();

        [Inject] private IManageableTaskScheduler _manageableTaskScheduler;
        [Inject] private ISocialServiceConnection _socialService;
        [Inject] private IGameStateManager _gameStateManager;
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private IInjector _injector;

        #region ISocialManager implementation

        #region IChangeListenerObserver implementation

        /// <summary>
        /// Subscriptions go to _changeListener, which AddSocial and OnDisconnect raise after the
        /// map changes.
        /// </summary>
        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }

        #endregion

        public Dictionary<string, long> Social { get; private set; }

        public bool IsConnected
        {
            get { return _socialService.IsConnected; }
        }

        public string GetSocialId(string social)
        {
            // Returns the id as a decimal string, or an empty string for an unknown network; for
            // example {"fb": 123} gives "123" for "fb".
            return Social.ContainsKey(social) ? Social[social].ToString() : String.Empty;
        }

        public bool IsSocialConnected(string social)
        {
            // A long always formats to a non-empty string, so the result depends only on whether
            // the key is present.
            return Social.ContainsKey(social) && !String.IsNullOrEmpty(Social[social].ToString());
        }

        public void Connect()
        {
            // Skips a second request while one is in progress, so the handlers are not subscribed
            // twice for the same attempt.
            if (_socialService.IsConnecting)
                return;

            // Subscribing first means a load or error event raised from inside Connect still
            // reaches the handlers.
            SubscribeOnConnect();
            _socialService.Connect();
        }

        #endregion

        /// <summary>
        /// Detaches itself first, so each Connect handles at most one user load. The task sequence
        /// is queued only when the network is new or its id changed, but listeners are notified in
        /// every case.
        /// </summary>
        private void AddSocial()
        {
            _socialService.OnUserLoad -= AddSocial;
            KeyValuePair<string, long> newSocial = _socialService.GetSocialData();
            if (!Social.ContainsKey(newSocial.Key))
            {
                Social.Add(newSocial.Key, newSocial.Value);
                CreateConnectionTask();
            }
            else if (Social[newSocial.Key] != newSocial.Value)
            {
                Social[newSocial.Key] = newSocial.Value;
                CreateConnectionTask();
            }

            _changeListener.Invoke();
        }

        private void CreateConnectionTask()
        {
            // The steps run in order: close windows, show the loading overlay, switch to Temporary
            // state around ConnectSocialTask, return to Main, open the reward window, then hide
            // loading. The ActionTasks run on the main thread.
            TaskQueue queue = new TaskQueue(new List<Tasks.ITask>()
            {
                new Tasks.ActionTask(() => { _windowsManager.CloseAll(); },Tasks.TaskThreadExecute.Main),
                new ShowLoadingAsyncTask(_injector, null, true, "ProgressSync"),
                new Tasks.ActionTask(() => { _gameStateManager.Current = GameState.Temporary; },Tasks.TaskThreadExecute.Main),
                new ConnectSocialTask(_injector),
                new Tasks.ActionTask(() => { _gameStateManager.Current = GameState.Main; },Tasks.TaskThreadExecute.Main),
                new Tasks.ActionTask(() => { _windowsManager.Open(Base.Managers.WindowId.ACHIEVE_REWARD); },Tasks.TaskThreadExecute.Main),
                new HideLoadingAsyncTask(_injector,0.5f)
            });
            _manageableTaskScheduler.ExecuteImmediately(queue);
        }

        private void SubscribeOnConnect()
        {
            _socialService.OnUserLoad += AddSocial;
            _socialService.OnConnectError += UnsubscribeFromConnect;
        }

        /// <summary>
        /// Removes both connect handlers, so a failed attempt leaves nothing that a later Connect
        /// would subscribe a second time.
        /// </summary>
        private void UnsubscribeFromConnect()
        {
            _socialService.OnUserLoad -= AddSocial;
            _socialService.OnConnectError -= UnsubscribeFromConnect;
        }

        #region ISocialManager implementation

        public void Disconnect()
        {
            SubscribeOnDisconnect();
            _socialService.Disconnect();
        }

        /// <summary>
        /// Unsubscribes, empties the map, then queues the progress send before the dictionary
        /// report as one queue.
        /// </summary>
        private void OnDisconnect()
        {
            UnsubscribeFromDisconnect();
            Social.Clear();
            List<Tasks.ITask> sendTasks = new List<Tasks.ITask>()
            {
                new ProgressSendAllRequestTask(_injector),
                new ReportServerDictionaryRequestTask(_injector),
            };
            _manageableTaskScheduler.ExecuteImmediately(new TaskQueue(sendTasks));
            _changeListener.SafeInvoke();
        }

        private void SubscribeOnDisconnect()
        {
            _socialService.OnDisconnect += OnDisconnect;
            _socialService.OnDisconnectError += UnsubscribeFromDisconnect;
        }

        private void UnsubscribeFromDisconnect()
        {
            _socialService.OnDisconnect -= OnDisconnect;
            _socialService.OnDisconnectError -= UnsubscribeFromDisconnect;
        }

        #endregion

        #region ISocialManager implementation

        /// <summary>
        /// Reconnects silently only when a Facebook id is already stored in the saved map.
        /// </summary>
        public void AutoConnect()
        {
            if (IsSocialConnected(CommonConstants.FacebookServerName))
                _socialService.AutoConnect();
        }

        #endregion

        #region IResetManager implementation

        public void Reset()
        {
            // Assigns a fresh dictionary rather than clearing, so a map already handed out by
            // GetSaveDTO is not emptied.
            Social = new Dictionary<string, long>();
        }

        #endregion

        #region ISavableManager implementation

        public object GetSaveDTO()
        {
            // The DTO shares the live dictionary instance, so later changes to Social also show in
            // it.
            return new SocialSaveDTO { Social = Social };
        }

        public void ApplySaveDTO(object save)
        {
            var dto = save as SocialSaveDTO;

            if (dto != null)
            {
                // A DTO with a null map yields an empty map; any other object type falls back to
                // Reset.
                Social = dto.Social ?? new Dictionary<string, long>();
            }
            else Reset();
        }

        #endregion
    }

    [Serializable]
    public class SocialSaveDTO : ManagerSaveDTOBase
    {
        public Dictionary<string, long> Social { get; set; }
    }
}
