/*
 * JSON shape of one A/B test condition in the server editor, mapping its fields to keys such as
 * testId, cdn_ver and options.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace serverEditor.model.VO
{
    public class ABTestVO
    {
        /// <summary>
        /// Excluded from JSON, so it exists only in memory.
        /// </summary>
        [JsonIgnore]
        public bool status;
		
        [JsonProperty("testId")]
        public int TestID;   
			
        [JsonProperty("date")]
        public DatePeriodVO Date;   
			
        [JsonProperty("participation")]
        public int Participations;

        [JsonProperty("selection")]
        public int SelectionPercent;

        [JsonProperty("cdn_ver")]
        public int CdnVer;

        [JsonProperty("app_ver")]
        public int AppVer;

        [JsonProperty("groups")]
        public List<string> Groups = new List<string>();

        [JsonProperty("platform")]
        public int platform = 1;
        
        [JsonProperty("options")] 
        public List<FilterVO> condition = new List<FilterVO>();
    }
}
