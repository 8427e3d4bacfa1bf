/*
 * User-creation request passing player id, device id and social map straight to SocialRequestBase.
 */
using System.Collections.Generic;

namespace DorbeRo.DTO {
    public class CreateUserRequestDTO : SocialRequestBase {
        public CreateUserRequestDTO(string playerId, long deviceId, Dictionary<string, string> socials) : base(playerId, deviceId, socials) {
        }
    }
}
