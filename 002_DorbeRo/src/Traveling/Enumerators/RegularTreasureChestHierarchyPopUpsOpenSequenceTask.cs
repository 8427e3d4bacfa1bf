/*
 * Shows the treasure-chest pop-ups as one step of a caller's sequence. When the chest feature is
 * available and the chest is active but not yet presented, it opens the chest window. When the
 * chest does not qualify but pending rewards exist, it walks through those rewards instead. Each
 * reward opens a rewards window and then an animated reward window. When the animation callback
 * fires, that reward entry is removed and the next one is shown; after the last one, the chest
 * window opens. In every other case it calls the sequence's ABORTED callback so the owner can move
 * on, and then completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Base.Managers;
using Injection;
using Traveling.UI.Windows;
using DorbeRo.Enums;
using DorbeRo.Traveling.TreasureChest;
using DorbeRo.UI.Windows;
using DorbeRo.VO;

namespace Traveling.Enumerators
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class RegularTreasureChestHierarchyPopUpsOpenSequenceTask : AsyncTaskBase
    {
        private readonly SequenceData _sequence;
        private readonly IWindowsManager _windowsManager;
        private readonly ITreasureChestManager _treasureChestManager;

        public RegularTreasureChestHierarchyPopUpsOpenSequenceTask(IInjector injector, SequenceData sequence)
        {
            _sequence = sequence;
            _windowsManager = injector.Get<IWindowsManager>();
            _treasureChestManager = injector.Get<ITreasureChestManager>();
        }

        protected override void Execute()
        {
            base.Execute();
            if (_treasureChestManager.IsAvailable)
            {
                if (_treasureChestManager.IsActive && !_treasureChestManager.IsPresented)
                {
                    ShowTreasureChestWindow();
                }
                else if (_treasureChestManager.HasPendingRewards)
                {
                    TryShowRewardForChest();
                }
                else
                {
                    _sequence.ABORTED();
                    // Completion here follows the ABORTED call. In the two branches that open
                    // windows, Execute itself does not set IsCompleted.
                    IsCompleted = true;
                }
            }
            else
            {
                _sequence.ABORTED();
                IsCompleted = true;
            }
        }

        private void TryShowRewardForChest()
        {
            // This requires at least one entry, which both callers check through HasPendingRewards
            // first; the enumeration order of PendingRewards decides which chest type is shown
            // first.
            var pendingReward = _treasureChestManager.PendingRewards.First();
            ChestType achieveChestType = pendingReward.Key;
            List<RewardItem> achieveRewards = pendingReward.Value;
            var rewardWindowData = new RewardsWindowData
            {
                Type = achieveChestType,
                Rewards = achieveRewards,
                OnRewardReceived = AnimateAchieveReward,
                IgnoreRewardDispatch = true,
            };
            _windowsManager.Open(WindowId.REWARDS, rewardWindowData);
        }

        private void AnimateAchieveReward(List<RewardItem> rewards)
        {
            // The rewards list passed in is not used; the animated window only receives the
            // callback that moves the loop forward.
            _windowsManager.Open(WindowId.ACHIEVE_REWARD, new AnimateAchieveRewardWindowData(ShowRewardReceive));
        }

        private void ShowRewardReceive()
        {
            // This is the only place the reward loop advances. It removes the first key again,
            // which is the entry TryShowRewardForChest just displayed, provided the collection was
            // not reordered in between.
            _treasureChestManager.PendingRewards.Remove(_treasureChestManager.PendingRewards.First().Key);
            if (_treasureChestManager.HasPendingRewards)
            {
                TryShowRewardForChest();
            }
            else
            {
                // Once the rewards run out, the flow ends on the chest window even though it did
                // not qualify in Execute.
                ShowTreasureChestWindow();
            }
        }

        private void ShowTreasureChestWindow()
        {
            int chestReceivedCount = _treasureChestManager.ReceivedChests;
            // Example: with ReceivedChests 0 the window gets index 1, and with 3 it gets index 3,
            // so the index passed on is never below 1.
            int index = chestReceivedCount > 0 ? chestReceivedCount : 1;
            var treasureChestWindowData = new TreasureChestWindowData(index)
            {
                Sequence = _sequence,
            };
            _windowsManager.Open(WindowId.TREASURE_CHEST, treasureChestWindowData);
        }
    }
}
