/*
 * Checks DDACalculatePlannedAttemptsCommand, the first command DDAManager.ExecuteCommands runs
 * after a level ends, on fixture data loaded per test by the DDACommandTests base. One test checks
 * that it hands over to the real-attempts step; the other checks the planned attempts written to
 * the calculated level's progress entry.
 */
using NUnit.Framework;
using System;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDACalculatePlannedAttemptsCommand"/>
    /// </summary>
    public class DDACalculatePlannedAttemptsCommandTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDACalculatePlannedAttemptsCommandTests()
        {

        }

        #endregion
        #region Execute Tests
        /// <summary>
        /// DDAWriteRealAttemptsCommand follows; after that DDAManager picks the branch itself,
        /// using DDA availability and the win flag.
        /// </summary>
        [Test]
        [TestCase(typeof(DDAWriteRealAttemptsCommand))]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDACalculatePlannedAttemptsCommand command = new DDACalculatePlannedAttemptsCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the PlannedAttempts for Calculated level
        /// </summary>
        /// <param name="expectedPlannedAttempts">PlannedAttempts of the Calculated level</param>
        [Test]
        [TestCase(2)]
        public void ExecuteCalculatesPlannedAttempts(int expectedPlannedAttempts)
        {
            // The entry is fetched before Execute, so the assertion sees the value only if the
            // command changes this object in place under calculatedLevel.
            DDALevelProgress calculatedLevelProgress = Progress.ddaProgress.levels[Progress.ddaProgress.calculatedLevel];

            DDACalculatePlannedAttemptsCommand command = new DDACalculatePlannedAttemptsCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();

            Assert.AreEqual(expectedPlannedAttempts, calculatedLevelProgress.plannedAttempts, "Planned Attempts not equal then needed by formula");
        }
        #endregion

        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDACalculatePlannedAttemptsCommand).FullName;
        }
        #endregion
    }
}
