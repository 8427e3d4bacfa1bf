/*
 * Central window manager: opens, force-opens, closes and steps back through windows, and exposes
 * lifecycle events, counts, current ids and separate window and popup layer controllers.
 */
using System;
using System.Collections.Generic;
using MVC.Unity;


namespace Base.Managers
{
	public interface IWindowsManager
	{
		event Action<WindowId, WindowData> OPEN;
		event Action<WindowId> HIDE;
		event Action<WindowId> HIDE_START;
		event Action<WindowId> CLOSE;
		event Action<WindowId> SHOW;


		void Open( WindowId id, WindowData data = null );
		/// <summary>
		/// When omitted, data defaults to null and destroyChain to false.
		/// </summary>
		void ForceOpen( WindowId id, WindowData data = null, bool destroyChain = false );

		void Close( WindowId id );
		void CloseAll( WindowType windowType );
		void CloseAll();

		void Back( WindowId id );
		/// <summary>
		/// Unlike Back(WindowId), these overloads return a bool result.
		/// </summary>
		bool Back( WindowType windowType );
		bool BackByEscape( WindowType windowType );

		WindowBackgroundType GetBackType( WindowId id );
		
		int GetAnimation( WindowId id );
		string GetPathById( WindowId id );


		int TotalOpened { get; }
		int TotalLoaded { get; }


		bool BackDisabled { get; set; }


		IWindowLayerController WindowController { get; }
		IWindowLayerController PopupController { get; }
		
		List<WindowIdData> WindowIdList { get; }


		WindowId CurrentWindowId { get; }
		WindowId PreviousPopupId { get; }
		WindowId CurrentPopupId { get; }
	}
}
