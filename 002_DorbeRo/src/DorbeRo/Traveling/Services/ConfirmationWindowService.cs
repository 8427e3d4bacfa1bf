/*
 * Opens the shared CONFIRMATION window in five variants through the window manager. Each variant
 * is built from a title key, a message key, the button key "Continue" and a
 * ConfirmationWindowType. The caller's callback goes into a different argument position per
 * variant, and the force-update variant adds trailing flags.
 */
using Base.Managers;
using Injection;
using DorbeRo.UI.WindowsBase;

namespace DorbeRo.Traveling.Services 
{
    public class ConfirmationWindowService : IConfirmationWindowService
    {
        [Inject] 
        private IWindowsManager _windowsManager;

        public void OpenNoInternetConnectionWindow(ConfirmationWindowCallback callback)
        {
            _windowsManager.Open(
                WindowId.CONFIRMATION,
                new ConfirmationWindowData("NoInternetConnectionTitle",
                    "NoInternetConnection", "Continue", ConfirmationWindowType.NoInternetConnection, null, callback));
        }

        public void OpenSuccessWindow(ConfirmationWindowCallback callback)
        {
            _windowsManager.Open(
                WindowId.CONFIRMATION,
                new ConfirmationWindowData("Success",
                    "SuccessMessage", "Continue", ConfirmationWindowType.Success, null, callback));
        }

        public void OpenFailedWindow(ConfirmationWindowCallback callback)
        {
            _windowsManager.Open(
                WindowId.CONFIRMATION,
                new ConfirmationWindowData("Failed",
                    "FailedMessage", "Continue", ConfirmationWindowType.Failed, null, callback));
        }

        /// <summary>
        /// Fills both callback slots after the type with the same callback. NoInternet, Success and
        /// Failed fill only the second slot, and ForceUpdateReward fills only the first.
        /// </summary>
        public void OpenForceUpdateWindow(ConfirmationWindowCallback callback)
        {
            _windowsManager.Open(
                WindowId.CONFIRMATION,
                new ConfirmationWindowData("ForceUpdate",
                    "ForceUpdateMessage", "Continue", ConfirmationWindowType.ForceUpdate, callback, callback, null, false, true, false));
        }
        
        public void OpenForceUpdateRewardWindow(ConfirmationWindowCallback callback)
        {
            _windowsManager.Open(
                WindowId.CONFIRMATION,
                new ConfirmationWindowData("ForceUpdateReward",
                    "ForceUpdateRewardMessage", "Continue", ConfirmationWindowType.ForceUpdateReward, callback));
        }
    }
}
