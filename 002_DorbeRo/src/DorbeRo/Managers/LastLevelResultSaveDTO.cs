/*
 * Serializable snapshot of LastLevelResultManager state, filled by its GetSaveDTO and read back by
 * ApplySaveDTO, with a labelled text dump for inspection.
 */
using System;
using System.Text;
using DorbeRo.DTO;

namespace DorbeRo.Managers
{
    [Serializable]
    public class LastLevelResultSaveDTO : ManagerSaveDTOBase
    {
        public bool IsLastGameHillclimb { get; set; }

        /// <summary>
        /// Holds the manager's GameWasAbandoned flag under a different name.
        /// </summary>
        public bool NeedToTakeLifeOnQuit { get; set; }

        public bool IsHavePendingVictory { get; set; }

        public bool IsNeedStarReward { get; set; }
        
        public int Score { get; set; }

        /// <summary>
        /// Stars newly earned by the last attempt over the previous best, from 0 to 3 as computed
        /// in Report.
        /// </summary>
        public int StarsToAdd { get; set; }
        
        public int StarsInThisTry { get; set; }
        
        /// <summary>
        /// Best star count on the level; Report never lowers it.
        /// </summary>
        public int Stars { get; set; }
        
        public bool IsLevelComplete { get; set; }
        
        public int EpNum { get; set; }
        
        public int Level { get; set; }
        
        public int Layer { get; set; }
        
        public int SelectedLevel { get; set; }
        
        public string SelectedEpisodeName { get; set; }
        
        /// <summary>
        /// LastLevelResultManager always writes "Basic" here and ignores the stored value on load.
        /// </summary>
        public string ABLevelType { get; set; }
        
        public int Attempts { get; set; }
        
        /// <summary>
        /// Value of Attempts captured at the first completion, 0 until then.
        /// </summary>
        public int FirstCompletionAttempts { get; set; }

        /// <summary>
        /// Writes one labelled line per property in declaration order under a header; booleans
        /// print as True or False.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine(" - Last Level Result Save - ");
            builder.AppendLine("is last game hill climb : " + IsLastGameHillclimb);
            builder.AppendLine("need to take life on quit : " + NeedToTakeLifeOnQuit);
            builder.AppendLine("is have pending victory : " + IsHavePendingVictory);
            builder.AppendLine("is need star reward : " + IsNeedStarReward);
            builder.AppendLine("score : " + Score);
            builder.AppendLine("stars to add : " + StarsToAdd);
            builder.AppendLine("stars in this try : " + StarsInThisTry);
            builder.AppendLine("stars : " + Stars);
            builder.AppendLine("is level complete : " + IsLevelComplete);
            builder.AppendLine("episode number : " + EpNum);
            builder.AppendLine("level : " + Level);
            builder.AppendLine("Layer : " + Layer);
            builder.AppendLine("selected level : " + SelectedLevel);
            builder.AppendLine("selected episode name : " + SelectedEpisodeName);
            builder.AppendLine("ab level type : " + ABLevelType);
            builder.AppendLine("attempts : " + Attempts);
            builder.AppendLine("first completion attempts : " + FirstCompletionAttempts);

            return builder.ToString();
        }
    }
}
