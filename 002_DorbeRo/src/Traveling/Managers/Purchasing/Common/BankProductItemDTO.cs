/*
 * Holds the serializable description of a bank product and builds the standard pack kinds from a
 * few numbers. Each static factory derives the product id from a kind prefix and an index and
 * prefixes it with IAP_DORBERO_PATH for both store ids. It then fills the pack through AddStuff,
 * which keeps the stuff list sorted by type. The result is what the BankProductItem constructor
 * reads.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Assertions;

namespace Traveling.Managers.Purchasing.Common
{
    [Serializable]
    public class BankProductItemDTO
    {
        public int WorkTimeHour;
        public float price;
        public float discount;
        public string title;
        public string id;
        public string AppStoreId;
        public string GPlayId;
        public string guidId;

        public string colorBackHtml;
        public string colorBankBackHtml;

        /// <summary>
        /// Contents of the pack. AddStuff keeps it ordered by EStuffType value, but entries added
        /// to the list directly are not sorted.
        /// </summary>
        public List<BankProductStuff> bankProductStuff = new List<BankProductStuff>();
        public BankProductItem.EType type;

        /// <summary>
        /// Store product ids are this prefix followed by a pack id such as "pack3".
        /// </summary>
        public const string IAP_DORBERO_PATH = "com.dorbero.travelingblast.";

        public BankProductItemDTO()
        {
        }

        /// <summary>
        /// Zero quantities are dropped, so a pack built with stuffCount 0 holds no booster entries.
        /// After each add the whole list is re-sorted by type. List.Sort is not stable, so two
        /// entries of the same type may swap places.
        /// </summary>
        public void AddStuff(BankProductItem.EStuffType stuffType, int quantity = 1)
        {
            if (quantity == 0)
                return;

            var bankStuff = new BankProductStuff(stuffType, quantity);
            bankProductStuff.Add(bankStuff);

            bankProductStuff.Sort((l, r) =>
            {
                if (l == null || r == null)
                    return -1;

                return (l.Type < r.Type) ? -1 : (l.Type == r.Type) ? 0 : 1;
            });
        }

        /// <summary>
        /// Coin-only pack: index 3 gives id "pack3" and store ids with the same suffix, and count
        /// becomes the coin amount.
        /// </summary>
        public static BankProductItemDTO GetSimplePack(int index, int count, float price)
        {
            var id = "pack" + index;

            var pack = new BankProductItemDTO
            {
                type = BankProductItem.EType.SimplePack,
                id = id,
                AppStoreId = IAP_DORBERO_PATH + id,
                GPlayId = IAP_DORBERO_PATH + id,
                price = price,
                title = string.Empty,
                guidId = string.Empty,
            };
            pack.AddStuff(BankProductItem.EStuffType.Coins, count);
            return pack;
        }

        /// <summary>
        /// Always holds exactly one paid spin.
        /// </summary>
        public static BankProductItemDTO GetWheelOfFortune(int index, float price, string title)
        {
            var id = "wheeloffortune" + index;

            var pack = new BankProductItemDTO()
            {
                type = BankProductItem.EType.WheelOfFortune,
                id = id,
                AppStoreId = IAP_DORBERO_PATH + id,
                GPlayId = IAP_DORBERO_PATH + id,
                price = price,
                title = title,
                guidId = string.Empty,
            };
            pack.AddStuff(BankProductItem.EStuffType.PaidSpin, 1);
            return pack;
        }

        /// <summary>
        /// Endless-life time is stored in seconds, so endlessLifeHours 2 becomes 7200. Every
        /// booster type except paid spin gets the same stuffCount.
        /// </summary>
        public static BankProductItemDTO GetBundle(int index, float price, int coins, int stuffCount,
            int endlessLifeHours, string title)
        {
            var id = "bundle" + index;

            var pack = new BankProductItemDTO()
            {
                type = BankProductItem.EType.Bundle,
                title = title,
                id = id,
                AppStoreId = IAP_DORBERO_PATH + id,
                GPlayId = IAP_DORBERO_PATH + id,
                price = price,
                guidId = string.Empty,
            };
            pack.AddStuff(BankProductItem.EStuffType.Coins, coins);
            pack.AddStuff(BankProductItem.EStuffType.Rocket, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.Bomb, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.Compass, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.Hammer, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.ColorMagnet, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.CrossFireworks, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.RocketMaker, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.EndlessLife, 3600 * endlessLifeHours);
            return pack;
        }

        /// <summary>
        /// Unlike a bundle, a starter pack carries only coins, Rocket, Compass, Hammer and endless
        /// life. It also sets a discount, a work time and a guid id, and its title is built from
        /// the index, for example "Starter Pack#1".
        /// </summary>
        public static BankProductItemDTO GetStarterPack(int index, float price, int coins, int stuffCount,
            int endlessLifeHours, float discount, int workTimeHour, string guidId)
        {
            var id = "starterpack_" + index;

            var pack = new BankProductItemDTO()
            {
                type = BankProductItem.EType.StarterPack,
                title = "Starter Pack#" + index,
                id = id,
                AppStoreId = IAP_DORBERO_PATH + id,
                GPlayId = IAP_DORBERO_PATH + id,
                price = price,
                discount = discount,
                WorkTimeHour = workTimeHour,
                guidId = guidId,
            };
            pack.AddStuff(BankProductItem.EStuffType.Coins, coins);
            pack.AddStuff(BankProductItem.EStuffType.Rocket, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.Compass, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.Hammer, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.EndlessLife, 3600 * endlessLifeHours);
            return pack;
        }

        /// <summary>
        /// The product id is the title, while both store ids come from id_prefix. Colors are stored
        /// as "#RRGGBB" strings via ColorUtility.ToHtmlStringRGB, which drops alpha, and
        /// BankProductItem parses them back when the type is PromoPack.
        /// </summary>
        public static BankProductItemDTO GetPromoPack(float price, int coins, int stuffCount, int endlessLifeHours,
            float discount, int workTimeHour,
            string title, string id_prefix, string guidId, Color clrBack, Color clrBankBack)
        {
            var pack = new BankProductItemDTO
            {
                type = BankProductItem.EType.PromoPack,
                id = title,
                AppStoreId = IAP_DORBERO_PATH + id_prefix,
                GPlayId = IAP_DORBERO_PATH + id_prefix,
                price = price,
                discount = discount,
                WorkTimeHour = workTimeHour,
                guidId = guidId,

                title = title,
                colorBackHtml = "#" + ColorUtility.ToHtmlStringRGB(clrBack),
                colorBankBackHtml = "#" + ColorUtility.ToHtmlStringRGB(clrBankBack),
            };
            pack.AddStuff(BankProductItem.EStuffType.Coins, coins);
            pack.AddStuff(BankProductItem.EStuffType.Rocket, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.Bomb, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.Compass, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.Hammer, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.ColorMagnet, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.CrossFireworks, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.RocketMaker, stuffCount);
            pack.AddStuff(BankProductItem.EStuffType.EndlessLife, 3600 * endlessLifeHours);
            return pack;
        }

        /// <summary>
        /// A hidden pack has no stuff, price or store ids, only its id, title, work time and guid
        /// id.
        /// </summary>
        public static BankProductItemDTO GetHiddenPack(int workTimeHour, string guidId = "")
        {
            return new BankProductItemDTO
            {
                type = BankProductItem.EType.HiddenPack,
                id = "Hidden pack",
                title = "Hidden pack",
                WorkTimeHour = workTimeHour,
                guidId = guidId,
            };
        }
    }
}
