/*
 * Window mediator contract taking id, data, layer and back-button visibility at initialisation.
 */
using MVC.Unity;


namespace Base.Managers
{
	public interface IBaseWindowMediator
	{
		WindowId Id { get; }


		void Initialization( WindowId id, WindowData data, UICanvasLayer layer, bool backButtonVisible );
	}
}
