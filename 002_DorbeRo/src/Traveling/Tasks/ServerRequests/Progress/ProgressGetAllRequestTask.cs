/*
 * Downloads the full server-side progress for the given player and device, and passes the whole
 * response to the conflict manager as the conflicting progress. The POST sets neither repeatOnFail
 * nor isProgressRequest.
 */
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;
using Traveling.Tasks.ServerRequests;
using UnityEngine;

namespace Traveling.Tasks.ServerRequests.Progress
{
    public class ProgressGetAllRequestTask : AbstractServerRequestTask<GetAllProgressRequestDTO, GetAllProgressResponseDTO>
    {
        private readonly IConflictManager _conflictManager;
        
        private readonly string _playerId;
        private readonly long _deviceId;

        /// <summary>
        /// The ids come from the caller instead of the identity manager, so any player and device
        /// pair can be queried.
        /// </summary>
        public ProgressGetAllRequestTask(string playerId, long deviceId, Injection.IInjector injector) : base(injector)
        {
            _conflictManager = injector.Get<IConflictManager>();
            
            _playerId = playerId;
            _deviceId = deviceId;
        }

        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.GET_ALL_PROGRESS,
            requestType = RequestTypes.POST,
            requestDTO = new GetAllProgressRequestDTO(_playerId, _deviceId)
        };

        protected override void OnSuccessCallback(GetAllProgressResponseDTO response)
        {
            base.OnSuccessCallback(response);

            // The whole response object is handed over rather than a parsed part of it, after the
            // base handler has run.
            _conflictManager.SetConflictingProgress(response);
        }
    }
}
