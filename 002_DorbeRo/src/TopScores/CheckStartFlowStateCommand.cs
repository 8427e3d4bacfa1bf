/*
 * Handles a scene load for the top scores event. It defers the work until the model reports the
 * event initialized, then updates the player level and decides which popup to queue. Results take
 * priority when rewards are available after a Welcome-to-Main transition. Otherwise, when the
 * event is available, the stored start flow state chooses between intro, nickname and rules
 * popups, and the state is advanced and saved through the repository. Every popup waits until no
 * state is opening and no tutorial is active.
 */
using Events;
using TelreVex.MagicBakery;

namespace TopScores
{
	public class CheckStartFlowStateCommand : AbstractTopScoresCommand
	{
		private UpdatePlayerLevelCommand UpdatePlayerLevelCommand => DependencyInjector.Resolve<UpdatePlayerLevelCommand>();
		/// <summary>
		/// Kept so the deferred callback can check the transition that triggered it. A later
		/// Execute overwrites it.
		/// </summary>
		private SceneLoadedEvent _sceneLoadedEvent;
		
		public override void Execute(object args = null)
		{
			var data = args as SceneLoadedEvent;
			if (data == null)
			{
				Logger.E(LogTags.Basic, "Cannot cast args to event : " + typeof(SceneLoadedEvent).Name);
				return;
			}
			_sceneLoadedEvent = data;
			
			if (Model.IsEventInitialized.Value)
			{
				ProcessStartFlowState();
			}
			else
			{
				// The callback removes itself, so it runs once on the first change, whatever the
				// new bool value is.
				Model.IsEventInitialized.OnChangedEvent += OnEventFullyInitializedCallback;
			}
		}
		
		private void OnEventFullyInitializedCallback(bool state)
		{
			Model.IsEventInitialized.OnChangedEvent -= OnEventFullyInitializedCallback;
			ProcessStartFlowState();
		}

		private void ProcessStartFlowState()
		{
			// The player level is refreshed before any popup decision is made.
			UpdatePlayerLevelCommand.Execute();
			
			if (Model.IsRewardsAvailable.Value 
			    && IsTransactionFromWelcome(_sceneLoadedEvent))
			{
				EventBus.Raise(new ShowPopUpEvent(StateType.TopScoresResults, EPopUpPriority.TopScoresResults, () => !StateManager.Instance.isOpeningState && !TutorialMetaGame.IsAnyTutorialActive, () => {
					StateManager.Instance.ChangeState(StateType.TopScoresResults);
				}));
			}
			else if (Model.IsEventAvailable.Value)
			{
				// The checks below are separate ifs, so a state changed in one block is tested by
				// the next. For example, Ineligible becomes Intro and can show the intro popup in
				// the same call.
				if (Model.StartFlowState.Value == StartFlowStates.Ineligible)
				{
					Model.StartFlowState.Value = StartFlowStates.Intro;
					// The save result is not checked.
					Repository.SetStartFlowState(Model.StartFlowState.Value, success =>
					{
						// nothing
					});
				}

				if (Model.StartFlowState.Value == StartFlowStates.Intro && IsTransactionFromWelcome(_sceneLoadedEvent))
				{
					EventBus.Raise(new ShowPopUpEvent(StateType.TopScoresIntro, EPopUpPriority.TopScoresIntro, () => !StateManager.Instance.isOpeningState && !TutorialMetaGame.IsAnyTutorialActive, () => {
						StateManager.Instance.ChangeState(StateType.TopScoresIntro);
					}));
				}
				
				if (Model.StartFlowState.Value == StartFlowStates.ChooseName && IsTransactionFromWelcome(_sceneLoadedEvent))
				{
					// A Facebook-logged-in player skips the nickname popup. The state advances one
					// step past ChooseName, after fetching a name from Facebook if none is stored
					// yet.
					if (FacebookManager.Instance.IsFBLoggedIn())
					{
						if (string.IsNullOrEmpty(Model.PlayerName.Value))
						{
							FacebookManager.Instance.GetUserName(Model.PlayerId.Value, name =>
							{
								EventBus.Raise(new NickNameChangedEvent(name));
								Model.StartFlowState.Value++;
								Repository.SetStartFlowState(Model.StartFlowState.Value, success =>
								{
								});
							});
						}
						else
						{
							Model.StartFlowState.Value++;
							Repository.SetStartFlowState(Model.StartFlowState.Value, success =>
							{
							});
						}
					}
					else
					{
						// A player who is not logged in is asked for a nickname instead.
						EventBus.Raise(new ShowPopUpEvent(StateType.TopScoresNickName, EPopUpPriority.TopScoresNickName, () => !StateManager.Instance.isOpeningState && !TutorialMetaGame.IsAnyTutorialActive, () => {
							StateManager.Instance.ChangeState(StateType.TopScoresNickName);
						}));
					}
				}

				// Rules are shown only when returning from the Game scene.
				if (Model.StartFlowState.Value == StartFlowStates.Rules && IsTransactionFromMatch2(_sceneLoadedEvent))
				{
					EventBus.Raise(new ShowPopUpEvent(StateType.TopScoresRules, EPopUpPriority.TopScoresRules, () => !StateManager.Instance.isOpeningState && !TutorialMetaGame.IsAnyTutorialActive, () => {
						StateManager.Instance.ChangeState(StateType.TopScoresRules);
					}));
				}
			}
		}
		
		private bool IsTransactionFromMatch2(SceneLoadedEvent evnt)
		{
			// Scene names are compared as exact strings.
			return (evnt.PreviousScene == "Game" 
			        && evnt.NewScene == "Main");
		}
		
		private bool IsTransactionFromWelcome(SceneLoadedEvent evnt)
		{
			return (evnt.PreviousScene == "Welcome" 
			        && evnt.NewScene == "Main");
		}
	}
}
