/*
 * Savable contract holding planned and real attempt totals, skill, fail-rate and coefficient
 * values, per-level progress keyed by int, and a calculated level.
 */
using System.Collections.Generic;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public interface IDDAManager : ISavableManager
    {
        int SumPlannedAttempts { get; set; }
        int SumRealAttempts { get; set; }
        int SkillCoefficient { get; set; }

        float UserSkill { get; set; }
        float NewFailRate { get; set; }
        float KCoefficient { get; set; }
        Dictionary<int, DDALevelProgress> Levels { get; set; }
        int CalculatedLevel { get; set; }
    }
}
