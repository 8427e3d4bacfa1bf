using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TelreVex.Wonderland
{
    /// <summary>
    /// One product of the older version's bank as the bank editor builds it: store ids, price and
    /// contents, saved in the bank product config.
    /// </summary>
    public class BankProductItem : ICloneable
    {
        public enum EType
        {
            /// <summary>
            /// Numbers are explicit because they are what the config stores. Changing one changes
            /// what saved products read back as.
            /// </summary>
            Pack = 0,
            Bundle = 1,
            Promo = 2,
        }

        public enum EStuffType
        {
            /// <summary>
            /// Fixed numbers, as with EType; append new kinds with new numbers.
            /// </summary>
            Coins = 0,
            Roket = 1,
            Bomb = 2,
            Compass = 3,
            Hammer = 4,
            ColorMagnet = 5,
            CrossFireworks = 6,
            RocketMaker = 7,
            EndlessLife = 8,
        }

        public class BankProductStuff
        {
            /// <summary>
            /// With no parameterless constructor, Json.NET builds this type through this one,
            /// matching type and quantity to the properties by name.
            /// </summary>
            public BankProductStuff(EStuffType type, int quantity)
            {
                Type = type;
                Quantity = quantity;
            }

            [JsonProperty] public EStuffType Type { get; private set; }
            [JsonProperty] public int Quantity { get; private set; }

            public void SetQuantity(int quantity)
            {
                Quantity = quantity;
            }

            public override string ToString()
            {
                return $"{Type} {Quantity}";
            }
        }

        /// <summary>
        /// Loading uses this constructor, not the public one. IsEnable comes from the file, false
        /// if missing, not the true a new product gets.
        /// </summary>
        [JsonConstructor]
        private BankProductItem()
        {
        }

        public BankProductItem(EType type)
        {
            Type = type;
            IsEnable = true;
        }

        [JsonProperty] public EType Type { get; private set; }
        [JsonProperty] public string Title { get; private set; }
        [JsonProperty] public float Price { get; private set; }
        [JsonProperty] public string Id { get; private set; }
        [JsonProperty] public string AppStoreId { get; private set; }
        [JsonProperty] public string GPlayId { get; private set; }
        [JsonProperty] public bool IsEnable { get; private set; }
        [JsonProperty] public bool IsCollapsed { get; private set; }
        [JsonProperty] public List<BankProductStuff> StuffList { get; private set; } = new List<BankProductStuff>();

        /// <summary>
        /// An id "pack1" with 100 coins and 2 bombs gives "pack1: Coins 100, Bomb 2".
        /// </summary>
        [JsonIgnore] public string StuffListToString => $"{Id}: {string.Join(", ", StuffList)}";

        public void SetTitle(string title) => Title = title;
        public void SetPrice(float price) => Price = price;
        public void SetId(string id) => Id = id;
        public void SetAppStoreId(string id) => AppStoreId = id;
        public void SetGPlayId(string id) => GPlayId = id;
        public void SetEnable(bool isEnable) => IsEnable = isEnable;
        public void SetCollapsed(bool isCollapsed) => IsCollapsed = isCollapsed;

        public void AddStuff(EStuffType type, int quantity)
        {
            // Same-kind entries are not merged: a second Coins adds a second entry.
            StuffList.Add(new BankProductStuff(type, quantity));
        }

        public void RemoveStuff(EStuffType type)
        {
            // Removes every entry of that kind.
            StuffList.RemoveAll(x => x.Type == type);
        }

        /// <summary>
        /// A copy with its own contents, so editing the copy leaves the original as it was.
        /// </summary>
        public object Clone()
        {
            // The other fields are strings, numbers and enums; only the list needs its own copy.
            var copy = (BankProductItem) MemberwiseClone();
            copy.StuffList = StuffList.ConvertAll(x => new BankProductStuff(x.Type, x.Quantity));
            return copy;
        }
    }
}
