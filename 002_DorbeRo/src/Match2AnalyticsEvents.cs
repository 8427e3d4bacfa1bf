/*
 * Static hub for analytics events. Each event keeps its handlers in a private OneListener behind
 * public add and remove accessors, and public methods raise the events with their arguments. Init
 * wires two sources: the level ability's start raises OnLevelAbilityActivatedEvent, and
 * Match2Events.OnMatch2Loaded raises OnLevelStartEvent. Callers raise the other events directly.
 * Dispose undoes only these two subscriptions, so handlers added to the public events remain.
 */
using System;
using Match2;
using Match2.Services;

// ReSharper disable once CheckNamespace
public class Match2AnalyticsEvents
{
	/// <summary>
	/// Used only to reach LevelAbility in Init and Dispose.
	/// </summary>
	private static ServicesContext _services;

	private static OneListener _onLevelTutorialAppearedEvent = new OneListener();

	private static OneListener _onLevelStartEvent = new OneListener();

	private static OneListener _onLevelAbilityActivatedEvent = new OneListener();

	private static OneListener _onPowerUpCreatedEvent = new OneListener();

	private static OneListener _onSkipAnimationEvent = new OneListener();

	private static OneListener<TypeFinishMatch2> _onLevelEndResultEvent = new OneListener<TypeFinishMatch2>();

	private static OneListener _onMoveUseEvent = new OneListener();

	private static OneListener<int> _onTutorialStateEvent = new OneListener<int>();

	private static OneListener _onAddMovesEvent = new OneListener();

	/// <summary>
	/// Carries, in order, whether the booster was used before the level, its type and a count.
	/// </summary>
	private static OneListener<bool, string, int> _onBoosterUseEvent = new OneListener<bool, string, int>();

	public static event Action OnLevelTutorialAppearedEvent
	{
		add { _onLevelTutorialAppearedEvent.Add(value); }
		remove { _onLevelTutorialAppearedEvent.Remove(value); }
	}

	public static event Action OnLevelStartEvent
	{
		add { _onLevelStartEvent.Add(value); }
		remove { _onLevelStartEvent.Remove(value); }
	}

	public static event Action OnLevelAbilityActivatedEvent
	{
		add { _onLevelAbilityActivatedEvent.Add(value); }
		remove { _onLevelAbilityActivatedEvent.Remove(value); }
	}

	public static event Action OnPowerUpCreatedEvent
	{
		add { _onPowerUpCreatedEvent.Add(value); }
		remove { _onPowerUpCreatedEvent.Remove(value); }
	}

	public static event Action OnSkipAnimationEvent
	{
		add { _onSkipAnimationEvent.Add(value); }
		remove { _onSkipAnimationEvent.Remove(value); }
	}

	public static event Action<TypeFinishMatch2> OnLevelEndResultEvent
	{
		add { _onLevelEndResultEvent.Add(value); }
		remove { _onLevelEndResultEvent.Remove(value); }
	}

	public static event Action OnMoveUseEvent
	{
		add { _onMoveUseEvent.Add(value); }
		remove { _onMoveUseEvent.Remove(value); }
	}

	public static event Action<int> OnTutorialStateEvent
	{
		add { _onTutorialStateEvent.Add(value); }
		remove { _onTutorialStateEvent.Remove(value); }
	}

	public static event Action OnAddMovesEvent
	{
		add { _onAddMovesEvent.Add(value); }
		remove { _onAddMovesEvent.Remove(value); }
	}

	public static event Action<bool,string, int> OnBoosterUseEvent
	{
		add { _onBoosterUseEvent.Add(value); }
		remove { _onBoosterUseEvent.Remove(value); }
	}

	/// <summary>
	/// Unlike Match2Events.Init, this does not null-check LevelAbility, so it must exist.
	/// Subscribing to OnMatch2Loaded does not need Match2Events.Init, since that event is backed by
	/// a static listener.
	/// </summary>
	public static void Init(ServicesContext services)
	{
		_services = services;
		_services.LevelAbility.LevelAbilityStart += OnLevelAbilityStart;
		Match2Events.OnMatch2Loaded += OnLevelStart;
	}

	/// <summary>
	/// Needs a prior Init; otherwise _services is null and this throws.
	/// </summary>
	public static void Dispose()
	{
		_services.LevelAbility.LevelAbilityStart -= OnLevelAbilityStart;
		Match2Events.OnMatch2Loaded -= OnLevelStart;
	}

	public static void OnBoosterUsed(bool beforeLevel, string type, int tips)
	{	
		_onBoosterUseEvent.SafeInvoke(beforeLevel,type,tips);
	}
	
	public static void OnTutorialState(int state)
	{
		_onTutorialStateEvent.SafeInvoke(state);
	}


	/// <summary>
	/// Public, and also the handler that Init attaches to OnMatch2Loaded, so both a direct call and
	/// Match2Events.LoadedMatch2 raise the level-start event.
	/// </summary>
	public static void OnLevelStart()
	{
		_onLevelStartEvent.SafeInvoke();
	}

	public static void OnAddMoves()
	{
		_onAddMovesEvent.SafeInvoke();
	}

	public static void OnTutorialAppeared()
	{
		_onLevelTutorialAppearedEvent.SafeInvoke();
	}

	/// <summary>
	/// Private: it runs only through the level ability's start event attached in Init.
	/// </summary>
	private static void OnLevelAbilityStart()
	{
		_onLevelAbilityActivatedEvent.SafeInvoke();
	}

	public static void OnPowerUpCreate()
	{
		_onPowerUpCreatedEvent.SafeInvoke();
	}

	public static void OnLevelEnd(TypeFinishMatch2 result)
	{
		_onLevelEndResultEvent.SafeInvoke(result);
	}

	public static void OnAnimationSkip()
	{
		_onSkipAnimationEvent.SafeInvoke();
	}

	public static void OnMoveUse()
	{
		_onMoveUseEvent.SafeInvoke();
	}
}
