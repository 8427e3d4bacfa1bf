/*
 * Base mediator for windows that may warn the player about losing progress. It asks the injected
 * processor whether any lose-warning manager is active and shows that manager's message as a
 * dialogue hint. A warning that does not prevent the loss is shown as the window opens. A
 * preventing one is shown when the subclass calls TryQuit, and it blocks that first quit. A flag
 * stops the warning from repeating for the lifetime of the mediator, and hiding the window
 * dismisses the hint.
 */
using Injection;
using System;
using System.Linq;
using DorbeRo.Constants;
using DorbeRo.Processors;
using DorbeRo.Managers;
using Traveling.UI.Windows;
using Base.Managers;
using DorbeRo.UI;
using DorbeRo.Hint;
using static DorbeRo.Hint.HintManager;

namespace DorbeRo.UI.Windows
{
	public abstract class LoseWarningBaseWindowMediator<TView, TData> : BaseWindowMediator<TView, TData>
		where TView : BaseWindowView
		where TData : WindowData
    {
		[Inject]
		private LoseWarningManagersProcessor _loseWarningManagersProcessor;
		[Inject]
		private IHintManager _hintManager;

		private bool _isLoseWarningPresented;

		protected LoseWarningBaseWindowMediator() : base()
        {
        }

		protected bool IsLoseWarningAvailable
		{
			// The presented flag is set but never cleared here, so after one warning this stays
			// false for the lifetime of the mediator.
			get { return _loseWarningManagersProcessor.LoseWarningManagers.Any(m => m.IsLoseWarningAvailable) && !_isLoseWarningPresented; }
		}
		
		private string LoseWarningResourceId
		{
			// Single throws unless exactly one manager is available. These getters assume
			// IsLoseWarningAvailable has already held and that only one manager is active at a
			// time.
			get { return _loseWarningManagersProcessor.LoseWarningManagers
					.Single(m => m.IsLoseWarningAvailable).LoseWarningResourceId; }
		}

		private object LoseWarningData
		{
			get { return _loseWarningManagersProcessor.LoseWarningManagers
					.Single(m => m.IsLoseWarningAvailable).LoseWarningData; }
		}

		private LocalesCategory LocalesCategory
		{
			get { return _loseWarningManagersProcessor.LoseWarningManagers
					.Single(m => m.IsLoseWarningAvailable).LocalesCategory; }
		}

		private bool IsPreventProgressLose
		{
			get { return _loseWarningManagersProcessor.LoseWarningManagers
					.Single(m => m.IsLoseWarningAvailable).IsPreventProgressLose; }
		}
		
		private void PresentWarning()
		{
			// LoseWarningData is cast straight to string as the message key. A preventing warning
			// shows for 1 second; any other warning stays up until hidden.
			_hintManager.Notify(new HintData
			{
				type = HintType.Dialogue,
				messageKey = (string) LoseWarningData,
				showTime = IsPreventProgressLose ? 1f : float.MaxValue,
				localeCategory = LocalesCategory
			});

			_isLoseWarningPresented = true;
		}
		
		public override void ShowStart()
		{
			base.ShowStart();

			if(IsLoseWarningAvailable && !IsPreventProgressLose)
			{
				PresentWarning();
			}
		}

		public override void HideStart()
		{
			base.HideStart();

			_hintManager.HideNotification();
		}

		protected bool TryQuit()
		{
			// The first quit while a preventing warning is active shows it and returns false. A
			// second call finds the flag set and returns true, so the player can leave after
			// seeing it once.
			if (IsLoseWarningAvailable && IsPreventProgressLose)
			{
				PresentWarning();
				return false;
			}
			
			return true;
		}
	}
}
