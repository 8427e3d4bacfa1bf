/*
 * Groups numeric tutorial step codes into enums by where the step happens: loading, map loads,
 * in-level tutorials, map tutorials and popup clicks. Across Loading, MapLoaded, LevelTutorial,
 * MapTutorial and PopUpTutorial, each number from 1 to 64 is used exactly once. The steps
 * therefore form one interleaved sequence: 1 first loading screen, 2 first map load, 3 welcome
 * popup click, 4 level 1 match tutorial, and so on. PopUpTypeTutorial stands apart: its values 0
 * to 2 name popup kinds and reuse numbers that the step enums also use.
 */
namespace DorbeRo.Managers.Analytics
{
    public class AnalyticsTutorialState
    {
        /// <summary>
        /// Step 1, the first of the whole sequence.
        /// </summary>
        public enum Loading
        {
            FirstLoadingScreen = 1
        }
        
        /// <summary>
        /// The map loads fall between level steps: 2 comes before level 1, 11 after level 2
        /// completes, and 21 after level 4 completes.
        /// </summary>
        public enum MapLoaded
        {
            MapFirstLoaded = 2,

            MapSecondLoaded = 11,
            
            MapThirdLoaded = 21
        }
        
        /// <summary>
        /// Only levels that have a tutorial appear, so the level numbers in the names skip. From
        /// level 9 on there is one step per listed level, except levels 13, 18, 23 and 33, which
        /// have two.
        /// </summary>
        public enum LevelTutorial
        {
            Level_1_MatchTutorial = 4,
            Level_1_GoalsReminderContinueClicked = 5,
            
            Level_2_RocketCreationTutorial = 8,
            Level_2_UseRocketTutorial = 9,
            
            Level_3_BombCreationTutorial = 14,
            Level_3_UseBombTutorial = 15,
            
            Level_4_ColorCompassCreationTutorial = 18,
            Level_4_UseColorCompassTutorial = 19,
            
            Level_5_MixPowerUpsTutorial = 24,
            
            Level_6_DropdownCactusesTutorial = 28,

            
            Level_7_TapToSelectHammerTutorial = 31,
            Level_7_TapToRemoveCubeTutorial = 32,

            Level_9_CollectSouvenirBallsTutorial = 34,

            Level_11_CollectButterFliesTutorial = 35,
            
            Level_13_ChargeCompassBlastTutorial = 36,
            Level_13_AbilityUseTutorial = 37,

            Level_14_BurstBubblesTutorial = 38,

            Level_18_SelectRocketMakerTutorial = 39,
            Level_18_ChooseColorToUseRocketTutorial = 40,

            Level_23_SelectColorMagnetTutorial = 41,
            Level_23_ChooseColorToUseMagnetTutorial = 42,
            
            Level_31_RemoveSkyLatternTutorial = 43,

            Level_33_SelectCrossFireworksTutorial = 44,
            Level_33_ChooseCellToUseCrossFireworksTutorial = 45,

            Level_46_CrabTutorial = 46,

            Level_61_BoxOfSweetsTutorial = 47,

            Level_81_ChocolateTutorial = 48,

            Level_101_IceTutorial = 49,

            Level_121_ColoredBallsTutorial = 50,

            Level_141_TeleportTutorial = 52,

            Level_181_GeneratorAimTutorial = 53,

            Level_221_ColorCrateTutorial = 54,

            Level_261_ColoredLatternsTutorial = 55,

            Level_301_DropdownHelicoptersTutorial = 56,

            Level_341_PearlSuitCaseTutorial = 57,

            Level_381_SameColoredLatternsTutorial = 58,

            Level_421_FireworksTutorial = 59,

            Level_461_BallPlusTwoTutorial = 60
        }
        
        /// <summary>
        /// Declaration order is not numeric order: MapStarChest_2_Tutorial (51) is listed before
        /// MapSelectPowerUpTutorial (26). Only the values place a step in the sequence.
        /// </summary>
        public enum MapTutorial
        {
            
            MapStarChest_1_Tutorial = 12,
            MapPostcardTutorial = 22,
            
            MapStarChest_2_Tutorial = 51,

            MapSelectPowerUpTutorial = 26,
 
            TeamTutorial_1     = 61,
            TeamTutorial_1_2   = 62,
            TeamTutorial_2     = 63,
            TeamTutorial_2_1   = 64
        }
        
        /// <summary>
        /// These values are popup kinds, not sequence steps. Since 1 and 2 also occur in Loading
        /// and MapLoaded, a bare int needs its enum type to be read correctly.
        /// </summary>
        public enum PopUpTypeTutorial
        {
            WelcomeMessage = 0,
            LevelStart = 1,
            LevelComplete = 2
        }
        
        /// <summary>
        /// Only covers levels 1 to 7. Level 1 has no LevelStartPlayClicked entry; its start follows
        /// directly from the welcome click (3) into the match tutorial (4).
        /// </summary>
        public enum PopUpTutorial
        {
            MapWelcomeMessagePlayClicked = 3,
            
            Level_1_LevelCompleteNextClicked = 6,
            
            Level_2_LevelStartPlayClicked = 7,
            Level_2_LevelCompleteNextClicked = 10,

            Level_3_LevelStartPlayClicked = 13,
            Level_3_LevelCompleteNextClicked = 16,

            Level_4_LevelStartPlayClicked = 17,
            Level_4_LevelCompleteNextClicked = 20,

            Level_5_LevelStartPlayClicked = 23,
            Level_5_LevelCompleteNextClicked = 25,

            Level_6_LevelStartPlayClicked = 27,
            Level_6_LevelCompleteNextClicked = 29,

            Level_7_LevelStartPlayClicked = 30,
            Level_7_LevelCompleteNextClicked = 33
        }
    }
}
