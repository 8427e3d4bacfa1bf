/*
 * Derives initial-flow status from the player's level: level 1 is the last initial-flow level, and
 * any level above 1 means the flow is completed.
 */
using Injection;

namespace DorbeRo.Managers
{
    public sealed class InitialFlowManager : IInitialFlowManager
    {
        [Inject]
        private IPlayerManager _playerManager;

        public bool IsCompletedInitialFlowLevels
        {
            get { return _playerManager.Level > 1; }
        }

        public bool IsLastLevelOfInitialFlow
        {
            get { return _playerManager.Level == 1; }
        }
    }
}
