/*
 * Posts a claim for the reward the system reward manager currently holds. There is no success
 * handler, so the outcome shows only through the base task's error classification and HasErrors.
 */
using Injection;
using Traveling.Managers;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.DTO.PersonalReward;
using DorbeRo.Managers;

namespace DefaultNamespace {
    public class CollectPersonalRewardTask : AbstractServerRequestTask<PersonalRewardClaimDTO, ResponseDTOBase> {
        private readonly IIdentityManager _identityManager;
        private readonly ISystemRewardManager _systemRewardManager;

        public CollectPersonalRewardTask(IInjector injector) : base(injector) {
            _identityManager = injector.Get<IIdentityManager>();
            _systemRewardManager = injector.Get<ISystemRewardManager>();
        }

        protected override RequestContent Content {
            get => new RequestContent() {
                URI = ServerConstants.CLAIM_REWARD,
                requestType = "POST",
                requestDTO = new PersonalRewardClaimDTO(
                    _identityManager.PlayerId,
                    _identityManager.DeviceId,
                    _systemRewardManager.CurrentReward.ID)
            };
        }
    }
}
