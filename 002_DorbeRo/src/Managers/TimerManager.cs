using System;
using MVC;
using UnityEngine;

namespace Managers
{
	/// <summary>
	/// Passes on the ticks of ITick and counts unscaled time to fire ONE_SECOND_TICK once for each
	/// whole second.
	/// </summary>
	public class TimerManager : ITimer, IDisposable
	{
		private readonly OneListener _tickListener = new OneListener();
		private readonly OneListener _postTickListener = new OneListener();
		private readonly OneListener _oneSecondListener = new OneListener();
		private ITick _tick;
		private float _secondTime;

		public TimerManager(ITick tick)
		{
			_tick = tick;
			_tick.TICK += OnTick;
			_tick.POST_TICK += OnPostTick;
		}

		public event Action TICK
		{
			add { _tickListener.Add(value); }
			remove { _tickListener.Remove(value); }
		}

		public event Action POST_TICK
		{
			add { _postTickListener.Add(value); }
			remove { _postTickListener.Remove(value); }
		}

		public event Action ONE_SECOND_TICK
		{
			add { _oneSecondListener.Add(value); }
			remove { _oneSecondListener.Remove(value); }
		}

		private void OnTick()
		{
			_tickListener.Invoke();
			// Unscaled time keeps seconds real while timeScale is 0 or changed.
			_secondTime += Time.unscaledDeltaTime;
			// A long frame fires once for each whole second. A 2.3 s frame fires twice and keeps
			// 0.3, so no time is lost.
			while (_secondTime >= 1f)
			{
				_secondTime -= 1f;
				_oneSecondListener.Invoke();
			}
		}

		private void OnPostTick()
		{
			_postTickListener.Invoke();
		}

		public void Dispose()
		{
			// A second Dispose does nothing.
			if (_tick == null)
				return;
			_tick.TICK -= OnTick;
			_tick.POST_TICK -= OnPostTick;
			_tick = null;
		}
	}
}
