/*
 * Single Init step that several manager contracts here inherit.
 */
namespace DorbeRo.Managers
{
    public interface IInitializeManager
    {
        void Init();
    }
}
