/*
 * Grants a list of bonus stuff to the player's inventory, then reports the granted rewards to
 * analytics under the bank location. Coins go through the coin path and EndlessLife entries are
 * passed over. Every other type is mapped to a general item id and added as a booster.
 */
using System;
using System.Collections.Generic;
using DefaultNamespace;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.Managers.Purchasing.Common
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    [Serializable]
    public class BonusUserItem
    {
        private IAnalyticManager _analyticManager;
        
        public string fbId;
        public string faceBookId;
        public long deviceId;
        
        /// <summary>
        /// Readonly only fixes the reference, so entries can still be added. Execute walks them in
        /// list order.
        /// </summary>
        public readonly List<BonusStuff> stuffList = new List<BonusStuff>();
        
        /// <summary>
        /// Uses the inventory and analytics manager passed in. Nothing is granted or reported for
        /// an EndlessLife entry, so it never appears in the reported list.
        /// </summary>
        public void Execute(IInventoryManager invetory, IAnalyticManager _analyticManager)
        {
            var rewardList = new List<RewardItem>();
            var analyticRewardList = new List<RewardItem>();
            
            foreach (var stuff in stuffList)
            {
                if (stuff.Type == global::Traveling.Managers.Purchasing.Common.BankProductItem.EStuffType.Coins)
                {
                    invetory.AddCoins(stuff.Quantity, true);                   
                    rewardList.Add(new RewardItem { Id = GeneralItemId.Coin, Quantity = stuff.Quantity });
                    analyticRewardList.Add(new RewardItem { Id = GeneralItemId.Coin, Quantity = stuff.Quantity });
                    
                    continue;
                }

                if (stuff.Type == global::Traveling.Managers.Purchasing.Common.BankProductItem.EStuffType.EndlessLife)
                {
                    continue;
                }

                var generalItemId = global::Traveling.Managers.Purchasing.Common.BankProductItem.StuffTypeToGeneralItemId(stuff.Type);
                invetory.AddBooster(generalItemId, stuff.Quantity, true);
                rewardList.Add(new RewardItem { Id = generalItemId, Quantity = stuff.Quantity });
            }

            // Reported once, after every entry has been granted.
            _analyticManager.RewardCollect(rewardList, Locations.Bank);
        }
    }
}
