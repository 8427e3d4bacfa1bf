/*
 * Serializable pair of a bank stuff type and a granted quantity.
 */
using System;
using Traveling.Managers.Purchasing.Common;

namespace DefaultNamespace
{
    [Serializable]
    public class BonusStuff
    {
        public BankProductItem.EStuffType Type;
        public int Quantity;
    }
}
