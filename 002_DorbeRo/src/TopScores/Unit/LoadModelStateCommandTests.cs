/*
 * Unit test with a fresh TopScoresModel and an injected LoadModelStateCommand. After Execute, it
 * requires league, event id, expiration and activation times, rewards, cups, required level, max
 * rewarded position, player id and player position to be filled, and StartFlowState to remain
 * Initial.
 */
using UnityEngine;

namespace TopScores.Unit
{
	using NUnit.Framework;
		
	[TestFixture]
	public class LoadModelStateCommandTests
	{
		LoadModelStateCommand _command;
		
		[SetUp]
		public void Setup()
		{
			DependencyInjector.ReplaceComponent<ITopScoresModel>(new TopScoresModel());
			DependencyInjector.InjectObject(new LoadModelStateCommand());
		}
		
		[Test]
		public void ExecuteTest()
		{
			_command = DependencyInjector.Resolve<LoadModelStateCommand>();
			_command.Execute();
			var model = DependencyInjector.Resolve<ITopScoresModel>();
			Assert.IsNotNull(model.League.Value);
			Assert.AreNotEqual(model.EventId.Value, 0);
			Assert.IsNotNull(model.EventExpirationTime.Value);
			Assert.IsNotNull(model.UserActivationTime.Value);
			Assert.IsNotEmpty(model.Rewards.Collection);
			Assert.IsNotEmpty(model.Cups.Collection);
			Assert.AreNotEqual(model.RequiredLevel.Value, 0);
			Assert.AreEqual(model.StartFlowState.Value, StartFlowStates.Initial);
			Assert.AreNotEqual(model.MaxRewardedPosition.Value, 0);
			Assert.AreNotEqual(model.PlayerId.Value, 0);
			Assert.AreNotEqual(model.Player.Value.Position.Value, 0);
		}
	}
}
