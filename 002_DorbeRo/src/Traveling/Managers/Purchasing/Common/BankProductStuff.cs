/*
 * Holds one stuff type and its quantity inside a bank pack, with display text and a time span
 * derived from the quantity.
 */
using System;
using Newtonsoft.Json;
using DorbeRo.Traveling.Utils;

namespace Traveling.Managers.Purchasing.Common
{
    [Serializable]
    public class BankProductStuff : ICloneable
    {
        public BankProductStuff(BankProductItem.EStuffType type, int quantity)
        {
            Type = type;
            Quantity = quantity;
        }

        public BankProductItem.EStuffType Type { get; private set; }
        public int Quantity { get; private set; }        
        /// <summary>
        /// Coins show the bare number, for example "500". EndlessLife treats Quantity as seconds
        /// and formats it through Helper.SecondToHours. Any other type shows a multiplier such as
        /// "x3".
        /// </summary>
        [JsonIgnore] public string QuantityToString
        {
            get
            {
                switch (Type)
                {
                    case BankProductItem.EStuffType.Coins:
                        return $"{Quantity}";
                    case BankProductItem.EStuffType.EndlessLife:
                        return Helper.SecondToHours(Quantity);
                }

                return $"x{Quantity}";
            }
        }

        public void SetQuantity(int val)
        {
            Quantity = val;
        }

        /// <summary>
        /// Quantity is read as seconds, so 3600 gives a one-hour span.
        /// </summary>
        [JsonIgnore]
        public TimeSpan UnlimitedLifeTime => new TimeSpan(0, 0, Quantity);

        public override string ToString()
        {
            return $"{Type} {Quantity}";
        }

        /// <summary>
        /// Returns a new instance with the same type and quantity.
        /// </summary>
        public object Clone()
        {
            return new BankProductStuff(this.Type, this.Quantity);
        }
    }
}
