/*
 * Base request that adds a string-to-string dictionary under key "soc" to the player and device
 * identifiers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using TinyMsgPack;

namespace DorbeRo.DTO
{
    public class SocialRequestBase : RequestDTOBase
    {
        public SocialRequestBase(string playerId, long deviceId, Dictionary<string, string> socials) : base(playerId, deviceId)
        {
            // Keeps the caller's dictionary reference, so later changes to it appear when the
            // request is serialized.
            Socials = socials;
        }

        [JsonProperty("soc")]
        public Dictionary<string, string> Socials { get; set; }
    }
}
