/*
 * A parameterless, void callback delegate passed to the confirmation window openers.
 */
namespace DorbeRo.UI.WindowsBase
{
	public delegate void ConfirmationWindowCallback();
}
