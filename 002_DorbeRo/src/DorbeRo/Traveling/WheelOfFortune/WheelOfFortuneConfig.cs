/*
 * Defines the wheel state and spin-type enums and the serializable config structs. Each interval
 * config holds an id, a min/max level range, a paid reward increase rate, a reward type and
 * values, and probability groups keyed by spin number.
 */
using System;
using DorbeRo.Enums;

namespace DorbeRo.Traveling.WheelOfFortune {
    public enum WheelOfFortuneState {
        Default,
        FreeSpinIsAvailable,
        FreeSpinSpent,
        PaidSpinIsAvailable,
        SpinsAreSpent
    }

    [Serializable]
    public struct LevelAppearanceInterval {
        public int minLevel;
        public int maxLevel;
    }

    [Serializable]
    public struct LevelIntervalConfig {
        public string id;
        public LevelAppearanceInterval levelInterval;
        public int paidRewardIncreaseRate;
        public GeneralItemId rewardsType;
        public int[] rewardsValues;
        public SpinProbabilitiesGroup[] probabilities;
    }

    [Serializable]
    public struct SpinProbabilitiesGroup {
        /// <summary>
        /// As a struct field, an unset probabilities array defaults to null.
        /// </summary>
        public int spinNumber;
        public float[] probabilities;
    }

    public enum SpinType {
        Default,
        Free,
        Paid
    }
}
