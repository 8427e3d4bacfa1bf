using System;

namespace Traveling.HillClimb
{
    /// <summary>
    /// Loads and unloads the climbing map step by step.
    /// </summary>
    public interface IHillClimbStateFlowManager
    {
        event Action<HillClimbFlowStates> OnStateChangedEvent;

        HillClimbFlowStates State { get; }

        void Load();
        void Unload();
    }
}
