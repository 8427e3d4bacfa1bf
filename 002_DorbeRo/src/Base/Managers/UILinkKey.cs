/*
 * Enumerates UI elements by explicit integer keys. Each entry named Panel_Item comes after the
 * entry for its panel.
 */
namespace Base.Managers
{
    public enum UILinkKey
    {
        /// <summary>
        /// Zero is the value an unset UILinkKey field holds, so such a field reads as None.
        /// </summary>
        None = 0,
        TutorialBlockView = 1,
        TutorialContinueButton = 2,
        BaseHudTopPanel = 3,
        BaseHudTopPanel_Lives = 4,
        BaseHudTopPanel_Coins = 5,
        BaseHudTopPanel_Settings = 6,
        BaseHudBottomPanel = 7,
        BaseHudBottomPanel_Team = 8,
        BaseHudBottomPanel_Play = 9,
        BaseHudLeftPanel = 10,
        BaseHudLeftPanel_PostCards = 11,
        BaseHudLeftPanel_TreasureChest = 12,
        BaseHudLeftPanel_GoldTicket = 13,
        BaseHudLeftPanel_HillClimb = 14,
        BaseHudLeftPanel_PromoPack = 15,
        BaseHudLeftPanel_DailyBonus = 16,
        BaseHudRightPanel = 17,
        BaseHudRightPanel_CrownRush = 18,
        BaseHudRightPanel_StarChest = 19,
        LevelStart_Rocket = 20,
        LevelStart_Bomb = 21,
        LevelStart_ColorBomb = 22,
        LevelStart_Body = 23,
        GameHud_Hammer = 24,
        GameHud_ColorMagnet = 25,
        GameHud_RollingPin = 26,
        GameHud_BoxOfSoda = 27,
        GameHud_Targets = 28,
        /// <summary>
        /// Each member has a fixed number, so adding new keys at the end keeps stored integers
        /// valid. Renumbering an existing key would change what a stored integer means.
        /// </summary>
        Character = 29,
    }
}
