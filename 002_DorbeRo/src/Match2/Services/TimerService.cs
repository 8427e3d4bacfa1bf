/*
 * Creates and exposes the TickManager and the TimerManager built on it. The tick manager is static
 * and shared, and it is assigned before the timer manager that reads it through TickManager.
 */
using Match2.Tasks;

namespace Match2.Services
{
	public class TimerService : BaseService
	{
		private static TickManager _tickManager;
		private TimerManager _timerManager;

		public TimerService()
		{
			
		}

		protected override void Initialize()
		{
			base.Initialize();

			_tickManager = new TickManager();
			// Reads the property, so the static field must already be set by the previous line.
			_timerManager = new TimerManager(TickManager);
		}

		public override void Dispose()
		{
			
		}

		public TimerManager TimerManager
		{
			get { return _timerManager; }
		}

		public TickManager TickManager
		{
			get { return _tickManager; }
		}
	}
}
