namespace Match2
{
    /// <summary>
    /// The board events a daily task counts.
    /// </summary>
    public enum DailyTaskTypeEvent
    {
        /// <summary>
        /// Values follow declaration order, with BeatLevels as 0. A member added anywhere but the
        /// end renumbers those after it.
        /// </summary>
        BeatLevels,
        CollectBlueItems,
        CollectGreenItems,
        CollectOrangeItems,
        CollectRedItems,
        CollectVioletItems,
        CollectYellowItems,
        MixBombsAndBombs,
        MixBombsAndCompasses,
        MixCompassesAndCompasses,
        MixRocketAndCompasses,
        MixRocketsAndBombs,
        MixRocketsAndRockets,
        UseBombs,
        UseCompasses,
        UseRockets
    }
}
