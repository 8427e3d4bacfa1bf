/*
 * Names every music track and sound effect a caller can request, from lobby and level music to
 * pop-up, hint, reward, coin and star sounds.
 */
namespace DorbeRo.Enums
{
    public enum AudioNames
    {
        LobbyMusic,
        LevelMusic,
        PopUpOpenSound,
        PopUpCloseSound,
        NoMoreMovesSound,
        LevelCompleteSound,
        LevelLoseSound,
        HintOpenSound,
        HintCloseSound,
        TapButtonSound,
        StarCollectedSound,
        PointRevealSound,
        OpenNewEpisodeSound,
        JourneyRushUpSound,
        JourneyRushDownSound,
        EnterOnMapSound,
        RewardCollectedSound,
        LevelAbilityChargeSound,
        CoinDropSound,
        /// <summary>
        /// Members take implicit values counting from zero, so inserting one shifts the number of
        /// every later member.
        /// </summary>
        RewardReceivedStar1Sound,
        RewardReceivedStar2Sound,
        RewardReceivedStar3Sound,
        RewardReceivedAllStarsSparkleSound
    }
}
