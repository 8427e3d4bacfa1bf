/*
 * Simple coin-pack card. After the base view stores the product and shows its price, the title is
 * replaced by the first stuff entry's quantity formatted as game money.
 */
using TMPro;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;
using DorbeRo.Traveling.Utils;
using DorbeRo.UI.Windows;

namespace DorbeRo.UI.Windows
{
    public class BankProductPackView : BankProductView
    {
        public override void Init(BankProductItem bankProductItem)
        {
            base.Init(bankProductItem);

            // With an empty stuff list the title keeps whatever text it already had.
            if (bankProductItem.StuffList.Count > 0)
            {
                _titleText.text = Helper.GameMoneyToString(bankProductItem.StuffList[0].Quantity);
            }
        }
    }
}
