/*
 * Checks DDACalculateNewUserSkillCommand on the fixture data the DDACommandTests base loads for
 * this type's full name. Each test hands the command both level configs and the player progress
 * before Execute. One test checks that the chain continues to the fail rate step; the other checks
 * the user skill written to the shared DDA progress.
 */
using NUnit.Framework;
using System;
using DorbeRo.Match2;
using DorbeRo.VO;

namespace DynamicDifficultyAdjusmentTests
{
    /// <summary>
    /// Tests for the <see cref="DDACalculateNewUserSkillCommand"/>
    /// </summary>
    public class DDACalculateNewUserSkillTests : DDACommandTests
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DDACalculateNewUserSkillTests()
        {

        }

        #endregion
        #region Execute Tests
        /// <summary>
        /// The next step named here is DDACalculateNewFailRateCommand, the step that follows the
        /// user skill in the chain.
        /// </summary>
        [Test]
        [TestCase(typeof(DDACalculateNewFailRateCommand))]
        public void ExecuteReturnsNextCommand(Type returnType)
        {
            DDACalculateNewUserSkillCommand command = new DDACalculateNewUserSkillCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            Assert.AreEqual(command.Execute().Type, returnType, "Type missmatch!");
        }

        /// <summary>
        /// Testing calculation of the NewUserSkill on the Calculated level
        /// </summary>
        /// <param name="expectedNewUserSkill">NewUserSkill of the Calculated level</param>
        [Test]
        [TestCase(1f)]
        public void ExecuteCalculatesNewUserSkill(float expectedNewUserSkill)
        {
            DDACalculateNewUserSkillCommand command = new DDACalculateNewUserSkillCommand(Properties);

            command.SetLevelConfigs(CalculatedLevelConfig, NextLevelConfig);

            command.SetPlayerProgress(Progress);
            command.Execute();

            // userSkill is a float field of DDAProgress, so the result is compared against the
            // float case value with exact equality.
            Assert.AreEqual(expectedNewUserSkill, Progress.ddaProgress.userSkill, "User skill is not equal then needed by formula");
        }
        #endregion

        #region Testable Module Name
        protected override string GetTestableModuleName()
        {
            return typeof(DDACalculateNewUserSkillCommand).FullName;
        }
        #endregion
    }
}
