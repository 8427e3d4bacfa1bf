/*
 * Social-connect request passing player id, device id and social map straight to
 * SocialRequestBase.
 */
using System.Collections.Generic;

namespace DorbeRo.DTO {
    public class ConnectSocialRequest : SocialRequestBase
    {
        public ConnectSocialRequest(string playerId, long deviceId, Dictionary<string, string> socials) : base(playerId, deviceId, socials)
        {
        }
    }
}
