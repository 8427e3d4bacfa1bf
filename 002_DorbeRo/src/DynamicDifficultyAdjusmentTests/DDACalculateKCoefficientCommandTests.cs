/*
 * Checks DDACalculateKCoefficientCommand against the fixture JSON that the DDACommandTests base
 * loads for this type's full name. Each test builds the command from the loaded properties, gives
 * it the calculated and next level configs and the player progress, then runs Execute. One test
 * checks which command the chain moves to next; the other checks the k coefficient that Execute
 * writes into the shared progress.
 */
using NUnit.Framework;
using System;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDACalculateKCoefficientCommand"/>
    /// </summary>
    public class DDACalculateKCoefficientCommandTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDACalculateKCoefficientCommandTests()
        {

        }

        #endregion
        #region Execute Tests
        /// <summary>
        /// Execute returns a DDAStateArgs whose Type names the next command that DDAManager runs;
        /// after the k coefficient that is the new-moves step.
        /// </summary>
        [Test]
        [TestCase(typeof(DDACalculateNewMovesCommand))]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDACalculateKCoefficientCommand command = new DDACalculateKCoefficientCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the KCoefficient on the Calculated level
        /// </summary>
        /// <param name="expectedKCoefficient">KCoefficient of the Calculated level</param>
        [Test]
        [TestCase(0.533333337f)]
        public void ExecuteCalculatesKCoefficient(float expectedKCoefficient)
        {
            DDACalculateKCoefficientCommand command = new DDACalculateKCoefficientCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();

            // Execute writes into the same Progress object the test passed in, so the result is
            // read back from the fixture instance; the exact float comes from this module's
            // fixture data.
            Assert.AreEqual(expectedKCoefficient, Progress.ddaProgress.kCoefficient, "KCoefficient is not equal then needed by formula");
        }
        #endregion

        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDACalculateKCoefficientCommand).FullName;
        }
        #endregion
    }
}
