/*
 * Unity component with write-only setters that put a wheel sector's reward amount and chance
 * strings into two serialized TextOverride labels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Traveling.WheelOfFortune
{
    public class WheelOfFortuneSectorItemView : MonoBehaviour
    {
        [SerializeField] private TextOverride rewardAmount;
        [SerializeField] private TextOverride rewardChance;

        public string RewardAmountText { set => rewardAmount.text = value; }
        public string RewardChanceText { set => rewardChance.text = value; }
    }
}
