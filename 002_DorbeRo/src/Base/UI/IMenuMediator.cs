/*
 * Adds a Show call to the generic MVC mediator contract.
 */
using MVC.Mediator;

namespace Base.UI
{
	public interface IMenuMediator<T> : IMediator<T>
	{
		void Show();
	}
}
