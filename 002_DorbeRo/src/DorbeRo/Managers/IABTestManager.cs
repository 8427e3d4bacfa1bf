/*
 * Savable manager exposing the active A/B test as a settable DTO.
 */
using DorbeRo.DTO;

namespace DorbeRo.Managers
{
    public interface IABTestManager : ISavableManager
    {
        ActiveABTestDTO ActiveABTest { get; set; }
    }
}
