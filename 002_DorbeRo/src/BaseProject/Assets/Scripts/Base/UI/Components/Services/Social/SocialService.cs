/*
 * Handles the social connect button. A connected account is disconnected, and an unconnected one
 * is connected only when the network manager reports internet access. When offline, the caller's
 * window is closed through Back, and a no-internet confirmation is shown whose callback opens that
 * same window again.
 */
using Base.Managers;

using Injection;

using DorbeRo.Managers;
using DorbeRo.Traveling.Services;
using DorbeRo.UI.WindowsBase;

namespace BaseProject.Assets.Scripts.Base.UI.Components.Services.Social
{
    public class SocialService : ISocialService
    {
        [Inject] private ISocialManager _socialManager;

        [Inject] private global::Base.Managers.IWindowsManager _windowsManager;

        [Inject] private INetworkManager _networkManager;

        [Inject] private IConfirmationWindowService _confirmationWindowService;

        public SocialService()
        {
        }

        public void ProcessFBButton(WindowId windowToReopen)
        {
            if (_socialManager.IsConnected)
            {
                _socialManager.Disconnect();
            }
            else
            {
                if (_networkManager.IsInternetAvailable)
                {
                    _socialManager.Connect();
                }
                else
                {
                    _windowsManager.Back(windowToReopen);
                    // The window is reopened only when the confirmation window invokes this
                    // callback.
                    _confirmationWindowService.OpenNoInternetConnectionWindow(() =>
                        _windowsManager.Open(windowToReopen));
                }
            }
        }
    }
}
