/*
 * Opens a window and completes when the windows manager reports that same window closed. The CLOSE
 * handler is attached before Open, so a close raised during opening still counts, and closes of
 * other window ids are ignored.
 */
using Base.Managers;
using Injection;
using Traveling.Enumerators;

namespace Traveling.Enumerators.Window
{
	public class ShowWindowTask : AsyncTaskBase
    {
        private readonly IWindowsManager _windowsManager;
        private readonly WindowId _id;
		private readonly WindowData _wd;

        public ShowWindowTask(IWindowsManager windowsManager, WindowId id, WindowData wd)
        {
            _windowsManager = windowsManager;
            _id = id;
			_wd = wd;
        }

        protected override void Execute()
        {
            base.Execute();
			_windowsManager.CLOSE += OnWindowClosedCallback;
			_windowsManager.Open(_id, _wd);
        }

		private void OnWindowClosedCallback(WindowId id)
        {
            if (id == _id)
            {
				IsCompleted = true;
            }
        }
    }
}
