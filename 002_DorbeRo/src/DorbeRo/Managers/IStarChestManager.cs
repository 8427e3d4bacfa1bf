/*
 * Star chest contract: total, needed and spent stars, count of opened chests, readiness, the
 * current chest, and a write-only availability flag.
 */
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public interface IStarChestManager : IEarlyInitializeManager, IHUDIconPresentedManager, ISavableManager
    {
        int TotalStars { get; set; }
        int NeedStars { get; }
        int StarChestsOpen { get; set; }
        int SpendStars { get; }

        void OnOpenStarChest();

        bool ReadyToOpen { get; }
        StarChestVO CurrentStarChest { get; }
        bool IsStarChestAvailableToOpen { set; }
    }
}
