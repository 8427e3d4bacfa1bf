/*
 * A timed task that hides the loading screen when its timer starts. Its managers are resolved from
 * the injector at construction. The duration is 0.5 seconds unless the caller passes another
 * value, and it goes to TimerAsyncTaskBase, which owns the timer and completion.
 */
using System;
using Base.Managers;
using Injection;
using UnityEngine;

namespace Traveling.Enumerators
{
	public class HideLoadingAsyncTask : TimerAsyncTaskBase
	{
		#region private fields  -----------------------------------------------

		private const float LoadingDuration = 0.5f;

		private readonly IWindowsManager _windowsManager;
		private readonly LoadingManager _loadingManager;

		#endregion -------------------------------------------------------------

		#region constructor ---------------------------------------------------

		public HideLoadingAsyncTask(IInjector injector, float customLoadingDuration = LoadingDuration) :
			base(customLoadingDuration)
		{
			_windowsManager = injector.Get<IWindowsManager>();
			_loadingManager = injector.Get<LoadingManager>();
		}

		#endregion -------------------------------------------------------------

		#region override methods ----------------------------------------------

		protected override void OnTimerStartedCallback()
		{
			// Hide runs as the timer starts, not when it ends, so the hide and the task's wait
			// overlap.
			_loadingManager.Hide(true);
		}

		#endregion ------------------------------------------------------------
	}
}
