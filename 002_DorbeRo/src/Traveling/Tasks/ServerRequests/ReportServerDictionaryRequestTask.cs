/*
 * Uploads the server dictionary manager's string-to-int data, named Tutorials, to the
 * TOP_SCORES_SET_TUTORIAL_PROGRESS endpoint. The request DTO serializes the dictionary under the
 * JSON key "trl", and the response DTO carries nothing beyond its base.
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
    public class ReportServerDictionaryRequestDTO : RequestDTOBase
    {
        public ReportServerDictionaryRequestDTO(string playerId, long deviceId, Dictionary<string, int> dictionary) : base(playerId, deviceId)
        {
            Tutorials = dictionary;
        }

        [JsonProperty("trl")]
        public Dictionary<string, int> Tutorials { get; private set; }
    }

    public sealed class ReportServerDictionaryRequestTask : AbstractServerRequestTask<ReportServerDictionaryRequestDTO, ReportServerDictionaryResponseDTO>
    {
        private readonly IServerDictionaryManager _serverDictionaryManager;

        private readonly string _playerId;
        private readonly long _deviceId;
        
        /// <summary>
        /// The player and device ids are copied from the identity manager once, here, so a later
        /// identity change does not reach this task's requests.
        /// </summary>
        public ReportServerDictionaryRequestTask(Injection.IInjector injector) : base(injector)
        {
            _serverDictionaryManager = injector.Get<IServerDictionaryManager>();

            var identityManager = injector.Get<IIdentityManager>();
            _playerId = identityManager.PlayerId;
            _deviceId = identityManager.DeviceId;
        }

        /// <summary>
        /// The manager's save DTO must be a Dictionary&lt;string,int&gt;, otherwise the cast
        /// throws; the dictionary is read each time Content is built.
        /// </summary>
        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.TOP_SCORES_SET_TUTORIAL_PROGRESS,
            requestType = RequestTypes.POST,
            requestDTO = new ReportServerDictionaryRequestDTO(_playerId, _deviceId, (Dictionary<string,int>)_serverDictionaryManager.GetServerSaveDTO())
        };
    }

    public class ReportServerDictionaryResponseDTO : ResponseDTOBase
    {
        public ReportServerDictionaryResponseDTO()
        {
            
        }
    }
}
