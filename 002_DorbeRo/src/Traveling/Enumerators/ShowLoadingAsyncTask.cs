/*
 * A timed task that shows the loading screen when its timer starts, passing optional window data
 * and an animation flag, then sets an optional localized tip. The timer always runs for the fixed
 * 0.5-second constant, because, unlike HideLoadingAsyncTask, this constructor takes no duration
 * parameter.
 */
using System;
using Base.Managers;
using Injection;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace Traveling.Enumerators
{
	public class ShowLoadingAsyncTask : TimerAsyncTaskBase
	{
		#region private fields  -----------------------------------------------

		private const float LoadingDuration = 0.5f;

		private readonly IWindowsManager _windowsManager;
		private readonly ITBLocalizationManager _tbLocalizationManager;
		private readonly LoadingManager _loadingManager;

        private LoadingWindowData _data;
        private bool _isAnimated;
        private string _customTip;

		#endregion -------------------------------------------------------------

		#region constructor ---------------------------------------------------

        /// <summary>
        /// Every argument after the injector is optional: null data, animated display and no custom
        /// tip by default.
        /// </summary>
        public ShowLoadingAsyncTask(IInjector injector, LoadingWindowData data = null, bool isAnimated = true, string customTip = null) : 
            base(LoadingDuration)
        {
            _data = data;
			_windowsManager = injector.Get<IWindowsManager>();
			_tbLocalizationManager = injector.Get<ITBLocalizationManager>();
			_loadingManager = injector.Get<LoadingManager>();
            _isAnimated = isAnimated;
            _customTip = customTip;
		}

		#endregion -------------------------------------------------------------

		#region override methods ----------------------------------------------

		protected override void OnTimerStartedCallback()
		{
			_loadingManager.Show(_data, _isAnimated);
            // A null or empty key skips SetCustomTip entirely. Any other value is treated as a
            // localization key in the Default category, not as literal text.
            if (!string.IsNullOrEmpty(_customTip))
            {
                _loadingManager.SetCustomTip(_tbLocalizationManager.Localize(_customTip, LocalesCategory.Default));
            }
        }

		#endregion ------------------------------------------------------------
	}
}
