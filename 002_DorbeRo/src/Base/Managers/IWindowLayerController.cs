/*
 * Lifecycle events and read-only state for one layer of windows: open, hide start, hide, close,
 * show and bake notifications, the current window mediator, opened and loaded counts, and an
 * animation flag.
 */
using System;
using MVC.Unity;
using Base.UI;


namespace Base.Managers
{
	public interface IWindowLayerController
	{
		event Action<WindowId, WindowData> OPEN;
		event Action<WindowId> HIDE;
		event Action<WindowId> HIDE_START;
		event Action<WindowId> CLOSE;
		event Action<WindowId> SHOW;
		event Action<bool, WindowId> BAKE;

		BaseWindowMediator CurrentWindow { get; }

		int OpenedCount { get; }
		int LoadedCount { get; }

		bool IsAnimationPlay { get; }
	}
}
