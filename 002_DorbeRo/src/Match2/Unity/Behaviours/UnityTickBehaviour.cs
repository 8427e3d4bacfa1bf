using Match2.Services;
using UnityEngine;

namespace Match2.Unity.Behaviours
{
	/// <summary>
	/// Drives the board's tick manager from Unity's frame loop.
	/// </summary>
	public class UnityTickBehaviour : MonoBehaviour
	{
		private TimerService _timer;

		public void Initialize(TimerService timer)
		{
			_timer = timer;
		}

		private void Update()
		{
			if (_timer != null && _timer.TickManager != null)
				_timer.TickManager.Tick();
		}

		private void LateUpdate()
		{
			if (_timer != null && _timer.TickManager != null)
				_timer.TickManager.PostTick();
		}

		private void FixedUpdate()
		{
			if (_timer != null && _timer.TickManager != null)
				_timer.TickManager.FixedTick();
		}
	}
}
