/*
 * Declares a tutorial mediator contract with parameterless show, hide and dispose methods.
 */
namespace DorbeRo.UI.Tutorial {
	public interface ITutorialMediator
	{
		void Show();
		void Hide();
		void Dispose();
	}
}
