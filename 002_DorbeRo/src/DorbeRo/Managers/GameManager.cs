/*
 * Reports whether the UI is busy, from open windows and the flow state of the current game state.
 * It also keeps three persisted game values and lazily loads app data. The persisted values travel
 * through GameSaveDTO: GetSaveDTO packs them, and ApplySaveDTO restores them or falls back to
 * Reset when the save is not a GameSaveDTO. EventsAvailabilities stays null until Reset or
 * ApplySaveDTO runs, so one of them has to come before any list access.
 */
using Base.Managers;
using System;
using System.Collections.Generic;
using DorbeRo.Managers.Analytics;
using Injection;
using UnityEngine;

namespace DorbeRo.Managers
{
	public class GameManager : IGameManager, ISavableManager
	{
		[Inject] private ILocalDataManager _localDataManager;
		[Inject] private ISpriteManager _spriteManager;
		[Inject] private IGameStateManager _gameStateManager;
		[Inject] private IMainStateFlowManager _mainStateFlowManager;
		[Inject] private IWindowsManager _windowsManager;
		[Inject] private IGameStateFlowManager _gameStateFlowManager;
		[Inject] private global::Traveling.HillClimb.IHillClimbStateFlowManager _hillClimbStateFlowManager;
		[Inject] private global::Traveling.Managers.Map.IMapAnimationManager _mapAnimationManager;
		private AppDataDTO _appData;
		
		/// <summary>
		/// Starts with an empty handler, so RaiseOnMatch2PendingToStart can invoke it without a
		/// null check even when nobody has subscribed.
		/// </summary>
		public event Action OnMatch2PendingToStart = () => {};
		
		//utility listener that can be easily fired using OneListenerExtentions.SafeInvoke.
		private readonly OneListener _changeListener = new OneListener();

		public event Action OnChange
		{
			add { _changeListener.Add(value); }
			remove { _changeListener.Remove(value); }
		}

		public void RaiseOnMatch2PendingToStart()
		{
			OnMatch2PendingToStart();
		}

		/// <summary>
		/// Busy when any window is open. In Main it is also busy while the map animates or the main
		/// flow is not Idle; in HillClimb, while its flow is not Idle. In any other game state,
		/// only open windows make it busy. MainStateFlowManager keeps the animation flag set from
		/// Initialize until Idle.
		/// </summary>
		public bool StateIsBusy
		{
			get
			{
				if (_windowsManager.TotalOpened > 0)
				{
					return true;
				}
				if (_gameStateManager.Current == GameState.Main)
				{
					if (_mapAnimationManager.IsAnimating)
					{
						return true;
					}

					if (_mainStateFlowManager.State != MainFlowStates.Idle)
				  {
						return true;
					}
				}
				else if (_gameStateManager.Current == GameState.HillClimb)
				{
					if (_hillClimbStateFlowManager.State != global::Traveling.HillClimb.HillClimbFlowStates.Idle)
					{
						return true;
					}
				}

				return false;
			}
		}

		public int NoMoreLivesShowForLevelSequence { get; set; }
		public List<Locations> EventsAvailabilities { get; set; }
		public bool IsFirstRewardDispatched { get; set; }
		
		public bool HasNotch => CheckNotch();
		
		public void AddEventAvailability(Locations location)
		{
			if (!EventsAvailabilities.Contains(Locations.CrownRush))
			{
				EventsAvailabilities.Add(Locations.CrownRush);
			}
		}

		public void RemoveEventAvailability(Locations location)
		{
			if (EventsAvailabilities.Contains(Locations.CrownRush))
			{
				EventsAvailabilities.Remove(Locations.CrownRush);
			}
		}

		private bool CheckNotch()
		{
			var hasNotch = false;

			return hasNotch;
		}

		/// <summary>
		/// Loaded once, on first read, from local data under the AppData key. An empty or missing
		/// string yields a new default instance, and the cached result is returned on later reads
		/// without reloading.
		/// </summary>
		public AppDataDTO AppData
		{
			get
			{
				if (_appData == null)
				{
					var appDataString = _localDataManager.LoadData("AppData", false, false);
					if (!string.IsNullOrEmpty(appDataString))
					{
						_appData = _localDataManager.Deserialize<AppDataDTO>(appDataString);
					}
					else
					{
						_appData = new AppDataDTO();
					}
				}
				return _appData;
			}
		}


		#region ISavableManager

		/// <summary>
		/// The DTO holds the same list instance as the manager, so later changes to the list also
		/// show in the returned save object.
		/// </summary>
		public object GetSaveDTO()
		{
			return new GameSaveDTO
		    {
		        NoMoreLivesShowForLevelSequence = NoMoreLivesShowForLevelSequence,
		        EventsAvailabilities = EventsAvailabilities,
		        IsFirstRewardDispatched = IsFirstRewardDispatched
		    };
		}

		/// <summary>
		/// Defaults for a fresh or unusable save; the first-reward flag is set to true here, not
		/// false.
		/// </summary>
		public void Reset()
		{
		    NoMoreLivesShowForLevelSequence = 0;
            EventsAvailabilities = new List<Locations>();
		    IsFirstRewardDispatched = true;
		}

		public void ApplySaveDTO(object save)
		{
		    var gameSaveDTO = save as GameSaveDTO;
		    if (gameSaveDTO != null)
		    {
		        NoMoreLivesShowForLevelSequence = gameSaveDTO.NoMoreLivesShowForLevelSequence;
                // Takes the saved list instance itself; a null list in the save leaves
                // EventsAvailabilities null.
                EventsAvailabilities = gameSaveDTO.EventsAvailabilities;
                IsFirstRewardDispatched = gameSaveDTO.IsFirstRewardDispatched;
            }
            else 
            {
                Reset();
            }
        }

		#endregion
	}
}
