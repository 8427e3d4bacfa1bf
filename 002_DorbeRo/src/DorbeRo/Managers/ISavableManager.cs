/*
 * Local save contract: reset, produce and apply an untyped save object, and signal changes.
 */
using System;

namespace DorbeRo.Managers
{
    public interface ISavableManager
    {
        event Action OnChange;
        void Reset();
        object GetSaveDTO();
        void ApplySaveDTO(object save);
    }
}
