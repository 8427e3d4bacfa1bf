/*
 * Event payload classes posted through EventBus for drops, level start, pre-lose and completion,
 * and rewards. Each stores its constructor arguments in properties with private setters, and no
 * member here sets them again, so the values stay fixed after construction. The reward classes
 * hold a list or dictionary by reference, so the caller's later changes to those collections show
 * through the event.
 */
using DorbeRo.Enums;
using System.Collections.Generic;
using TelreVex.MagicBakery;
using DorbeRo.Match2;

namespace Events
{
    public class DropElementsEvent : EventBus.Event
    {
        public DropElementsEvent(GeneralItemId itemId, int count)
        {
            ItemId = itemId;
            Count = count;
        }

        public GeneralItemId ItemId { get; private set; }
        public int Count { get; private set; }
    }

    /// <summary>
    /// Same shape as DropElementsEvent, an item id and a count, but a separate type, so EventBus
    /// handlers can tell the two apart by type.
    /// </summary>
    public class ElementsDroppedEvent : EventBus.Event
    {
        public ElementsDroppedEvent(GeneralItemId itemId, int count)
        {
            ItemId = itemId;
            Count = count;
        }

        public GeneralItemId ItemId { get; private set; }
        public int Count { get; private set; }
    }

    public class LevelCompletedEvent : EventBus.Event
    {
        /// <summary>
        /// Carries both the attempt count for this completion and the count at first completion,
        /// with a flag for whether this is the first one.
        /// </summary>
        public LevelCompletedEvent(int levelIndex, ComplitionTypes complitionType, bool isFirstCompletion, int firstCompletionAttemts, int attempts)
        {
            LevelIndex = levelIndex;
            ComplitionType = complitionType;
            IsFirstCompletion = isFirstCompletion;
            FirstCompletionAttemts = firstCompletionAttemts;
            Attempts = attempts;
        }

        public int LevelIndex { get; private set; }
        public ComplitionTypes ComplitionType { get; private set; }
        public bool IsFirstCompletion { get; private set; }
        public int FirstCompletionAttemts { get; private set; }
        public int Attempts { get; private set; }

        #region Nested Types

        /// <summary>
        /// No explicit values, so Win is 0, Lose 1 and Departures 2; reordering changes any stored
        /// or logged numbers.
        /// </summary>
        public enum ComplitionTypes
        {
            Win,
            Lose,
            Departures
        }

        #endregion
    }

    public class LevelPreloseEvent : EventBus.Event
    {
        public LevelPreloseEvent(int levelIndex)
        {
            LevelIndex = levelIndex;
        }

        public int LevelIndex { get; private set; }
    }

    public class LevelStartedEvent : EventBus.Event
    {
        public LevelStartedEvent(int levelIndex, int attempt)
        {
            LevelIndex = levelIndex;
            Attempt = attempt;
        }

        public int LevelIndex { get; private set; }
        public int Attempt { get; private set; }
    }

    public class ReceiveRewardEvent : EventBus.Event
    {
        public ReceiveRewardEvent(RewardsChestTypes type, List<RewardItem> rewards)
        {
            ChestType = type;
            // The list is stored by reference, not copied, so handlers and the sender share one
            // collection.
            Rewards = rewards;
        }

        public RewardsChestTypes ChestType { get; private set; }
        public List<RewardItem> Rewards { get; private set; }
    }

    public class RewardReceivedEvent : EventBus.Event
    {
        public RewardReceivedEvent(string type, Dictionary<GeneralItemId, int> reward)
        {
            Type = type;
            // Like Rewards above, this dictionary is kept by reference, so entries added later by
            // the sender are visible to handlers.
            Reward = reward;
        }

        public string Type { get; private set; }
        public Dictionary<GeneralItemId, int> Reward { get; private set; }
    }
}
