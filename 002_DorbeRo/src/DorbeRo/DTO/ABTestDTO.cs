/*
 * Defines JSON shapes for A/B test data: ABTestGetAll carries only a game id, while
 * ActiveABTestDTO describes one rule assignment for a user and prints all its fields for logs.
 */
using System;
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class ABTestGetAll
    {
        public ABTestGetAll() { }
        
        [JsonProperty("gameId")] public int Id { get; set; }
    }
    
    [Serializable]
    public class ActiveABTestDTO {
        public ActiveABTestDTO() { }

        [JsonProperty("gameId")] public int Gid { get; set; }
        /// <summary>
        /// Id holds the rule here but the game in ABTestGetAll, because the JSON keys, not the
        /// property names, decide which value lands where.
        /// </summary>
        [JsonProperty("ruleId")] public int Id { get; set; }
        [JsonProperty("userId")] public int Uid { get; set; }
        [JsonProperty("group")] public string Group { get; set; }
        [JsonProperty("dataWasLoaded")] public bool WasLoaded { get; set; }
        [JsonProperty("time")] public int Time { get; set; }
        [JsonProperty("version")] public int Version { get; set; }

        public override string ToString() {
            return $"gid : {Gid}, id {Id}, uid : {Uid}, group : {Group}, wasLoaded : {WasLoaded}, time {Time}, version {Version}";
        }
    }
}
