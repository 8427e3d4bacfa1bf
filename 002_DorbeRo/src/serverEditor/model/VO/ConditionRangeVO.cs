/*
 * A start and end integer pair, serialized under the short keys s and e.
 */
using Newtonsoft.Json;
namespace serverEditor.model.VO
{

    public class ConditionRangeVO
    {
        [JsonProperty("s")]
        public int Start;
        
        [JsonProperty("e")]
        public int End;
    }
}
