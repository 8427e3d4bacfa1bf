/*
 * Describes one finished level's results under short JSON keys, with a ToString that lists every
 * field for logs.
 */
using System.Text;
using Newtonsoft.Json;

namespace DorbeRo.DTO
{
    public class CompletedLevelDTO
    {
        public CompletedLevelDTO() { }

        [JsonProperty("ep")]
        public int EpisodeID { get; set; }

        [JsonProperty("ln")]
        public int LevelNumber { get; set; }

        [JsonProperty("bscr")]
        public int BestScore { get; set; }

        [JsonProperty("stc")]
        public int StarsCount { get; set; }

        [JsonProperty("att")]
        public int Attempts { get; set; }

        [JsonProperty("fatt")]
        public int FirstCompletionAttempts { get; set; }

        /// <summary>
        /// Every label begins with a space, so episode 2, level 15, score 4200, 3 stars, 5 attempts
        /// and 4 first-completion attempts give " EpisodeID: 2 LevelNumber: 15 BestScore: 4200
        /// StarsCount: 3 Attempts: 5 FirstCompletionAttempts: 4".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(" EpisodeID: ");
            sb.Append(EpisodeID);
            
            sb.Append(" LevelNumber: ");
            sb.Append(LevelNumber);
            
            sb.Append(" BestScore: ");
            sb.Append(BestScore);
            
            sb.Append(" StarsCount: ");
            sb.Append(StarsCount);
            
            sb.Append(" Attempts: ");
            sb.Append(Attempts);
            
            sb.Append(" FirstCompletionAttempts: ");
            sb.Append(FirstCompletionAttempts);
            
            return sb.ToString();
        }
    }
}
