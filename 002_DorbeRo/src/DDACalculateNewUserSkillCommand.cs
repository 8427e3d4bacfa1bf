/*
 * Moves DDAProgress.userSkill by at most one step, based on the skill coefficient compared with
 * kMin and kMax, then clamps it to newUserSkillMin and newUserSkillMax and writes it back.
 */
using CustomDebugLogger;
using UnityEngine;

public class DDACalculateNewUserSkillCommand : DDACommand
{
    public DDACalculateNewUserSkillCommand(DDAPropertiesJSON ddaPropertiesJson) : base(ddaPropertiesJson)
    {
    }

    public override DDAStateArgs Execute()
    {
        var skillCoefficient = DDAProgress.skillCoefficient;
        var userSkill = DDAProgress.userSkill;
        float newUserSkill = userSkill;
        var kMin = DDAProperties.kMin;
        var kMax = DDAProperties.kMax;
        var userSkillMin = DDAProperties.newUserSkillMin;
        var userSkillMax = DDAProperties.newUserSkillMax;
        // A coefficient at or above kMax lowers skill by one and one below kMin raises it; in
        // between, newUserSkill keeps the old value.
        if (skillCoefficient >= kMax)
            newUserSkill = userSkill - 1;
        else if (skillCoefficient < kMin)
            newUserSkill = userSkill + 1;
        // The max check runs first, so if newUserSkillMin exceeded newUserSkillMax the result
        // would end up at the minimum.
        if (newUserSkill > userSkillMax)
            newUserSkill = userSkillMax;
        if (newUserSkill < userSkillMin)
            newUserSkill = userSkillMin;
        // Example: userSkill 3 with a coefficient of 130 and kMax 120 drops to 2, and this is the
        // value the fail rate command scales by.
        DDAProgress.userSkill = newUserSkill;
        DebugLogger.D("[DDACalculateNewUserSkill] New UserSkill was changed to : " + newUserSkill, LogColor.Black,
            LogTags.Default);
        return new DDAStateArgs(typeof(DDACalculateNewFailRateCommand));
    }
}
