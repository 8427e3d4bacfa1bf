/*
 * Plain holder that pairs a general item id with the amounts a cheat adds to it or subtracts from
 * it.
 */
using UnityEngine;
using DorbeRo.Enums;

namespace Traveling.UI.Map.Cheats
{
    public class CheatCurrency
    {
        public GeneralItemId Item;
        public int AddAmount;
        public int SubAmount;

        public CheatCurrency(GeneralItemId item, int addAmount, int subAmount)
        {
            Item = item;
            AddAmount = addAmount;
            SubAmount = subAmount;
        }
    }
}
