/*
 * Tracks the current main flow state, signals changes, and supports load and unload.
 */
using System;

namespace DorbeRo.Managers
{
    public interface IMainStateFlowManager
    {
        event Action<MainFlowStates> OnStateChangedEvent;
        MainFlowStates State { get; }
        void Load();
        void UnLoad();
    }
}
