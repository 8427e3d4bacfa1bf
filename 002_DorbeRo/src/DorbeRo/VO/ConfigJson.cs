using System;
using System.Collections.Generic;

namespace DorbeRo.VO
{
    /// <summary>
    /// Game balance read from the "Config" data file: lives, starting coins and the levels that
    /// open each tutorial.
    /// </summary>
    [Serializable]
    public class ConfigJson
    {
        public int maxLives;
        public TimeSpan singleLifeTimeRegeneration;
        public int maxUnlimLivesDurationDays;

        public int coinsCreateUser;
        public int coinLogInFB;
        public List<RewardItem> forceUpdateReward;

        public int levelAbilityTutorial;
        public int powerUpTutorial;
        public int eraserTutorial;
        public int colorMagnetTutorial;
        public int rollingPinTutorial;
        public int boxOfSodaTutorial;
        public int postcardTutorial;
        public int teamTutorial;
        public int starChestOpen;
    }
}
