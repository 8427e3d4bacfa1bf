/*
 * Grants the reward for the current player's league position. It converts the reward's items for
 * the rewards chest popup and queues that popup, but the items are granted only when the popup's
 * show callback runs. SubmitEventRewardStateEvent is raised whether or not a reward matched.
 */
using System.Collections.Generic;
using System.Linq;
using Events;
using TelreVex.MagicBakery;

namespace TopScores
{
    public class ReceiveRewardCommand : AbstractTopScoresCommand
    {
        /// <summary>
        /// This field carries items from Execute to the later popup callback. Because it is cleared
        /// at each Execute, a second run before the popup shows replaces the pending items.
        /// </summary>
        private List<DorbeRo.Match2.RewardItem> _rewardItemsList = new List<DorbeRo.Match2.RewardItem>();
        public override void Execute(object args = null)
        {
			// Without a player there is no position to match, so nothing is queued and no reward
			// state is submitted.
			if (Model.Player.Value == null)
			{
				CustomDebugLogger.DebugLogger.D( $"[ReceiveRewardCommand][Execute] Model.Player.Value == null !!!!");
				return;
			}
            _rewardItemsList.Clear();
			// No match gives null and skips the chest. Two rewards with the same position would
			// make SingleOrDefault throw.
			var reward = Model.Rewards.Collection.SingleOrDefault(r => r.PositionId.Value == Model.Player.Value.Position.Value);

            if (reward != null)
            {
                foreach (var rewardItem in reward.Rewards.Collection)
                {
                    _rewardItemsList.Add(new DorbeRo.Match2.RewardItem()
                    {
                        id = rewardItem.Item.Value,
                        quantity = rewardItem.Count.Value
                    });
                }
                // The chest id is mapped into the TopScores_1 to TopScores_4 chest types.
                RewardsChestPopUp.SetRewards(TopScoresUtils.ChestIdToRewardChestType(reward.ChestId.Value,
                                                                                RewardsChestTypes.TopScores_1, 
                                                                                RewardsChestTypes.TopScores_4), _rewardItemsList);
                // The popup waits until no meta-game tutorial is active.
                EventBus.Raise(new ShowPopUpEvent(
                    StateType.RewardsChest, 
                    EPopUpPriority.RewardsChest, ()=>!TutorialMetaGame.IsAnyTutorialActive,
                    OnShowRewardChestPopUpShowCallback));
            }

            // This is raised immediately, before the popup shows and before any item is granted.
            EventBus.Raise(new SubmitEventRewardStateEvent());
        }
        
        private void OnShowRewardChestPopUpShowCallback()
        {
            // Items are granted before the state changes to the chest screen.
            DispatchReward();
            StateManager.Instance.ChangeState(StateType.RewardsChest);
        }
        
        private void DispatchReward()
        {
            // An exception from one WinItem stops the remaining items and is only logged as a
            // warning.
            try
            {
                foreach (var rewardItem in _rewardItemsList)
                {
                    PurchasesController.Instance.WinItem((int)rewardItem.id,
                                                        rewardItem.quantity,
                                                        true, true, false);
                }
            }
            catch (System.Exception e)
            {
                CustomDebugLogger.DebugLogger.W(e);
            }
        }
    }
}
