/*
 * Carries the rewards window's settings: the chest type, the reward list, the IgnoreRewardDispatch
 * flag, and two callbacks that each take a list of reward items.
 */
using System;
using System.Collections.Generic;
using Traveling.UI.Windows;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class RewardsWindowData : SequenceWindowData
    {
        public ChestType Type { get; set; }
        public List<RewardItem> Rewards { get; set; }
        public bool IgnoreRewardDispatch { get; set; }

        public Action<List<RewardItem>> OnRewardReceived { get; set; }
        public Action<List<RewardItem>> OnHideEnd { get; set; }
    }
}
