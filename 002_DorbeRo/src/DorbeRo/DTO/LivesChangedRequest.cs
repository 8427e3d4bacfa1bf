using Newtonsoft.Json;

namespace DorbeRo.DTO
{

    public class LivesChangedRequest : RequestDTOBase
    {


        public LivesChangedRequest(string playerId, long deviceId, int time) : base(playerId, deviceId)
        {
                // Time is the end of the current life regeneration, as a timestamp.
                Time = time;
        }

        /// <summary>
        /// Окончание текущей регенерации жизней в таймстамп
        /// </summary>
        [JsonProperty("t")] public int Time { get; set; }
    }


}
