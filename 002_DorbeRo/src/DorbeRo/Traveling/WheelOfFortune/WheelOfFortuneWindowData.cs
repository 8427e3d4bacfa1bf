/*
 * Window data for the wheel window, adding a bank product item to the sequence window data.
 */
using Traveling.Managers.Purchasing.Common;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.Traveling.WheelOfFortune {
    public class WheelOfFortuneWindowData : SequenceWindowData
    {
        public BankProductItem productItem;
    }
}
