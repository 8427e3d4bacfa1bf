/*
 * Reports the current crown-rush level as a POST to the crown-rush level endpoint, with the player
 * and device ids and the crown-rush manager's CurrentLevel, marked as a progress request.
 */
using DorbeRo.Constants;
using DorbeRo.DTO;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Managers;

namespace Traveling.Tasks.ServerRequests
{
    public class ReportCrownRushLevelRequestTask : AbstractServerRequestTask<CrownRushLevelRequestDTO, CrownRushLevelResponseDTO>
    {
        private readonly IIdentityManager _identityManager;
        private readonly ICrownRushManager _crownRushManager;

        public ReportCrownRushLevelRequestTask(Injection.IInjector injector) : base(injector)
        {
            _identityManager = injector.Get<IIdentityManager>();
            _crownRushManager = injector.Get<ICrownRushManager>();
        }
        
        /// <summary>
        /// CurrentLevel is read each time Content is built, so the value sent is the one at send
        /// time rather than at construction.
        /// </summary>
        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.CROWNRUSH_LEVEL,
            requestType = RequestTypes.POST,
            requestDTO = new CrownRushLevelRequestDTO(_identityManager.PlayerId, _identityManager.DeviceId, _crownRushManager.CurrentLevel),
            isProgressRequest = true
        };
    }
}
