using DorbeRo.Managers;

namespace DorbeRo.Utils
{
    /// <summary>
    /// Reads and applies the server save of a manager that keeps one; a manager that keeps none
    /// gives no save and takes none.
    /// </summary>
    public static class ServerSavableHelper
    {
        public static object GetSaveDTO(object manager)
        {
            return (manager as IServerSavableManager)?.GetServerSaveDTO();
        }

        public static void ApplySaveDTO(object manager, object save, bool isRestore = false)
        {
            (manager as IServerSavableManager)?.ApplyServerSaveDTO(save, isRestore);
        }
    }
}
