using System.Collections.Generic;
using System.Linq;
using DorbeRo.DTO;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    /// <summary>
    /// Builds the parts of a purchase request from the rewards it grants.
    /// </summary>
    public class RequestParameterHelper
    {
        /// <summary>
        /// The promo the purchase came from, if any.
        /// </summary>
        public PromoDTO Promo { get; set; }

        /// <summary>
        /// Coins and stars are summed over all entries: rewards of 100 and 50 coins give Coins 150.
        /// InfinityLives goes to GetTimeGroup. Each other reward becomes its own booster entry, and
        /// repeated ids are not merged.
        /// </summary>
        public InventoryDTO GetInventory(List<RewardItem> rewards)
        {
            return new InventoryDTO
            {
                Coins = rewards.Where(r => r.Id == GeneralItemId.Coin).Sum(r => r.Quantity),
                Stars = rewards.Where(r => r.Id == GeneralItemId.Star).Sum(r => r.Quantity),
                Boosters = rewards
                    .Where(r => r.Id != GeneralItemId.Coin && r.Id != GeneralItemId.Star && r.Id != GeneralItemId.InfinityLives)
                    .Select(r => new BoosterDTO(r.Id, r.Quantity))
                    .ToList()
            };
        }

        public TimeGroupDTO GetTimeGroup(List<RewardItem> rewards)
        {
            return new TimeGroupDTO
            {
                UnlimLivesEndTime = rewards.Where(r => r.Id == GeneralItemId.InfinityLives).Sum(r => r.Quantity)
            };
        }
    }
}
