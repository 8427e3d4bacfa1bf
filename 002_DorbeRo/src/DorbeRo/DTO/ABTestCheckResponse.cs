/*
 * Wire types for the A/B check. The request adds client numbers to the base player and device ids,
 * and the response carries the list of active tests.
 */
using System.Collections.Generic;
using CustomDebugLogger;
using Newtonsoft.Json;
using UnityEngine;

namespace DorbeRo.DTO
{
    public class ABTestCheckRequest : RequestDTOBase
    {
        /// <summary>
        /// Newtonsoft uses these short names, so the JSON keys change only with the attribute text,
        /// not with the property names.
        /// </summary>
        [JsonProperty("o")]
        public ClientData ClientData { get; set; }

        public ABTestCheckRequest(string playerId, long deviceId, ClientData data) : base(playerId, deviceId)
        {
            ClientData = data;
        }
    }


    public class ClientData
    {
        [JsonProperty("cdn")]
        public int Cdn { get; set; }
        [JsonProperty("app")]
        public int App { get; set; }
        [JsonProperty("plt")]
        public int Platform { get; set; }
    }

    public class ABTestCheckResponse : ResponseDTOBase
    {
        /// <summary>
        /// Left null when the response has no "r" key, since the property has no initializer.
        /// </summary>
        [JsonProperty("r")]
        public List<ActiveABTestDTO> Tests { get; set; }
    }
}
