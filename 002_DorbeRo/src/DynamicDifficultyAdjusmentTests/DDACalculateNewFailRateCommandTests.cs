/*
 * Checks DDACalculateNewFailRateCommand on fixture data loaded per test by the DDACommandTests
 * base. The command is built from the properties, given both level configs and the player
 * progress, and executed. One test checks that the chain continues to the k coefficient step; the
 * other checks the fail rate stored on the next level's progress entry.
 */
using NUnit.Framework;
using System;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDACalculateNewFailRateCommand"/>
    /// </summary>
    public class DDACalculateNewFailRateCommandTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDACalculateNewFailRateCommandTests()
        {

        }

        #endregion
        #region Execute Tests
        /// <summary>
        /// The next step named here is the k coefficient command, which in turn leads to the
        /// new-moves step.
        /// </summary>
        [Test]
        [TestCase(typeof(DDACalculateKCoefficientCommand))]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDACalculateNewFailRateCommand command = new DDACalculateNewFailRateCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the NewFailRate for Next level
        /// </summary>
        /// <param name="expectedNewFailRate">NewFailRate of the Next level</param>
        [Test]
        [TestCase(57.5f)]
        public void ExecuteCalculatesNewFailRate(float expectedNewFailRate)
        {
            // The reference is taken before Execute, so the assertion passes only if the command
            // changes this existing entry under calculatedLevel + 1 rather than storing a new
            // object for that key.
            DDALevelProgress nextLevelProgress = Progress.ddaProgress.levels[Progress.ddaProgress.calculatedLevel + 1];

            DDACalculateNewFailRateCommand command = new DDACalculateNewFailRateCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();

            Assert.AreEqual(expectedNewFailRate, nextLevelProgress.failRate, "NewFailRate is not equal then needed by formula");
        }
        #endregion

        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDACalculateNewFailRateCommand).FullName;
        }
        #endregion
    }
}
