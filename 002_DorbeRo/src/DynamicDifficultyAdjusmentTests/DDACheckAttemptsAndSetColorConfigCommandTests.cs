/*
 * Checks DDACheckAttemptsAndSetColorConfigCommand, the step DDAManager runs after a loss when DDA
 * is available, on fixture data loaded per test by the DDACommandTests base. One test checks that
 * Execute ends the chain; the other checks the active color option index stored for the lost
 * level.
 */
using NUnit.Framework;
using System;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDACheckAttemptsAndSetColorConfigCommand"/>
    /// </summary>
    public class DDACheckAttemptsAndSetColorConfigCommandTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDACheckAttemptsAndSetColorConfigCommandTests()
        {

        }

        #endregion
        #region Execute Tests

        /// <summary>
        /// A null Type here ends the loss branch in DDAManager.ExecuteCommands, so no later
        /// calculation runs after a lost level.
        /// </summary>
        [Test]
        [TestCase(null)]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDACheckAttemptsAndSetColorConfigCommand command = new DDACheckAttemptsAndSetColorConfigCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the ColorConfigIndex for the lost level, which is played again next
        /// </summary>
        /// <param name="expectedColorConfigIndex">Expected ColorConfigIndex for the lost level</param>
        [Test]
        [TestCase(0)]
        public void ExecuteCheckAttemptsAndSetColorConfig(int expectedColorConfigIndex)
        {
            // The entry read here is keyed by calculatedLevel itself, not calculatedLevel + 1,
            // because the lost level is the one played again.
            DDALevelProgress nextLevelProgress = Progress.ddaProgress.levels[Progress.ddaProgress.calculatedLevel];

            DDACheckAttemptsAndSetColorConfigCommand command = new DDACheckAttemptsAndSetColorConfigCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();

            // A newly constructed DDALevelProgress starts activeColorOptionIndex at -1, so 0 is a
            // real index chosen for the replay.
            Assert.AreEqual(expectedColorConfigIndex, nextLevelProgress.activeColorOptionIndex, "ColorConfigIndex is not equal then needed by formula");
        }
        #endregion
        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDACheckAttemptsAndSetColorConfigCommand).FullName;
        }
        #endregion
    }
}
