/*
 * Uploads hill-climb progress as a POST to the hill-climb set-progress endpoint, with the player
 * and device ids and the hill-climb manager's save DTO, marked as a progress request.
 */
using DorbeRo.Constants;
using Traveling.Tasks.ServerRequests;
using DorbeRo.DTO;
using DorbeRo.Managers;

namespace Traveling.HillClimb
{
    public class HillClimbSetProgressTask : AbstractServerRequestTask<HillClimbSetProgressRequestDTO, HillClimbSetProgressResponseDTO>
    {
        private readonly IIdentityManager _identityManager;
        private readonly IHillClimbManager _hillClimbManager;
        private readonly IHillClimbLivesManager _hillClimbLivesManager;
        
        public HillClimbSetProgressTask(Injection.IInjector injector) : base(injector)
        {
            _identityManager = injector.Get<IIdentityManager>();
            _hillClimbManager = injector.Get<IHillClimbManager>();
            _hillClimbLivesManager = injector.Get<IHillClimbLivesManager>();
        }

        /// <summary>
        /// Rebuilt on each read, so the progress snapshot is taken when the request content is
        /// requested.
        /// </summary>
        protected override RequestContent Content => new RequestContent()
        {
            URI = ServerConstants.HILL_CLIMB_SET_PROGRESS,
            requestType = RequestTypes.POST,
            requestDTO = new HillClimbSetProgressRequestDTO(_identityManager.PlayerId, _identityManager.DeviceId, Progress),
            isProgressRequest = true
        };

        /// <summary>
        /// The manager's save DTO must be a HillClimbProgressDTO, since any other type makes the
        /// cast throw InvalidCastException.
        /// </summary>
        private HillClimbProgressDTO Progress => (HillClimbProgressDTO)_hillClimbManager.GetServerSaveDTO();
    }
}
