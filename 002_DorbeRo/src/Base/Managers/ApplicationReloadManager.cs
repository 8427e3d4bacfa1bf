/*
 * Watches the application's pause and resume events and calls Reload when the app resumes after a
 * pause of at least ReloadAfter milliseconds. The handlers are attached in Initialize and detached
 * in Dispose.
 */
using MVC.Applications;

namespace Base.Managers
{
    public sealed class ApplicationReloadManager : global::Managers.Manager
    {
        /// <summary>
        /// Milliseconds of Environment.TickCount, so five minutes.
        /// </summary>
        private const int ReloadAfter = 300000;

        [Injection.Inject]
        private IApplication _application;

        [Injection.Inject]
        private IGameStateManager _gameStateManager;

        private int _pauseTime;

        private bool _paused;
        
        protected override void Initialize()
        {
            base.Initialize();

            _application.PAUSE += ApplicationOnPause;
            _application.RESUME += ApplicationOnResume;
        }

        public override void Dispose()
        {
            base.Dispose();

            _application.PAUSE -= ApplicationOnPause;
            _application.RESUME -= ApplicationOnResume;
        }
        
        private void ApplicationOnPause()
        {
            _pauseTime = System.Environment.TickCount;
            _paused = true;
        }

        private void ApplicationOnResume()
        {
            // Unchecked int subtraction keeps the elapsed time correct across a TickCount wrap.
            // After a shorter pause, _paused stays set, and the next pause overwrites _pauseTime.
            if (_paused && System.Environment.TickCount - _pauseTime >= ReloadAfter)
            {
                _paused = false;
                
                Reload();
            }
        }

        public void Reload()
        {
        }
    }
}
