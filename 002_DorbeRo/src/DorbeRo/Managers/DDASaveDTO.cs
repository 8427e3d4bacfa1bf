/*
 * Holds the saved state of dynamic difficulty adjustment: summed planned and real attempts, skill
 * values, a fail rate, a K coefficient, per-level progress keyed by int, and a calculated level.
 * ToString renders all of it as a multi-line debug dump.
 */
using System.Collections.Generic;
using System.Text;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    [System.Serializable]
    public class DDASaveDTO : ManagerSaveDTOBase
    {
        public DDASaveDTO()
        {
        }

        // попытки 
        public int SumPlannedAttempts { get; set; }
        public int SumRealAttempts { get; set; }
        
        public int SkillCoefficient { get; set; }

        public float UserSkill { get; set; }
        public float NewFailRate { get; set; }
        public float KCoefficient { get; set; }

        public Dictionary<int, DDALevelProgress> Levels { get; set; }

        public int CalculatedLevel { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(" - Dynamically Difficulty Adjustment Save - ");
            sb.AppendLine(" attempts");
            sb.AppendLine("sum planned : " + SumPlannedAttempts);
            sb.AppendLine("sum real    : " + SumRealAttempts );
            sb.AppendLine();
            
            sb.AppendLine("skill coefficient : " + SkillCoefficient);
            sb.AppendLine("user skill : " + UserSkill );
            sb.AppendLine("new fail rate : " + NewFailRate );
            sb.AppendLine("K coefficient : " + KCoefficient );
            sb.AppendLine(" levels ");
            // Levels has no initializer, so ToString throws a NullReferenceException if it was
            // never assigned. Each entry prints in KeyValuePair form as "[key, value]", using the
            // value's own ToString.
            foreach (var pair in Levels)
            {
                sb.AppendLine(pair.ToString());
            }

            sb.AppendLine();
            sb.AppendLine("calculated level : " + CalculatedLevel);
            return sb.ToString();
        }
    }
}
