/*
 * Prices and sells shop items for coins, using a shop list read from local data. ShopItems loads
 * and deserializes "ShopData" on first read; when an id is missing there, GetShopItem reloads the
 * list from the JSON path and replaces the cache only if that list contains the id. TryBuyItem
 * routes each supported id to a booster, moves, refill or clan-creation purchase. Each purchase
 * spends the item cost through the inventory and reports it to analytics only if the spend
 * succeeds. Unsupported ids return false.
 */
using DefaultNamespace;
using Injection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public class CoinsShopManager : ICoinsShopManager
    {
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IInventoryManager _inventoryManager;
        [Inject] private ILivesManager _livesManager;
        [Inject] private global::Traveling.HillClimb.IHillClimbLivesManager _hillClimbLivesManager;
        [Inject] private IMatch2AnalyticsManager _match2AnalyticsManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private IMatch2Bridge _match2Bridge;

        /// <summary>
        /// Cached shop list, null until ShopItems is first read.
        /// </summary>
        private List<ShopItemVO> _shopItems;

        public List<ShopItemVO> ShopItems
        {
            get
            {
                if (_shopItems == null)
                {
                    var shopData = _localDataManager.LoadData("ShopData", false, false);
                    _shopItems = _localDataManager.Deserialize<List<ShopItemVO>>(shopData);
                }
                return _shopItems;
            }
            private set
            {
                _shopItems = value;
            }

        }

        /// <summary>
        /// Returns null when the id is found in neither the cached list nor the reloaded one.
        /// </summary>
        public ShopItemVO GetShopItem(GeneralItemId itemID)
        {
            var id = (int)itemID;
            var item = ShopItems.Find(x => x.id == id);
            if (item == null)
            {
                var shopItemsData = _localDataManager.LoadData(Path.Combine(LocalPathConstants.JSON, "ShopData"), true, false);
                // This local shadows the field, so the cache changes only through the ShopItems
                // setter below, after the id is found.
                var _shopItems = _localDataManager.Deserialize<List<ShopItemVO>>(shopItemsData);
                if (_shopItems == null)
                {
                    return null;
                }
                item = _shopItems.FirstOrDefault(x => x.id.Equals(id));
                if (item != null)
                {
                    ShopItems = _shopItems;
                }
                else
                {
                    return null;
                }
            }
            return item;
        }

        #region API

        public int GetItemPrice(GeneralItemId item)
        {
            var shopItem = GetShopItem(item);
            return shopItem.cost;
        }

        /// <summary>
        /// Compares the coin balance with the cost; for example, 100 coins against a cost of 100
        /// returns true.
        /// </summary>
        public bool EnoughtMoney(GeneralItemId item)
        {
            var shopItem = GetShopItem(item);
            if (_inventoryManager.Coins >= shopItem.cost)
                return true;
            else
                return false;
        }

        /// <summary>
        /// On a successful spend, adds the shop item's quantity of the booster whose id matches the
        /// shop entry. Nothing changes if the spend fails.
        /// </summary>
        public bool TryBuyBooster(GeneralItemId item)
        {
            var shopItem = GetShopItem(item);
            var manager = _inventoryManager;

            if (manager.TrySpendCoins(shopItem.cost))
            {
                _analyticManager.InAppPurchase(item.ToString(), shopItem.quantity, shopItem.cost);
                manager.AddBooster((GeneralItemId)shopItem.id, shopItem.quantity);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Coins are spent before the switch, so each case only tops up the lives.
        /// </summary>
        private bool TryBuyRefill(GeneralItemId item)
        {
            var shopItem = GetShopItem(item);
            if (!_inventoryManager.TrySpendCoins(shopItem.cost))
            {
                return false;
            }

            _analyticManager.InAppPurchase(item.ToString(), shopItem.quantity, shopItem.cost);

            switch (item)
            {
                case GeneralItemId.FillLives:
                    // Adds the gap to the maximum; for example, max 5 and current 2 adds 3 lives.
                    _livesManager.AddLives(_livesManager.MaxLivesCount - _livesManager.LivesCount);
                    return true;
                case GeneralItemId.HillClimbLives:
                    // The hill-climb cap comes from the config's maxLives, not from the hill-climb
                    // lives manager.
                    _hillClimbLivesManager.AddLives(_localDataManager.Config.maxLives - _hillClimbLivesManager.LivesCount);
                    return true;
                default:
                    throw new NotSupportedException($"This type is not supported: {item.ToString()}!");
            }
        }

        /// <summary>
        /// Always adds 5 moves, regardless of the shop item's quantity, and records the spend in
        /// match analytics before reporting the purchase.
        /// </summary>
        private bool TryBuyMoves(GeneralItemId item)
        {
            var shopItem = GetShopItem(item);

            if (_inventoryManager.TrySpendCoins(shopItem.cost))
            {
                _match2AnalyticsManager.UsedStep5++;
                _match2AnalyticsManager.AddSpentGold(shopItem.cost);
                _match2Bridge.AddMove(5);
                _analyticManager.InAppPurchase(item.ToString(), shopItem.quantity, shopItem.cost);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only charges coins and reports the purchase; nothing else is granted here.
        /// </summary>
        private bool TryBuyCreateClan(GeneralItemId item)
        {
            var shopItem = GetShopItem(item);

            if (_inventoryManager.TrySpendCoins(shopItem.cost))
            {
                _analyticManager.InAppPurchase(item.ToString(), shopItem.quantity, shopItem.cost);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each listed id maps to one purchase path; any other id returns false without spending
        /// coins.
        /// </summary>
        public bool TryBuyItem(GeneralItemId item)
        {
            switch (item)
            {
                case GeneralItemId.Eraser: return TryBuyBooster(item);
                case GeneralItemId.ColorMagnet: return TryBuyBooster(item);
                case GeneralItemId.LineBooster: return TryBuyBooster(item);
                case GeneralItemId.BombBooster: return TryBuyBooster(item);
                case GeneralItemId.ColorBombBooster: return TryBuyBooster(item);
                case GeneralItemId.RollingPin: return TryBuyBooster(item);
                case GeneralItemId.BoxOfSoda: return TryBuyBooster(item);
                case GeneralItemId.Steps5: return TryBuyMoves(item);
                case GeneralItemId.FillLives: return TryBuyRefill(item);
                case GeneralItemId.HillClimbLives: return TryBuyRefill(item);
                case GeneralItemId.CreateClan: return TryBuyCreateClan(item);
                default: return false;
            }
        }

        #endregion API
    }
}
