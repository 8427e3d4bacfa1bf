using MVC.Mediator;
using MVC.Unity;

namespace MVC.HUD
{
	/// <summary>
	/// A HUD mediator: its view is shown and hidden as the state changes.
	/// </summary>
	public interface IHUDMediator<T> : IMediator<T>
	{
		IStatePrefabTargetProvider StatePrefabTargetProvider { set; }
		void Show();
		void Hide();
	}
}
