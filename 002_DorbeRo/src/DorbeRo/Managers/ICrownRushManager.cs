using System;
using System.Collections.Generic;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    // The reward of this version (Id, Quantity), not the older global RewardItem.
    using RewardItem = DorbeRo.VO.RewardItem;

    /// <summary>
    /// Timed event that also shows a HUD icon.
    /// </summary>
    public interface ICrownRushManager : IEventManager, IHUDIconPresentedManager
    {
        event Action OnChange;
        /// <summary>
        /// Expiry is kept as a timestamp.
        /// </summary>
        long ExpireTimeStamp { get; }
        bool IsExpired { get; }
        bool IsPresented { get; }
        int CurrentLevel { get; }
        int PreviousLevel { get; }
        /// <summary>
        /// Reward items to spawn as boosters.
        /// </summary>
        IEnumerable<RewardItem> BoostersToSpawn { get; }
        void ReportVisualizeProgress();
    }
}
