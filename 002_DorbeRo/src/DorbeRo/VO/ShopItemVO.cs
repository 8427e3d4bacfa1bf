/*
 * Serializable shop entry from ShopData; id matches a GeneralItemId cast to int.
 */
using System;

namespace DorbeRo.VO
{
    [Serializable]
    public class ShopItemVO
    {
        public int id;
        public string visibleName;
        public int cost;
        public int quantity;
        public string description;
        public bool isLocalized;
    }
}
