/*
 * Minimal load and unload contract, which IMapManager extends.
 */
using JetBrains.Annotations;

namespace Traveling.Managers.Map
{
    public interface IMapLoadableManager
    {
        void Load();
        void UnLoad();
    }
}
