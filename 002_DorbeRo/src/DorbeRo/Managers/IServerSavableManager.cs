/*
 * Server save contract; applying can be flagged as a restore.
 */
namespace DorbeRo.Managers
{
    public interface IServerSavableManager
    {
        object GetServerSaveDTO();
        void ApplyServerSaveDTO(object save, bool isRestore = false);
    }
}
