/*
 * Match2Events is a static hub between the match services and outside code, and LevelGoalInfo
 * holds one level goal. Each event keeps its handlers in a private OneListener. Init stores the
 * ServicesContext and attaches private forwarders to service events, and each forwarder raises the
 * matching OneListener. Dispose detaches those forwarders and resets the input, power-up and
 * shuffle state. Most other members delegate to the services stored by Init, so calling them
 * before Init throws; the Instance-based properties and SetLevel do not use _services.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match2
{
	using Data;
	using Services;

	/// <summary>
	/// One goal entry. The list of these travels through OnUpdateLevelGoal, and the HUD reads
	/// SpriteGoal and CountGoal from it by position.
	/// </summary>
	public class LevelGoalInfo
	{
		public UnityEngine.Sprite SpriteGoal;

		public ElementColors Color;
		public ElementTypes Type;
		
		//Идет изменение значения для счетчика
		public int CountGoal;
		//Визульное значение для целей. Нужно для анимации счетчика значений целей.
		public int CountGoalInstant = 0;
		public int TargetGoal;
		public bool IsFlyGoal = false;
		public int NumberLevel = 1;
	}

	public static class Match2Events
	{
		/// <summary>
		/// Set only by Init and not cleared by Dispose; null until Init runs.
		/// </summary>
		private static ServicesContext _services;

		/// <summary>
		/// Public event accessors add to and remove from these static listeners, so subscribers are
		/// kept across Init and Dispose cycles.
		/// </summary>
		private static OneListener<Vector2> _onClikPosition = new OneListener<Vector2>();

		private static OneListener<int> _onUpdateCountStars = new OneListener<int>();

		private static OneListener _onAllGoalsComplete = new OneListener();

		private static OneListener _onStartFinalizationLevel = new OneListener();

		private static OneListener _onFinishLevel = new OneListener();

		private static OneListener<int> _onEditCountMoves = new OneListener<int>();

		private static OneListener _onEndedMoves = new OneListener();

		private static OneListener<List<LevelGoalInfo>> _onUpdateLevelGoal = new OneListener<List<LevelGoalInfo>>();

		private static OneListener<float> _onUpdateLevelAbilityProgress = new OneListener<float>();

		private static OneListener<AbilityId> _onAbilityStarted = new OneListener<AbilityId>();

		private static readonly OneListener _onMatch2Loaded = new OneListener();

		private static readonly OneListener _onFinishedMoveField = new OneListener();

		private static readonly OneListener _onNoMoves = new OneListener();

		private static readonly OneListener<int> _onItemsDestroyed = new OneListener<int>();

		/// <summary>
		/// Backing field for IsRehafl. Dispose writes it directly, so that reset does not call the
		/// possible-matches service.
		/// </summary>
		private static bool _reshafl = true;

		public static event Action<Vector2> OnClikPosition
		{
			add { _onClikPosition.Add(value); }
			remove { _onClikPosition.Remove(value); }
		}

		public static event Action<int> OnUpdateCountStars
		{
			add { _onUpdateCountStars.Add(value); }
			remove { _onUpdateCountStars.Remove(value); }
		}

		public static event Action OnAllGoalsComplete
		{
			add { _onAllGoalsComplete.Add(value); }
			remove { _onAllGoalsComplete.Remove(value); }
		}

		public static event Action OnStartFinalizationLevel
		{
			add { _onStartFinalizationLevel.Add(value); }
			remove { _onStartFinalizationLevel.Remove(value); }
		}

		/// <summary>
		/// Backed by _onFinishLevel and raised from FinishLevel after the level counter has
		/// advanced.
		/// </summary>
		public static event Action OnFinishGame
		{
			add { _onFinishLevel.Add(value); }
			remove { _onFinishLevel.Remove(value); }
		}

		public static event Action<int> OnEditCountMoves
		{
			add { _onEditCountMoves.Add(value); }
			remove { _onEditCountMoves.Remove(value); }
		}

		public static event Action OnEndedMoves
		{
			add { _onEndedMoves.Add(value); }
			remove { _onEndedMoves.Remove(value); }
		}

		public static event Action<List<LevelGoalInfo>> OnUpdateLevelGoal
		{
			add { _onUpdateLevelGoal.Add(value); }
			remove { _onUpdateLevelGoal.Remove(value); }
		}

		public static event Action<float> OnUpdateLevelAbilityProgress
		{
			add { _onUpdateLevelAbilityProgress.Add(value); }
			remove { _onUpdateLevelAbilityProgress.Remove(value); }
		}

		public static event Action<AbilityId> OnStartAbility
		{
			add { _onAbilityStarted.Add(value); }
			remove { _onAbilityStarted.Remove(value); }
		}

		public static event Action OnMatch2Loaded
		{
			add { _onMatch2Loaded.Add(value); }
			remove { _onMatch2Loaded.Remove(value); }
		}

		/// <summary>
		/// Not stored in a OneListener: handlers go straight onto the LevelController's event.
		/// Adding one before Init throws, and Dispose does not remove it.
		/// </summary>
		public static event Action OnRetryGame
		{
			add { _services.LevelController.OnRetryGame += value; }
			remove { _services.LevelController.OnRetryGame -= value; }
		}

		public static event Action OnFinishedMoveField
		{
			add { _onFinishedMoveField.Add(value); }
			remove { _onFinishedMoveField.Remove(value); }
		}

		public static event Action OnNoMoves
		{
			add { _onNoMoves.Add(value); }
			remove { _onNoMoves.Remove(value); }
		}

		/// <summary>
		/// Backed by _onItemsDestroyed and raised through ItemsDestroyed.
		/// </summary>
		public static event Action<int> OnPowerUpsDestroyed
		{
			add { _onItemsDestroyed.Add(value); }
			remove { _onItemsDestroyed.Remove(value); }
		}

		/// <summary>
		/// The setter always calls the service, even when the value has not changed: true starts
		/// the shuffle check and false stops it.
		/// </summary>
		public static bool IsRehafl
		{
			get => _reshafl;
			set
			{
				_reshafl = value;
				if (_reshafl)
					_services.CubePossibleMatchesService.StartCheckRehafl();
				else
					_services.CubePossibleMatchesService.StopRehafl();
			}
		}

		public static bool IsInputBlock { get; set; }
		/// <summary>
		/// Reads 0 when services or the level ability are absent, so it is usable before Init.
		/// </summary>
		public static float LevelAbilityProgress => _services != null && _services.LevelAbility != null ? _services.LevelAbility.LevelAbilityProgress : 0;
		/// <summary>
		/// Shares _countLevel with SetLevel and FinishLevel. Setting it here loads no config and
		/// does not update LevelControllerService.
		/// </summary>
		public static int CurrentLevel
		{
			get => _countLevel;
			set => _countLevel = value;
		}

		public static int GeneratedPowerUps { get; set; }

		/// <summary>
		/// These read the Instance singletons rather than _services.
		/// </summary>
		public static LevelConfigService LevelConfigService => LevelConfigService.Instance;

		public static int MaxCountMove => LevelControllerService.Instance.MaxCountMove;

		public static int CountMove => LevelControllerService.Instance.CountMove;

		public static List<LevelGoalInfo> LevelGoal => LevelControllerService.Instance.LevelGoal;

		public static int CountStars => LevelControllerService.Instance.CountStars;

		public static bool IsAbilityActive => _services != null && _services.AbilityService != null && _services.AbilityService.IsActive;

		public static bool IsAbilitySelect => _services != null && _services.AbilityService != null && _services.AbilityService.IsSelected;

		/// <summary>
		/// Only GoalService is null-checked, so reading this before Init throws.
		/// </summary>
		public static bool IsMovingGoal
		{
			get
			{
				if (_services.GoalService == null)
					return false;
				return _services.GoalService.HasFlyingObjects;
			}
		}

		/// <summary>
		/// Reports muted when there is no sound service, and the setter does nothing in that case.
		/// </summary>
		public static bool IsSoundsMuted
		{
			get
			{
				return _services == null || _services.SoundService == null || _services.SoundService.IsSoundMuted;
			}
			set
			{
				if (_services != null && _services.SoundService != null)
				{
					_services.SoundService.IsSoundMuted = value;
				}
			}
		}

		private static int _countLevel = 0;
		/// <summary>
		/// When false, FinishLevel leaves the level number unchanged.
		/// </summary>
		public static bool AutoIncrement = true;

		/// <summary>
		/// LevelAbility may be null, but the LevelController, Tutorial and AbilityService must be
		/// present. Each call adds the forwarders again, so pair every Init with a Dispose on the
		/// same services.
		/// </summary>
		public static void Init(ServicesContext services)
		{
			_services = services;
			_services.LevelController.OnFinishLevel += FinishLevel;
			_services.LevelController.OnEndedMoves += EndedMoves;
			_services.LevelController.OnEditCountMoves += EditCountMoves;
			_services.LevelController.OnUpdateLevelGoal += UpdateLevelGoal;
			_services.LevelController.OnUpdateCountStars += UpdateCountStars;
			_services.Tutorial.OnClikPosition += ClickItemByPosition;
			if (_services.LevelAbility != null)
				_services.LevelAbility.LevelAbilityProgressChange += OnLevelAbilityProgressChange;
			_services.AbilityService.StartAbility += StartAbility;
			_services.LevelController.OnCompleteGoal += CallAllGoalsComplete;
		}

		/// <summary>
		/// Detaches from the services that Init stored. Public subscribers, _countLevel and
		/// AutoIncrement are kept.
		/// </summary>
		public static void Dispose()
		{
			_services.LevelController.OnFinishLevel -= FinishLevel;
			_services.LevelController.OnEndedMoves -= EndedMoves;
			_services.LevelController.OnEditCountMoves -= EditCountMoves;
			_services.LevelController.OnUpdateLevelGoal -= UpdateLevelGoal;
			_services.LevelController.OnUpdateCountStars -= UpdateCountStars;
			_services.LevelController.OnCompleteGoal -= CallAllGoalsComplete;
			_services.Tutorial.OnClikPosition -= ClickItemByPosition;
			if (_services.LevelAbility != null)
				_services.LevelAbility.LevelAbilityProgressChange -= OnLevelAbilityProgressChange;
			_services.AbilityService.StartAbility -= StartAbility;
			GeneratedPowerUps = 0;
			IsInputBlock = false;
			_reshafl = true;
		}

		public static void SetLevelConfigDirectoryPath(string path, DirectoryLoad directory)
		{
			LevelConfigService.Instance.SetLevelConfigDirectoryPath("Json",DirectoryLoad.StreamingAssets);
		}

		/// <summary>
		/// Stores the level, loads its config, then passes the number to the controller service, in
		/// that order.
		/// </summary>
		public static void SetLevel(int value)
		{
			_countLevel = value;
			LevelConfigService.Instance.Load(value);
			LevelControllerService.Instance.CountLevel = value;
		}

		/// <summary>
		/// Match2AnalyticsEvents subscribes to this event in its Init and raises its own
		/// level-start event from it.
		/// </summary>
		public static void LoadedMatch2()
		{
			_onMatch2Loaded.SafeInvoke();
		}

		/// <summary>
		/// Listeners receive the controller's CountMove read after the add, not the count passed
		/// in.
		/// </summary>
		public static void AddMove(int count)
		{
			_services.LevelController.AddMove(count);
			_onEditCountMoves.SafeInvoke(_services.LevelController.CountMove);
		}

		public static bool IsSevectAbilityValid()
		{
			return _services.AbilityService.IsSelectAbilityValid();
		}

		public static void SelectAbility(AbilityItemView view, Vector3 startPosition, Vector3 startScale)
		{
			_services.AbilityService.SelectAbility(view, startPosition, startScale);
		}

		/// <summary>
		/// Does nothing when the level ability is absent.
		/// </summary>
		public static void SetLevelAbilityComponent(LevelAbilityComponent component)
		{
			if (_services.LevelAbility != null)
			{
				_services.LevelAbility.SetLevelAbilityComponent(component);
			}
		}

		public static void SetStartPowerUps(PowerUp[] ids)
		{
			StartPowerUpsService.Instance.SetStartPowerUps(ids);
		}

		public static void ShowStartPowerUps()
		{
			_services.StartPowerUps.TryPlacePowerUps();
		}

		public static void RestartGame()
		{
			_services.RestartService.Restart();
		}
		public static void IsActiveMatch2(bool value)
		{
			_services.LevelController.IsActiveMatch2(value);
		}

		public static void ItemsDestroyed(int amount)
		{
			_onItemsDestroyed.SafeInvoke(amount);
		}
		
		public static void NoMoves()
		{
			_onNoMoves.SafeInvoke();
		}
		
		private static void UpdateLevelGoal(List<LevelGoalInfo> levelGoal)
		{
			_onUpdateLevelGoal.SafeInvoke(levelGoal);
		}

		/// <summary>
		/// With AutoIncrement on and the level below 500, level 2 becomes 4 and any other level
		/// advances by one: 1 becomes 2, 3 becomes 4, 499 becomes 500, and 500 stays. The counter
		/// changes before the event, so OnFinishGame subscribers read the new CurrentLevel.
		/// </summary>
		private static void FinishLevel()
		{
			if (AutoIncrement && _countLevel < 500)
			{
				if (_countLevel == 2)
				{
					_countLevel += 2;
				}
				else
				{
					_countLevel += 1;
				}
			}

			_onFinishLevel.SafeInvoke();
		}

		private static void EndedMoves()
		{
			_onEndedMoves.SafeInvoke();
		}

		private static void CallAllGoalsComplete()
		{
			_onAllGoalsComplete.SafeInvoke();
		}
		
		private static void CallStartLevelFinalization()
		{
			_onStartFinalizationLevel.SafeInvoke();
		}

		private static void EditCountMoves(int count)
		{
			_onEditCountMoves.SafeInvoke(count);
		}

		private static void UpdateCountStars(int count)
		{
			_onUpdateCountStars.SafeInvoke(count);
		}

		private static void OnLevelAbilityProgressChange(float value)
		{
			_onUpdateLevelAbilityProgress.SafeInvoke(value);
		}

		private static void StartAbility(AbilityId id)
		{
			_onAbilityStarted.SafeInvoke(id);
		}

		private static void ClickItemByPosition(Vector2 pos)
		{
			_onClikPosition.SafeInvoke(pos);
		}

		/// <summary>
		/// These tutorial helpers delegate to the Tutorial service and need Init first.
		/// </summary>
		public static void SetActiveTutorial(bool isActive)
		{
			_services.Tutorial.SetActiveTutorial(isActive);
		}

		public static void SetPositionForClick(List<Vector2> pos)
		{
			_services.Tutorial.SetPositionForClick(pos);
		}

		public static Vector2 GetLocalPositionByMatrix(int x, int y)
		{
			return _services.Tutorial.GetLocalPositionByMatrix(x, y);
		}

		public static List<Vector2> GetAllMatrixPositionPowerUpByType(PowerUp powerUp)
		{
			return _services.Tutorial.GetAllMatrixPositionPowerUpByType(powerUp);
		}

		public static GameObject GetGameObjectElementByMatrixPos(int x, int y)
		{
			return _services.Tutorial.GetGameObjectElementByMatrixPos(x, y);
		}


		/// <summary>
		/// These three delegate to the Match2Finalization service.
		/// </summary>
		public static void SetHudView(Views.ViewHud viewHud)
		{
			_services.Match2Finalization.SetView(viewHud);
		}

		public static void ForceDestroy()
		{
			_services.Match2Finalization.ForceDestroy();
		}
		
		
		public static void ManualFinalization()
		{
			_services.Match2Finalization.ManualFinalization();
		}

		/// <summary>
		/// No service feeds this event; only callers of this method raise it.
		/// </summary>
		public static void FinishedMoveField()
		{
			_onFinishedMoveField.SafeInvoke();
		}
	}
}
