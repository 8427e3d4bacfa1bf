/*
 * Checks DDACalculateNewMovesCommand on fixture data loaded per test by the DDACommandTests base.
 * After the command gets the properties, both level configs and the player progress, one test
 * checks that Execute ends the chain and the other checks the move count written to the next
 * level's entry.
 */
using NUnit.Framework;
using System;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDACalculateNewMovesCommand"/>
    /// </summary>
    public class DDACalculateNewMovesCommandTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDACalculateNewMovesCommandTests()
        {

        }

        #endregion
        #region Execute Tests
        /// <summary>
        /// A null Type ends the run: in DDAManager.ExecuteCommands a null after any command other
        /// than DDAWriteRealAttemptsCommand sets the loop variable to null.
        /// </summary>
        [Test]
        [TestCase(null)]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDACalculateNewMovesCommand command = new DDACalculateNewMovesCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the NewMoves for Next level
        /// </summary>
        /// <param name="expectedNewMoves">NewMoves of the next level</param>
        [Test]
        [TestCase(34)]
        public void ExecuteCalculatesNewMoves(int expectedNewMoves)
        {
            // The move count is stored as steps on the calculatedLevel + 1 entry, so that entry
            // must already exist in the fixture progress or this lookup throws
            // KeyNotFoundException.
            DDALevelProgress nextLevelProgress = Progress.ddaProgress.levels[Progress.ddaProgress.calculatedLevel + 1];

            DDACalculateNewMovesCommand command = new DDACalculateNewMovesCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();

            Assert.AreEqual(expectedNewMoves, nextLevelProgress.steps, "NewMoves is not equal then needed by formula");
        }
        #endregion

        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDACalculateNewMovesCommand).FullName;
        }
        #endregion
    }
}
