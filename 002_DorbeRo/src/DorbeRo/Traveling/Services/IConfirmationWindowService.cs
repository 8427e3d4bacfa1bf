/*
 * Opens five kinds of confirmation window, each taking a parameterless ConfirmationWindowCallback;
 * no method returns a value to the caller.
 */
using DorbeRo.UI.WindowsBase;

namespace DorbeRo.Traveling.Services
{
	public interface IConfirmationWindowService
	{
		void OpenNoInternetConnectionWindow(ConfirmationWindowCallback callback);
		void OpenSuccessWindow(ConfirmationWindowCallback callback);
		void OpenFailedWindow(ConfirmationWindowCallback callback);
		void OpenForceUpdateWindow(ConfirmationWindowCallback callback);
		void OpenForceUpdateRewardWindow(ConfirmationWindowCallback callback);
	}
}
