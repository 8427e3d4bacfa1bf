/*
 * Reports whether a HUD icon is available and signals changes with a Type argument.
 */
using System;

namespace DorbeRo.Managers
{
    public interface IHUDIconPresentedManager
    {
        event Action<Type> OnIconAvailabilityChangedEvent;
        bool IsIconAvailable { get; }
    }
}
