/*
 * Window mediator contract with settable data, a view, and hooks for the start and end of showing
 * and hiding. Initialization takes the id as an int, not as a WindowId.
 */
using Base.UI;


namespace Base.Managers
{
	public interface IWindowMediator
	{
		WindowData Data { get; set; }
		BaseWindowView View { get; }

		WindowId Id { get; }

		void Initialization( int id, MVC.Unity.UICanvasLayer layer, WindowData data );
		void HideEnd();
		void HideStart();
		void HideView();
		void ShowEnd();
		void ShowStart();
	}
}
