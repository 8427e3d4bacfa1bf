/*
 * Fetches a string-to-int dictionary, exposed as Tutorials, from the server and hands it to the
 * server dictionary manager. The task posts the player and device ids given to its constructor to
 * the TOP_SCORES_GET_TUTORIAL_PROGRESS endpoint. The response's "r" field is deserialized into
 * Tutorials, which the success callback applies. The request DTO adds nothing to its base.
 */
using System.Collections.Generic;
using DorbeRo.Constants;
using DorbeRo.DTO;
using Newtonsoft.Json;
using DorbeRo.Managers;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Traveling.TreasureChest;
using UnityEngine;

namespace Traveling.Tasks.ServerRequests
{
    public class GetServerDictionaryRequestDTO : RequestDTOBase
    {
        public GetServerDictionaryRequestDTO(string playerId, long deviceId) : base(playerId, deviceId)
        {
            
        }

    }

    public sealed class GetServerDictionaryRequestTask : AbstractServerRequestTask<GetServerDictionaryRequestDTO, GetServerDictionaryResponseDTO>
    {
        private readonly IServerDictionaryManager _serverDictionaryManager;
        
        private readonly string _playerId;
        private readonly long _deviceId;

        /// <summary>
        /// The ids are passed in rather than read from the identity manager, so the caller decides
        /// which player and device are queried.
        /// </summary>
        public GetServerDictionaryRequestTask(string playerId, long deviceId, Injection.IInjector injector) : base(injector)
        {
            _serverDictionaryManager = injector.Get<IServerDictionaryManager>();
            
            _playerId = playerId;
            _deviceId = deviceId;
        }

        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.TOP_SCORES_GET_TUTORIAL_PROGRESS,
            requestType = RequestTypes.POST,
            requestDTO = new GetServerDictionaryRequestDTO(_playerId, _deviceId)
        };

        protected override void OnSuccessCallback(GetServerDictionaryResponseDTO response)
        {
            base.OnSuccessCallback(response);
            
            // The dictionary goes to ApplyServerSaveDTO as deserialized, after the base handler;
            // when "r" is absent from the JSON the property keeps its default of null.
            _serverDictionaryManager.ApplyServerSaveDTO(response.Tutorials);
        }
    }

    public class GetServerDictionaryResponseDTO : ResponseDTOBase
    {
        public GetServerDictionaryResponseDTO()
        {
            
        }
        
        [JsonProperty("r")]
        public Dictionary<string, int> Tutorials { get; private set; }
    }
}
