/*
 * Looks up a LevelConfigVO by level number for basic or HillClimb levels.
 */
using Traveling.Utils;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public interface ILevelConfigManager
    {
        LevelConfigVO BasicLevelConfig(int level);
        LevelConfigVO HillClimbLevelConfig(int level);
    }
}
