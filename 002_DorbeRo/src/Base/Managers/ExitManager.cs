using System;
using Injection;
using Managers;
using UnityEngine;

namespace Base.Managers
{
	/// <summary>
	/// Turns the back key (Escape) into events: BACK_PRESSED while a popup is open, so the popup on
	/// top goes back, and ESCAPE_PRESSED when none is, so the screen below can react.
	/// </summary>
	public sealed class ExitManager : Manager
	{
		[Inject]
		private ITimer _timer;

		[Inject]
		private IWindowsManager _windowsManager;

		private readonly OneListener _backPressed = new OneListener();
		private readonly OneListener _escapePressed = new OneListener();

		public event Action BACK_PRESSED
		{
			add { _backPressed.Add(value); }
			remove { _backPressed.Remove(value); }
		}

		public event Action ESCAPE_PRESSED
		{
			add { _escapePressed.Add(value); }
			remove { _escapePressed.Remove(value); }
		}

		protected override void Initialize()
		{
			base.Initialize();
			_timer.TICK += OnTick;
		}

		public override void Dispose()
		{
			base.Dispose();
			_timer.TICK -= OnTick;
		}

		private void OnTick()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Press();
			}
		}

		public void Press()
		{
			if (_windowsManager.CurrentPopupId != WindowId.UNDEFINED)
			{
				_backPressed.Invoke();
			}
			else
			{
				_escapePressed.Invoke();
			}
		}
	}
}
