using MVC.Mediator;

namespace MVC.UI
{
	/// <summary>
	/// A window mediator whose view WindowPrefabProvider loads: it is told when the view is ready.
	/// </summary>
	public interface IWindowMediator<T> : IMediator<T>
	{
		bool IsMediated { get; }

		void InvokeMediated();
	}
}
