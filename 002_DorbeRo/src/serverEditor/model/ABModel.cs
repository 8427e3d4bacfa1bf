using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using serverEditor.model.VO;

namespace serverEditor.model
{
    /// <summary>
    ///     Модель для установки ID связанного с геймплеем и ID CDN
    /// </summary>
    public class ABModel
    {
        /// <summary>
        /// Default game id given to every new model.
        /// </summary>
        public const int TRAVELING_GAME_ID = 1000;

        [JsonProperty("gameId")]
        public int gameID = TRAVELING_GAME_ID;

        public List<ABTestVO> conditions = new List<ABTestVO>();
    }
}   
