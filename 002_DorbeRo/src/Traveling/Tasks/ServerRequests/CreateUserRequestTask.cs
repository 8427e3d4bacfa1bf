/*
 * Registers a user on the server from the player and device IDs given to the constructor plus the
 * social manager's entries, with each value converted to its string form. On success, the device
 * ID from the reply is stored in the identity manager and a change is raised. On a connection
 * timeout (status 408), the device ID is set to -1 and the task aborts.
 */
using System.Linq;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;

namespace Traveling.Tasks.ServerRequests
{
    public class CreateUserRequestTask : AbstractServerRequestTask<CreateUserRequestDTO, CreateUserResponseDTO> {
        private readonly IIdentityManager _identityManager;
        private readonly ISocialManager _socialManager;
        private readonly string _playerId;
        private readonly long _deviceId;

        private RequestContent _requestContentData;

        public CreateUserRequestTask(Injection.IInjector injector, string playerId, long deviceId) : base(injector) {
            _identityManager = injector.Get<IIdentityManager>();
            _socialManager = injector.Get<ISocialManager>();
            _playerId = playerId;
            _deviceId = deviceId;
        }

        protected override RequestContent Content {
            // Social entries are read when Content is evaluated at Execute, so later changes to
            // them are not sent.
            get => new RequestContent() {
                URI = ServerConstants.USER_CREATE_V2,
                requestType = "POST",
                requestDTO = new CreateUserRequestDTO(
                    _playerId,
                    _deviceId,
                    _socialManager.Social.ToDictionary(social => social.Key, social => social.Value.ToString()))
            };
        }

        protected override void OnSuccessCallback(CreateUserResponseDTO response) {
            base.OnSuccessCallback(response);
            _identityManager.DeviceId = response.DeviceId;
            _identityManager.RaiseOnChange();
        }

        protected override void OnConnectionErrorCallback() {
            base.OnConnectionErrorCallback();
            _identityManager.DeviceId = -1;
            Abort();
        }
    }
}
