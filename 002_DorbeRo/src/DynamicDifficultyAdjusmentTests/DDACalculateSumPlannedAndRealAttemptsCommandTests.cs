/*
 * Checks DDACalculateSumPlannedAndRealAttemptsCommand, the step DDAManager runs after a win when
 * DDA is available, on fixture data loaded per test by the DDACommandTests base. One test checks
 * that the chain continues to the skill coefficient step; the other checks both running totals
 * that a single Execute writes to the DDA progress.
 */
using NUnit.Framework;
using System;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDACalculateSumPlannedAndRealAttemptsCommand"/>
    /// </summary>
    public class DDACalculateSumPlannedAndRealAttemptsCommandTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDACalculateSumPlannedAndRealAttemptsCommandTests()
        {

        }

        #endregion
        #region Execute Tests
        /// <summary>
        /// Only on the win branch does the chain reach this command, and it leads into the skill
        /// coefficient, user skill, fail rate, k coefficient and new-moves steps.
        /// </summary>
        [Test]
        [TestCase(typeof(DDACalculateSkillCoefficientCommand))]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDACalculateSumPlannedAndRealAttemptsCommand command = new DDACalculateSumPlannedAndRealAttemptsCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the SumPlannedAndRealAttempts for Calculated level
        /// </summary>
        /// <param name="expectedSumPlannedAttempts">SumPlannedAttempts of the Calculated level</param>
        /// <param name="expectedSumRealAttempts">SumRealAttempts of the Calculated level</param>
        [Test]
        [TestCase(25, 19)]
        public void ExecuteCalculatesSumPlannedAndRealAttempts(int expectedSumPlannedAttempts, int expectedSumRealAttempts)
        {
            DDACalculateSumPlannedAndRealAttemptsCommand command = new DDACalculateSumPlannedAndRealAttemptsCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();

            // Both totals come from one Execute on one Progress instance, so the planned and real
            // sums are checked against the same starting data.
            Assert.AreEqual(expectedSumPlannedAttempts, Progress.ddaProgress.sumPlannedAttempts, "Sum Planned Attempts not equal then needed by formula");
            Assert.AreEqual(expectedSumRealAttempts, Progress.ddaProgress.sumRealAttempts, "Sum Real Attempts not equal then needed by formula");
        }
        #endregion

        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDACalculateSumPlannedAndRealAttemptsCommand).FullName;
        }
        #endregion
    }
}
