/*
 * Owns the scheduler that runs the coroutine tasks of the other services and systems. Initialize
 * builds it from the timer service's TimerManager, so TimerService has to be initialized first;
 * until then TaskScheduler is null.
 */
using Match2.Environments;
using Match2.Tasks;
using Match2.Tasks.Extentions;

namespace Match2.Services
{
	public class TaskService : BaseService 
	{
		/// <summary>
		/// Static, so every instance shares it and each Initialize replaces it.
		/// </summary>
		private static ThreadEnvironment _threadEnvironment;
		private TaskScheduler _taskScheduler;

		public TaskService()
		{

		}

		protected override void Initialize()
		{
			_threadEnvironment = new ThreadEnvironment();

			_taskScheduler = new TaskScheduler(_services.Timer.TimerManager, _threadEnvironment);
		}

		public override void Dispose()
		{

		}

		public TaskScheduler TaskScheduler
		{
			get { return _taskScheduler; }
		}
	}
}
