/*
 * Tracks the current InitializationFlowStates value, signals changes, and supports load and
 * unload.
 */
using System;

namespace DorbeRo.Managers
{
    public interface IInitializationStateFlowManager
    {
        event Action<InitializationFlowStates> OnStateChangedEvent;
        InitializationFlowStates State { get; }
        void Load();
        void UnLoad();
    }
}
