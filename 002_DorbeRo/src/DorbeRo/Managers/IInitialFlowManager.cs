/*
 * Flags for finishing the initial flow levels and for being on its last level.
 */
namespace DorbeRo.Managers
{
    public interface IInitialFlowManager
    {
        bool IsCompletedInitialFlowLevels { get; }
        bool IsLastLevelOfInitialFlow { get; }
    }
}
