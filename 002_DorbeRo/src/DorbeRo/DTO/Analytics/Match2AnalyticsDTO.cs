/*
 * Holds per-level analytics that a manager saves through ManagerSaveDTOBase: move counts, timing,
 * closeness, ability and power-up usage, tutorial and skip flags, attempt info and file change
 * data. No constructor sets anything, so ints start at zero and the dictionary and object
 * properties start null until a caller fills them.
 */
using System;
using System.Collections.Generic;
using Match2.Data;
using DorbeRo.Enums;
using DorbeRo.VO;

namespace DorbeRo.DTO.Analytics
{
    using FileChangeData = global::Match2.Data.FileChangeData;
    [Serializable]
    public class Match2AnalyticsDTO : DorbeRo.Managers.ManagerSaveDTOBase
    {
        public int     LevelAbilitiesCollected           { get; set; }
        public int     LevelStartTime                    { get; set; }
        public int     LevelEndTime                      { get; set; }
        public int     StartMoves                        { get; set; }
        public int     MovesLeft                         { get; set; }
        public int     UsedMoves                         { get; set; }
        public int     UsedStep5                         { get; set; }
        public int     Closeness                         { get; set; }
        public int     SelectedVisibleLevel              { get; set; }
        public int     NoMoreLivesShowForLevelSequence   { get; set; }
        public int                                UsedAbilityCount             { get; set; }
        public int                                UsedPowerUpsCount            { get; set; }
        public bool                               IsAnimationSkipped           { get; set; }
        public bool                               WasTutorialOnLevel           { get; set; }
        /// <summary>
        /// Maps an item id to how often it was used; a caller must create the dictionary before
        /// adding to it.
        /// </summary>
        public Dictionary<GeneralItemId, int>     AbilitiesUsed                { get; set; }
        public BackOfficeSDK.LevelAttemptInfo     LevelAttemptInfoMediator     { get; set; }
        /// <summary>
        /// The alias binds FileChangeData to the Match2.Data type through global::, so a type of
        /// the same name in another imported namespace is not picked.
        /// </summary>
        public FileChangeData                     FileChangeData               { get; set; }
    }
}
