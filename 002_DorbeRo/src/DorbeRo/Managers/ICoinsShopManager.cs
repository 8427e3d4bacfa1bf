/*
 * Contract exposing shop items keyed by item id, their prices, a money check, and attempts to buy
 * boosters or items.
 */
using System.Collections.Generic;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    public interface ICoinsShopManager
    {
        List<ShopItemVO> ShopItems { get; }
        ShopItemVO GetShopItem(GeneralItemId item);
        int GetItemPrice(GeneralItemId item);
        bool TryBuyBooster(GeneralItemId item);
        bool TryBuyItem(GeneralItemId item);
        bool EnoughtMoney(GeneralItemId item);
    }
}
