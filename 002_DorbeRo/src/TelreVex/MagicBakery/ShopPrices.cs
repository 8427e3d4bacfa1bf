/*
 * Asset holding a list of ShopItem entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TelreVex.MagicBakery
{
    [CreateAssetMenu]
    public class ShopPrices : ScriptableObject
    {
        public List<ShopItem> shopItems;
    }
}
