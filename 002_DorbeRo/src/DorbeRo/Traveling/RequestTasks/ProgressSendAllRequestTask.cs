/*
 * Builds the POST request that uploads all of the player's progress to the send-all-progress
 * endpoint, taking the player and device ids from the identity manager resolved in the
 * constructor; the request is marked as a progress request.
 */
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;
using Traveling.Tasks.ServerRequests;
using UnityEngine;

namespace DorbeRo.Traveling.RequestTasks
{
    public class ProgressSendAllRequestTask : AbstractServerRequestTask<SendAllProgressRequestDTO, SendAllProgressResponseDTO>
    {
        private readonly Injection.IInjector _injector;
        private readonly IIdentityManager _identityManager;

        private SendAllProgressRequestDTO _requestDTO;

        public ProgressSendAllRequestTask(Injection.IInjector injector) : base(injector)
        {
            _injector = injector;
            _identityManager = _injector.Get<IIdentityManager>();
        }

        /// <summary>
        /// Rebuilt on every read, so the ids come from the identity manager at that moment; the DTO
        /// also receives the injector and a fresh, empty InventoryDTO.
        /// </summary>
        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.SEND_ALL_PROGRESS,
            requestType = RequestTypes.POST,
            requestDTO = new SendAllProgressRequestDTO(_identityManager.PlayerId, _identityManager.DeviceId,
                _injector, new InventoryDTO()),
            isProgressRequest = true
        };
    }
}
