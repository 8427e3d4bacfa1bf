/*
 * Keeps one instance of each window state, keyed by StateType, and switches between them.
 * ChangeState unloads the current state if one is loaded, finds the new one through SetState, and
 * loads it if there is one. It then raises the static OnStateChanged event with the requested
 * type, even when the lookup failed. _isSetValue records whether _currentState holds a loaded
 * state, so the next ChangeState knows to unload it.
 */
using System.Collections.Generic;
using CustomDebugLogger;
using TelreVex.StateWindow;

namespace TelreVex.MagicBakery
{
	public class StateController
	{
		public delegate void StateChanged(StateType stateType);

		public static event StateChanged OnStateChanged;

		private BaseState _currentState;
		private BaseState _previousState;

		/// <summary>
		/// Filled once in the constructor; Dictionary.Add throws on a duplicate key, so each
		/// StateType can be listed only once.
		/// </summary>
		private readonly Dictionary<StateType, BaseState> _dict = new Dictionary<StateType, BaseState>();
		private bool _isSetValue;

		public StateController()
		{
			_dict.Add(StateType.LevelComplete, new LevelCompleteState());
			_dict.Add(StateType.LevelExit, new LevelExitState());
			_dict.Add(StateType.LevelGoals, new LevelGoalsState());
			_dict.Add(StateType.LevelRetry, new LevelRetryState());
			_dict.Add(StateType.LevelReward, new LevelRewardState());
            _dict.Add(StateType.LevelStart, new LevelStartState());
            _dict.Add(StateType.LevelPrelose, new LevelPreloseState());
            _dict.Add(StateType.Friends, new FriendsState());
            _dict.Add(StateType.CrownRush, new CrownRushState());
            _dict.Add(StateType.Messages, new MessagesState());
            _dict.Add(StateType.Bank, new BankState());
			_dict.Add(StateType.WheelOfFortune, new WheelOfFortuneState());
			_dict.Add(StateType.Settings, new SettingsState());
			_dict.Add(StateType.Information, new InformationState());
			_dict.Add(StateType.GameExit, new GameExitState());
			_dict.Add(StateType.ForceUpdate, new ForceUpdateState());
			_dict.Add(StateType.NoMoreLives, new NoMoreLivesState());
			_dict.Add(StateType.BuyBooster, new BuyBoosterState());
			_dict.Add(StateType.ConnectionError, new ConnectionErrorState());
			_dict.Add(StateType.QuickTip, new QuickTipState());
			_dict.Add(StateType.NewBooster, new NewBoosterState());
			_dict.Add(StateType.Postcard, new TelreVex.StateWindow.PostcardState());
			_dict.Add(StateType.PostcardStorage, new TelreVex.StateWindow.PostcardStorageState());
			_dict.Add(StateType.SelectNewEpisode, new TelreVex.StateWindow.SelectNewEpisodeState());
			_dict.Add(StateType.InformationPoint, new TelreVex.StateWindow.InformationPointState());
			_dict.Add(StateType.InformationMessage, new TelreVex.StateWindow.InformationMessageState());
			_dict.Add(StateType.StarChest, new StarChestState());
			_dict.Add(StateType.TreasureChest, new TreasureChestState());
			_dict.Add(StateType.RewardsChest, new RewardsChestState());
			_dict.Add(StateType.PrivacyPolicy, new PrivacyPolicyState());
			_dict.Add(StateType.LoadBundle, new LoadBundleState());
			_dict.Add(StateType.TopScoresIntro, new TopScoresIntroState());
			_dict.Add(StateType.TopScoresRules, new TopScoresRulesState());
			_dict.Add(StateType.TopScoresStanding, new TopScoresStandingState());
			_dict.Add(StateType.TopScoresResults, new TopScoresResultsState());
			_dict.Add(StateType.TopScoresNickName, new TopScoresNickNameState());
			_dict.Add(StateType.ForceUpdateReward, new ForceUpdateRewardState());
			_dict.Add(StateType.WelcomeMessage, new TelreVex.StateWindow.WelcomeMessageState());
			_dict.Add(StateType.ClanSystem, new ClanSystemState());
			_dict.Add(StateType.HillClimbIntro, new HillClimbIntroState());
			_dict.Add(StateType.HillClimbLevelStart, new HillClimb.HillClimbLevelStartState());
			_dict.Add(StateType.HillClimbNoMoreLives, new HillClimb.HillClimbNoMoreLivesState());
			_dict.Add(StateType.AssetBundlesDownloading, new AssetBundlesDownloadingState());
		}

		public void ChangeState(StateType newState)
		{
			if (_isSetValue)
			{
                _currentState.Unload(true);
			}

			_isSetValue = true;
			
			SetState(newState);
			// For a none type, SetState sets _currentState to null, so the flag turns false and
			// nothing is loaded now or unloaded next time. For a type missing from the dictionary,
			// the previous state stays current and is loaded again right after its unload.
			_isSetValue &= _currentState != null;

			if (_isSetValue)
			{
				_currentState.Load();
			}

			// Subscribers get the requested type, not the resulting CurrentState.
			if (OnStateChanged != null)
			{
				OnStateChanged(newState);
			}
		}

		public StateType CurrentState
		{
			get { return _currentState != null ? _currentState.type : StateType.none; }
		}
		
		public StateType PreviousState
		{
			get { return _previousState != null ? _previousState.type : StateType.none; }
		}
		
		public void ShowFade()
		{
			if (_currentState != null)
			{
				_currentState.ShowFade();
			}
		}
		
		public void SetState(StateType state)
		{
			// Both none types clear the current state, keep it as the previous one and reset the
			// shop's current booster id.
			if (state == StateType.none || state == StateType.noneCloseConflictProgress)
			{
				_previousState = _currentState;
				ShopManager.Instance.idCurrentBooster = GeneralItemId.None;
				_currentState = null;
				// Calling SetState directly skips Load and Unload; the flag reset here stops
				// ChangeState from unloading a state that is no longer current.
				_isSetValue = false;
			}
			else
			{
				if (_dict.ContainsKey(state))
				{
					// The previous state is updated only when the lookup succeeds.
					_previousState = _currentState;
					_currentState = _dict[state];
				}
				else
				{
					DebugLogger.E("State not found: " + state);
				}
			}
		}
	}
}
