/*
 * Early initialization step plus an event that carries the manager itself.
 */
using System;

namespace DorbeRo.Managers
{
    public interface IEarlyInitializeManager
    {
        event Action<IEarlyInitializeManager> OnEarlyInitEvent;
        void EarlyInit();
    }
}
