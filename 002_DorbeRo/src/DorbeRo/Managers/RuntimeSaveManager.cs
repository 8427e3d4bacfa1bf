using Injection;
using Managers;
using MVC.Applications;
using DorbeRo.Processors;
using DorbeRo.Traveling.RequestTasks;

namespace DorbeRo.Managers
{
    /// <summary>
    /// Saves the managers locally a second after any of them changes, and when the application
    /// pauses.
    /// </summary>
    public class RuntimeSaveManager : IRuntimeSaveManager
    {
        [Inject] private IInjector _injector;
        [Inject] private ITimer _timer;
        [Inject] private IApplication _application;
        [Inject] private IManageableTaskScheduler _taskScheduler;

        private SerializableProcessorManager _serializableProcessorManager;
        private bool _isChanged;

        public bool IsSaveEnable { get; set; }

        public void Init()
        {
            _serializableProcessorManager = _injector.Get<SerializableProcessorManager>();
            foreach (var manager in _serializableProcessorManager.SerializableManagers)
            {
                manager.OnChange += OnManagerChange;
            }

            // Changes are coalesced: any number of changes within a second lead to one save on the
            // next tick.
            _timer.ONE_SECOND_TICK += OnTick;
            _application.PAUSE += OnPause;
            IsSaveEnable = true;
        }

        private void OnManagerChange()
        {
            _isChanged = true;
        }

        private void OnTick()
        {
            // While saving is disabled the flag stays set, and the save happens on the first tick
            // after it is enabled again.
            if (_isChanged && IsSaveEnable)
            {
                // The flag is cleared before saving, so a change raised during SyncSave is saved
                // on the following tick.
                _isChanged = false;
                _serializableProcessorManager.SyncSave();
            }
        }

        /// <summary>
        /// Saves whether or not anything changed, and leaves the flag as it is.
        /// </summary>
        private void OnPause()
        {
            if (IsSaveEnable)
            {
                _serializableProcessorManager.SyncSave();
            }
        }

        /// <summary>
        /// Ignores IsSaveEnable.
        /// </summary>
        public void ForceSaveProgress(bool withServerProgress = true)
        {
            _isChanged = false;
            _serializableProcessorManager.SyncSave();
            if (withServerProgress)
            {
                _taskScheduler.QueueTask(new ProgressSendAllRequestTask(_injector));
            }
        }
    }
}
