/*
 * Data object that carries one bank product item to the wheel-of-fortune card mediator, which the
 * bank window builds by reflection through this single-argument constructor.
 */
using Base.Managers;
using Injection;
using Traveling.Managers.Purchasing.Common;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Traveling.Utils;
using DorbeRo.UI.Windows;
using DorbeRo.VO;

namespace DorbeRo.Traveling.WheelOfFortune
{
    public class WheelOfFortuneProductData : BaseDataVO
    {
        public BankProductItem productItem;

        public WheelOfFortuneProductData(BankProductItem productItem)
        {
             this.productItem = productItem;
        }
    }
}
