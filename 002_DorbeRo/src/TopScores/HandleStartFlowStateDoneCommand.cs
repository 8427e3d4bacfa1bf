/*
 * Reacts when a start-flow step finishes. It checks that args is a StartFlowStateDoneEvent,
 * refreshes the player level, and then runs the handler for the step that finished. A handler
 * moves the model's StartFlowState forward and saves it only while the model is still at that
 * step, so a repeated event does not skip ahead. Most paths then start the selected map level; the
 * Rules step opens the standings popup instead, and the result of each save is ignored.
 */
using System;
using TelreVex.MagicBakery;
using TelreVex.Map;
using Events;

namespace TopScores
{
	public class HandleStartFlowStateDoneCommand : AbstractTopScoresCommand
	{
		UpdatePlayerLevelCommand UpdatePlayerLevelCommand
		{
			get { return DependencyInjector.Resolve<UpdatePlayerLevelCommand>(); }
		}

		public override void Execute(object args = null)
		{
			var evnt = args as StartFlowStateDoneEvent;
			// Logs an error and stops before the player level is updated.
			if (evnt == null)
			{
				Logger.E(LogTags.Basic, "Cannot cast args to event : " + typeof(StartFlowStateDoneEvent).Name);
				return;
			}
			// Keeps Model.PlayerLevel current before any handler runs.
			UpdatePlayerLevelCommand.Execute();

			// These are separate ifs, but no handler changes evnt.State, so only one of them
			// matches.
			if (evnt.State == StartFlowStates.Intro)
			{
				HandleIntroState(evnt);
			}
			if (evnt.State == StartFlowStates.ChooseName)
			{
				HandleNickNameState(evnt);
			}
			if (evnt.State == StartFlowStates.Rules)
			{
				HandleRulesState(evnt);
			}
			if (evnt.State == StartFlowStates.Done)
			{
				HandleDoneState(evnt);
			}
		}
		private void HandleIntroState(StartFlowStateDoneEvent startFlowStateDoneEvent)
		{
			// The activation time is stamped on every intro completion, whatever step the model is
			// at.
			Model.UserActivationTime.Value = DateTime.UtcNow;
			if (Model.StartFlowState.Value == StartFlowStates.Intro)
			{
				// Moves to the next enum value; that value is saved, but any further advance below
				// is not.
				Model.StartFlowState.Value++;
				Repository.SetStartFlowState(Model.StartFlowState.Value, success => { });

				// With no Facebook login and no stored name, the nickname popup is queued; its
				// guard holds it back while a state is opening or a tutorial is active.
				if (!FacebookManager.Instance.IsFBLoggedIn() && string.IsNullOrEmpty(Model.PlayerName.Value))
				{
					EventBus.Raise(new ShowPopUpEvent(
						StateType.TopScoresNickName,
						EPopUpPriority.TopScoresNickName,
						() => !StateManager.Instance.isOpeningState && !TutorialMetaGame.IsAnyTutorialActive,
						() => StateManager.Instance.ChangeState(StateType.TopScoresNickName)));
				}
				else if (!startFlowStateDoneEvent.IsForceClosed)
				{
					// When no name needs choosing, the model advances one more step, but only
					// while it is still below Rules.
					if (Model.StartFlowState.Value < StartFlowStates.Rules)
					{
						Model.StartFlowState.Value++;
					}
					MapController.Instance.StartSelectedLevel(false, false, true);
				}
			}
			else
			{
				// When intro finishes again after the flow has moved on, a forced close starts
				// nothing.
				if (startFlowStateDoneEvent.IsForceClosed)
				{
					return;
				}
				MapController.Instance.StartSelectedLevel(false, false, true);
			}
		}
		private void HandleNickNameState(StartFlowStateDoneEvent startFlowStateDoneEvent)
		{
			if (Model.StartFlowState.Value == StartFlowStates.ChooseName)
			{
				Model.StartFlowState.Value++;
				Repository.SetStartFlowState(Model.StartFlowState.Value, success => { });
			}
			// Starts the level whether or not the step advanced.
			MapController.Instance.StartSelectedLevel(false, false, true);
		}
		private void HandleRulesState(StartFlowStateDoneEvent startFlowStateDoneEvent)
		{
			// At Rules, the standings popup replaces the level start; at any other step, the level
			// starts directly.
			if (Model.StartFlowState.Value == StartFlowStates.Rules)
			{
				EventBus.Raise(new ShowPopUpEvent(
					StateType.TopScoresStanding,
					EPopUpPriority.TopScoresStanding,
					() => !StateManager.Instance.isOpeningState && !TutorialMetaGame.IsAnyTutorialActive,
					() => StateManager.Instance.ChangeState(StateType.TopScoresStanding)));
			}
			else
			{
				MapController.Instance.StartSelectedLevel(false, false, true);
			}

			// Checked after the popup is queued, so the step advances only if the model is still
			// at Rules.
			if (Model.StartFlowState.Value == StartFlowStates.Rules)
			{
				Model.StartFlowState.Value++;
				Repository.SetStartFlowState(Model.StartFlowState.Value, success => { });
			}
		}
		/// <summary>
		/// Static and ignores the event; Done always starts the selected level.
		/// </summary>
		private static void HandleDoneState(StartFlowStateDoneEvent startFlowStateDoneEvent)
		{
			MapController.Instance.StartSelectedLevel(false, false, true);
		}
	}
}
