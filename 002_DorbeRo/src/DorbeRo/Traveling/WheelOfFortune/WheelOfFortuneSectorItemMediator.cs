/*
 * Fills a wheel sector's two labels from its data once it is mediated. The chance label is shown
 * only while the wheel manager is in debug mode. The amount label is formatted according to the
 * reward kind.
 */
using System;
using DorbeRo.Enums;
using ExtensionMethods;
using DorbeRo.Traveling.Utils;
using Injection;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace DorbeRo.Traveling.WheelOfFortune
{
    public class WheelOfFortuneSectorItemMediator : BaseMediatorWithData<WheelOfFortuneSectorItemView, WheelOfFortuneSectorItemData>
    {
        [Inject] private IWheelOfFortuneManager _wheelOfFortuneManager;

        public WheelOfFortuneSectorItemMediator() { }

        public override void Mediate(object value)
        {
            base.Mediate(value);

            SetTextValues();
        }

        private void SetTextValues()
        {
            // In debug mode a chance of 12.5 shows as "12.500%"; otherwise the label is cleared.
            Target.RewardChanceText =  _wheelOfFortuneManager.IsDebugMode ? Data.chance.ToString("F3") + '%' : string.Empty;

            switch (Data.rewardType)
            {
                case GeneralItemId.Eraser:
                case GeneralItemId.ColorMagnet:
                case GeneralItemId.LineBooster:
                case GeneralItemId.BombBooster:
                case GeneralItemId.ColorBombBooster:
                case GeneralItemId.RollingPin:
                case GeneralItemId.BoxOfSoda:
                    Target.RewardAmountText = Data.rewardAmount.ToString();
                    break;
                case GeneralItemId.InfinityLives:
                case GeneralItemId.InfinityLineBooster:
                case GeneralItemId.InfinityBombBooster:
                case GeneralItemId.InfinityColorBombBooster:
                    // For timed rewards the amount is taken as seconds and shown through
                    // Helper.SecondToHours.
                    Target.RewardAmountText = Helper.SecondToHours(Data.rewardAmount);
                    break;
                case GeneralItemId.Coin:
                    Target.RewardAmountText = Data.rewardAmount.ToShortCountFormat();
                    break;
                default:
                    // Any reward kind not listed above throws, so each kind placed on the wheel
                    // needs a case here.
                    throw new NotSupportedException($"Type {Data.rewardType} is not supported!");
            }
        }
    }
}
