/*
 * Reply to user creation with player and device ids, read into private setters through
 * JsonProperty.
 */
using Newtonsoft.Json;

namespace DorbeRo.DTO {
    public class CreateUserResponseDTO : ResponseDTOBase {
        [JsonProperty("id")] public string PlayerId { get; private set; }
        [JsonProperty("did")] public long DeviceId { get; private set; }
    }
}
