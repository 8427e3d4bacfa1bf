/*
 * Tracks the current game flow state, signals changes, and supports load and unload.
 */
using System;

namespace DorbeRo.Managers
{
    public interface IGameStateFlowManager
    {
        event Action<GameFlowStates> OnStateChangedEvent;
        GameFlowStates State { get; }
        void Load();
        void UnLoad();
    }
}
