using System;

namespace DorbeRo.Managers
{
    /// <summary>
    /// Base of every manager's local save; the save manager stores them by manager type.
    /// </summary>
    [Serializable]
    public abstract class ManagerSaveDTOBase
    {
    }
}
