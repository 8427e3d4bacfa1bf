/*
 * Drives the welcome screen's loading bar and hint text from a percentage and the current game
 * state. SetValue and Restart push a clamped value to the screen component and re-run Validate.
 * Validate shows the progress bar only during SimpleInitialization and hides the screen once the
 * state is past Welcome. Completion needs both a state later than SimpleInitialization and a value
 * of at least 100. When that holds, COMPLETE fires, and past Welcome the listeners are also
 * removed and the HUD is enabled.
 */
using UI;
using System;
using Base.Managers;
using Injection;
using Managers;
using DorbeRo.Managers;
using DorbeRo.UI.Components;

namespace DorbeRo.Managers
{
	public sealed class PreloaderManager : Manager
	{
		private const int START_VALUE = 5;

		public event Action COMPLETE
		{
			add { _onComplete.Add( value ); }
			remove { _onComplete.Remove( value ); }
		}

		private readonly OneListener _onComplete = new OneListener();

		[Inject]
		private WelcomeScreenComponent _preloaderComponent;
		[Inject]
		private IGameStateManager _gameStateManager;
		[Inject]
		private ITBLocalizationManager _localizationManager;
		[Inject]
		private ITimer _timerManager;

		private int _times;
		private string _points = string.Empty;

		public override void Dispose()
		{
			base.Dispose();
			RemoveListeners();
		}

		public bool IsCompleted
		{
			get
			{
				int     state = _gameStateManager.Current.Value;
				// Both conditions are needed: a bar at 100 during SimpleInitialization is not yet
				// complete.
				return state > GameState.SimpleInitialization.Value && PercentValue >= 100 ;
			}
		}

		public int PercentValue { get; private set; }

		public void Restart()
		{
			SetValue( START_VALUE );
			Validate();
		}

		public void SetValue( int value )
		{
			// Once the bar reaches 100 it is frozen, so later calls, Restart's reset to
			// START_VALUE included, change nothing.
			if ( PercentValue >= 100 )
			{
				return;
			}

			// Clamps into 0..100, e.g. 130 becomes 100 and -5 becomes 0.
			PercentValue = UnityEngine.Mathf.Clamp( value, 0,100 );
			_preloaderComponent.SetValue( PercentValue );
			Validate();
		}

		public void SetHintText( string text )
		{
			if ( !_preloaderComponent.IsHintTextVisible() )
			{
				_preloaderComponent.SetHintVisible( true );
			}

			_preloaderComponent.SetHintText( text );
		}

		/// <summary>
		/// Runs on the timer's one-second tick while loading and stops itself once IsCompleted
		/// holds.
		/// </summary>
		private void OnOneSecondTick()
		{
			_points += ( "." );
			_times++;
			
			_preloaderComponent.CustomLoadingText = _localizationManager.Localize( "Loading" , LocalesCategory.Default );
			
			// The counter cycles 1, 2, 3: on the third tick both the dots and the counter reset.
			if ( _times == 3 )
			{
				_points = string.Empty;
				_times = 0;
			}

			if ( IsCompleted )
			{
				_timerManager.ONE_SECOND_TICK -= OnOneSecondTick;
			}
		}

		private void OnGameStateChange( Base.Managers.GameState gameState )
		{
			Validate();
		}

		private void Validate()
		{
			// Compares the integer Value of the states, so their order matters: the bar shows only
			// in SimpleInitialization, and the whole screen hides only after Welcome.
			bool isPreloaderVisible         = _gameStateManager.Current.Value  == GameState.SimpleInitialization.Value;
			bool isPassWelcomeState         = _gameStateManager.Current.Value  >  GameState.Welcome.Value;
			bool isPreloaderComponentEnable = !isPassWelcomeState;

			if ( isPreloaderVisible )
			{
				// Subscribes on every Validate call made while in SimpleInitialization.
				AddListeners();
			}

			_preloaderComponent.PreloaderProgressVisible( isPreloaderVisible );

			// Only toggles the screen when its visibility actually differs from the wanted one.
			if ( _preloaderComponent.IsVisible != isPreloaderComponentEnable )
			{
				_preloaderComponent.PreloaderVisible( isPreloaderComponentEnable );
			}

			if ( isPassWelcomeState && IsCompleted )
			{
				RemoveListeners();
				_preloaderComponent.EnableHud();
			}

			if ( IsCompleted )
			{
				// Can fire on each Validate call after completion, not just the first. Each call
				// comes from SetValue, Restart or a state change.
				_onComplete.Invoke();
			}
		}

		private void AddListeners()
		{
			_gameStateManager.CHANGE_STATE += OnGameStateChange;
			_timerManager.ONE_SECOND_TICK  += OnOneSecondTick;
		}

		private void RemoveListeners()
		{
			_gameStateManager.CHANGE_STATE -= OnGameStateChange;
			_timerManager.ONE_SECOND_TICK  -= OnOneSecondTick;
		}
	}
}
