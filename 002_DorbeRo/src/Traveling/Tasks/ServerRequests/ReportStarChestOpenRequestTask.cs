/*
 * Reports the opening of a star chest as a POST to the open-star-chest endpoint, with the player
 * and device ids and an inventory built from the chest rewards, marked as a progress request.
 * Boosters come from the reward list, while coins and stars come from the inventory and star chest
 * managers.
 */
using System.Collections.Generic;
using DorbeRo.Constants;
using DorbeRo.DTO;
using Traveling.Tasks.ServerRequests;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace Traveling.Tasks.ServerRequests
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class ReportStarChestOpenRequestTask : AbstractServerRequestTask<OpenStarChestRequest, OpenStarChestResponse>
    {
        private readonly IIdentityManager _identityManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly IStarChestManager _starChestManager;
        
        private readonly List<RewardItem> _rewardBoosters;


        public ReportStarChestOpenRequestTask(Injection.IInjector injector, List<RewardItem> rewardBoosters) : base(injector)
        {
            _identityManager = injector.Get<IIdentityManager>();
            _inventoryManager = injector.Get<IInventoryManager>();
            _starChestManager = injector.Get<IStarChestManager>();

            _rewardBoosters = rewardBoosters;
        }

        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.OPEN_STAR_CHEST,
            requestType = RequestTypes.POST,
            requestDTO = new OpenStarChestRequest(_identityManager.PlayerId, _identityManager.DeviceId, Inventory),
            isProgressRequest = true
        };

        /// <summary>
        /// Coin rewards are skipped, so coins are reported as the inventory manager's balance
        /// rather than the reward amount. For rewards Coin×100 and one booster ×2, the result holds
        /// a single BoosterDTO with quantity 2 plus the current coin and star totals. An empty list
        /// yields no boosters.
        /// </summary>
        private InventoryDTO Inventory
        {
            get
            {
                var result = new InventoryDTO();

                foreach (var rewardBooster in _rewardBoosters)
                {
                    if (rewardBooster.Id == GeneralItemId.Coin)
                    {
                        continue;
                    }

                    result.Boosters.Add(new BoosterDTO(rewardBooster.Id, rewardBooster.Quantity));
                }

                result.Coins = _inventoryManager.Coins;
                result.Stars = _starChestManager.TotalStars;

                return result;
            }
        }
    }
}
