/*
 * Fetches the player's Crown Rush data with a POST carrying the player and device IDs, and on
 * success applies the returned data to the Crown Rush manager through the server save helper.
 */
using Injection;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;
using DorbeRo.Utils;

namespace Traveling.Tasks.ServerRequests {
    public class GetCrownRushRequestTask : AbstractServerRequestTask<GetCrownRushRequestDTO, GetCrownRushResponseDTO> {
        private readonly IIdentityManager _identityManager;
        private readonly ICrownRushManager _crownRushManager;

        public GetCrownRushRequestTask(IInjector injector) : base(injector) {
            _identityManager = injector.Get<IIdentityManager>();
            _crownRushManager = injector.Get<ICrownRushManager>();
        }

        protected override RequestContent Content {
            // Unlike the other request tasks here, this one sets repeatOnFail, which the base task
            // passes through to the network manager's SendRequest.
            get => new RequestContent() {
                URI = ServerConstants.GET_CROWNRUSH,
                requestType = "POST",
                requestDTO = new GetCrownRushRequestDTO(
                    _identityManager.PlayerId,
                    _identityManager.DeviceId),
                repeatOnFail = true
            };
        }

        protected override void OnSuccessCallback(GetCrownRushResponseDTO response) {
            base.OnSuccessCallback(response);
            ServerSavableHelper.ApplySaveDTO(_crownRushManager, response.CrownRushData, false);
        }
    }
}
