/*
 * Checks DDAWriteRealAttemptsCommand on fixture data loaded per test by the DDACommandTests base.
 * One test checks that Execute returns a null next step; the other checks that the real attempts
 * on the calculated level's entry end up in a bounded range tied to that entry's planned attempts.
 */
using NUnit.Framework;
using System;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDAWriteRealAttemptsCommand"/>
    /// </summary>
    public class DDAWriteRealAttemptsCommandTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDAWriteRealAttemptsCommandTests()
        {

        }

        #endregion
        #region Execute Tests
        /// <summary>
        /// Here null does not end the run: DDAManager.ExecuteCommands treats a null after this
        /// command as a branch point and picks the default-moves, win or loss step itself.
        /// </summary>
        [Test]
        [TestCase(null)]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDAWriteRealAttemptsCommand command = new DDAWriteRealAttemptsCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the RealAttempts for the Calculated level
        /// </summary>
        [Test]
        public void ExecuteCalculatesRealAttempts()
        {
            DDALevelProgress calculatedLevelProgress = Progress.ddaProgress.levels[Progress.ddaProgress.calculatedLevel];

            DDAWriteRealAttemptsCommand command = new DDAWriteRealAttemptsCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();
            
            // The check is a range, not an exact count: realAttempts must be above zero and at
            // most twice plannedAttempts on the same entry, e.g. 1 to 4 when 2 were planned.
            Assert.LessOrEqual(calculatedLevelProgress.realAttempts, 2 * calculatedLevelProgress.plannedAttempts, "Real Attempts greather then needed by formula");
            Assert.Greater(calculatedLevelProgress.realAttempts, 0, "Real Attempts less then needed by formula");
        }
        #endregion

        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDAWriteRealAttemptsCommand).FullName;
        }
        #endregion
    }
}
