/*
 * Connects the game to the static Match2 board API, forwarding level selection, moves, input
 * blocking, power-ups and finalization calls to Match2Events and Config. Board callbacks are
 * subscribed in Initialize and removed in Dispose. They set two flags, goals completed and moves
 * empty, which together with the board's ability and moving-goal states decide
 * Match2InterfaceDisabled. Both flags are cleared whenever a level index is set or the current
 * level restarts.
 */
using System.Collections.Generic;
using System.Linq;
using Injection;
using DorbeRo.Enums;
using UnityEngine;
using Base.Managers;
using Match2.Managers;
using Traveling.Managers.Map;

namespace DorbeRo.Managers
{
	// Match2 here is the board's namespace, not DorbeRo.Match2.
	using Match2 = global::Match2;

	public class Match2Bridge : global::Managers.Manager, IMatch2Bridge
	{
		[Inject] private IMapManager           _mapManager;
		[Inject] private IWindowsManager       _windowsManager;
		[Inject] private IMainStateFlowManager _mainStateFlowManager;
		[Inject] private IMapAnimationManager  _mapAnimationManager;
		[Inject] private IPlayerManager        _playerManager;
		[Inject] private Match2Manager         _match2Manager;

		private readonly Vector2 _match2Position = new Vector2(-5.1f, 3.7f);
		
		public GeneralItemId SelectedAbility { get; set; }

		private readonly OneListener _gameRestartEvent = new OneListener();
		private readonly OneListener _onBuyMoves = new OneListener();

		private int _selectedLevel;
		/// <summary>
		/// Static and starting at -1, so the first selection of any real index loads a level, and
		/// an index already loaded is skipped even by a new bridge instance.
		/// </summary>
		private static int _localConfig = -1;

		private bool _goalsCompleted;
		public bool GoalsCompleted => _goalsCompleted;

		private bool _movesEmpty;

		/// <summary>
		/// Setting clears both flags and re-applies the field position and row step every time, but
		/// calls SetLevel only for a new index; setting 5 twice loads level 5 once.
		/// </summary>
		public int Match2SelectedIndex
		{
			get => Match2.Match2Events.CurrentLevel;
			set
			{
				ResetFlag();

				Match2.Config.SetLeftUpPosField(_match2Position);
				Match2.Config.DeltaPosField = new Vector2(0, Match2.Config.HeightCell);

				if (_localConfig != value)
				{
					Match2.Match2Events.SetLevel(value);
					_localConfig = value;
				}
			}
		}

		public MapPointProgress LevelProgress => _mapManager.GetLevelProgress(Match2.Match2Events.CurrentLevel);

		public List<Match2.LevelGoalInfo> GoalsLevel => Match2.Match2Events.LevelGoal;

		public void TutorialEnableClickCells(List<Vector2> cells)
		{
			Match2.Match2Events.SetPositionForClick(cells);
		}

		public event System.Action gameRestartEvent
		{
			add    => _gameRestartEvent.Add(value);
			remove => _gameRestartEvent.Remove(value);
		}

		public event System.Action onBuyMoves
		{
			add    => _onBuyMoves.Add(value);
			remove => _onBuyMoves.Remove(value);
		}

		/// <summary>
		/// Adding moves lifts the out-of-moves input block and then notifies onBuyMoves listeners.
		/// </summary>
		public void AddMove(int i)
		{
			Match2.Match2Events.AddMove(i);
			_movesEmpty = false;
			Match2.Match2Events.IsInputBlock = _movesEmpty;
			_onBuyMoves.Invoke();
		}

		public bool ReshafleEnabled
		{
			get => Match2.Match2Events.IsRehafl;
			set => Match2.Match2Events.IsRehafl = value;
		}

		public bool IsInputBlock
		{
			get => Match2.Match2Events.IsInputBlock;
			set => Match2.Match2Events.IsInputBlock = value;
		}

		public void ManualFinalization()
		{
			Match2.Match2Events.ManualFinalization();
		}
		
		/// <summary>
		/// An empty list is passed as null rather than as an empty array.
		/// </summary>
		public void SetBonusPowerUps(List<Match2.PowerUp> powerUpsToSpawn)
		{
			Match2.Match2Events.SetStartPowerUps(powerUpsToSpawn.Count > 0 ? powerUpsToSpawn.ToArray() : null);
		}

		public void TrySkipFinalization()
		{
			if (_playerManager.CanSkipFinalization) Match2.Match2Events.ForceDestroy();
		}

		public void DisableCombinations(List<Match2.PowerUp> powerUps)
		{
			Match2.Config.MatchConfig.DisablePowerupsCombination(powerUps);
		}

		#region Lifecircle

		/// <summary>
		/// Listeners are notified before the flags are cleared, and the level itself is not
		/// reloaded here.
		/// </summary>
		public void OnRestartCurrentLevel()
		{
			Match2.Config.SetLeftUpPosField(_match2Position);

			_gameRestartEvent.Invoke();
			ResetFlag();
		}

		protected override void Initialize()
		{
			base.Initialize();


			Match2.Match2Events.OnUpdateLevelGoal += OnUpdateLevelGoal;
			Match2.Match2Events.OnEditCountMoves  += OnEditCountMoves;
		}

		public override void Dispose()
		{
			base.Dispose();
			Match2.Match2Events.OnUpdateLevelGoal -= OnUpdateLevelGoal;
			Match2.Match2Events.OnEditCountMoves  -= OnEditCountMoves;
		}
		
		public bool Match2InterfaceDisabled => _goalsCompleted || _movesEmpty || Match2.Match2Events.IsAbilityActive || Match2.Match2Events.IsMovingGoal;

		#endregion

		/// <summary>
		/// Marks completion only when no goal has CountGoal above 0: counts 0 and 2 keep it false,
		/// while 0 and 0 set it, and an empty list also counts as completed. Only ResetFlag clears
		/// it again.
		/// </summary>
		private void OnUpdateLevelGoal(List<Match2.LevelGoalInfo> goals)
		{
			if (goals.Any(goalInfo => goalInfo.CountGoal > 0)) return;

			_goalsCompleted = true;

		}

		/// <summary>
		/// Zero or negative moves block board input until AddMove or a later count above 0 lifts
		/// the block.
		/// </summary>
		private void OnEditCountMoves(int movesCount)
		{
			_movesEmpty = movesCount <= 0;
			Match2.Match2Events.IsInputBlock = _movesEmpty;
		}

		private void ResetFlag()
		{
			_goalsCompleted = false;
			_movesEmpty     = false;
		}
	}
}
