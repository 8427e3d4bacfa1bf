/*
 * Sends the player and device IDs to the reward-check endpoint as a POST and hands the parsed
 * reply to the system reward manager, while error classification and dispatch come from the base
 * request task.
 */
using Injection;
using Traveling.Managers;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Constants;
using DorbeRo.DTO.PersonalReward;
using DorbeRo.Managers;

namespace DefaultNamespace {
    public class CheckPersonalRewardTask : AbstractServerRequestTask<PersonalRewardCheckDTO, CheckPersonalRewardResponse> {
        private readonly IIdentityManager _identityManager;
        private readonly ISystemRewardManager _systemRewardManager;
        private RequestContent _content;

        public CheckPersonalRewardTask(IInjector injector) : base(injector) {
            _identityManager = injector.Get<IIdentityManager>();
            _systemRewardManager = injector.Get<ISystemRewardManager>();
        }

        protected override RequestContent Content {
            // Builds a fresh request object on every read; the base task reads it once at Execute,
            // so the IDs sent are the ones current at that moment. The retry and progress flags
            // stay at their default false.
            get => new RequestContent() {
                URI = ServerConstants.CHECK_REWARD,
                requestType = "POST",
                requestDTO = new PersonalRewardCheckDTO(
                    _identityManager.PlayerId,
                    _identityManager.DeviceId)
            };
        }

        protected override void OnSuccessCallback(CheckPersonalRewardResponse response) {
            base.OnSuccessCallback(response);
            _systemRewardManager.ProcessResponse(response);
        }
    }
}
