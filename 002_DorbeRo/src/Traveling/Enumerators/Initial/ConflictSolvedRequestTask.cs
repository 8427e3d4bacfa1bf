/*
 * Sends the player's decision after a progress conflict as a POST to the conflict-decision
 * endpoint, carrying the current player and device ids plus the player id chosen by the caller,
 * with repeatOnFail set.
 */
using DorbeRo.Constants;
using DorbeRo.DTO.ConflictSolvedRequest;
using DorbeRo.Managers;
using Traveling.Tasks.ServerRequests;

namespace Traveling.Enumerators.Initial
{
    public class ConflictSolvedRequestTask : AbstractServerRequestTask<ConflictSolvedRequestDTO, ConflictSolvedResponseDTO>
    {
        private readonly IIdentityManager _identityManager;
        
        private readonly string _newPlayerId;
        
        /// <summary>
        /// newPlayerId is stored as given and sent unchanged, while the identity ids are read
        /// later, when Content is built.
        /// </summary>
        public ConflictSolvedRequestTask(Injection.IInjector injector, string newPlayerId) : base(injector)
        {
            _identityManager = injector.Get<IIdentityManager>();

            _newPlayerId = newPlayerId;
        }

        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.CONFLICT_DECISION,
            requestType = RequestTypes.POST,
            requestDTO = new ConflictSolvedRequestDTO(_identityManager.PlayerId, _identityManager.DeviceId, _newPlayerId),
            repeatOnFail = true
        };
    }
}
