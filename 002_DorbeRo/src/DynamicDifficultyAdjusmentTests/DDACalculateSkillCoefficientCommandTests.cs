/*
 * Checks DDACalculateSkillCoefficientCommand on fixture data loaded per test by the
 * DDACommandTests base. The command gets the properties, both level configs and the player
 * progress, then runs Execute. One test checks that the chain continues to the user skill step;
 * the other checks the integer skill coefficient that Execute stores on the DDA progress.
 */
using NUnit.Framework;
using System;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDACalculateSkillCoefficientCommand"/>
    /// </summary>
    public class DDACalculateSkillCoefficientCommandTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDACalculateSkillCoefficientCommandTests()
        {

        }

        #endregion
        #region Execute Tests
        /// <summary>
        /// The user skill command comes next, then fail rate, k coefficient and new moves, where
        /// the chain ends.
        /// </summary>
        [Test]
        [TestCase(typeof(DDACalculateNewUserSkillCommand))]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDACalculateSkillCoefficientCommand command = new DDACalculateSkillCoefficientCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the SkillCoefficient for Calculated level
        /// </summary>
        /// <param name="expectedSkillCoefficient">SkillCoefficient of the Calculated level</param>
        [Test]
        [TestCase(85)]
        public void ExecuteCalculatesSkillCoefficient(int expectedSkillCoefficient)
        {
            DDACalculateSkillCoefficientCommand command = new DDACalculateSkillCoefficientCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();

            // skillCoefficient is an int field on DDAProgress, so any fractional part of the
            // computation is already gone when it is stored.
            Assert.AreEqual(expectedSkillCoefficient, Progress.ddaProgress.skillCoefficient, "Skill Coefficient is not equal then needed by formula");
        }
        #endregion

        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDACalculateSkillCoefficientCommand).FullName;
        }
        #endregion
    }
}
