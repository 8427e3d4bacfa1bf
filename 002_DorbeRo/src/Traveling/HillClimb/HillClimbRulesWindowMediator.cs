/*
 * Controls the hill climb rules window. Mediate tags the sequence data with this window's id and
 * hooks language changes and the continue and close clicks. ShowStart fills the texts and spawns
 * the character, and HideEnd despawns it. Continue loads into the HillClimb state from Main;
 * inside HillClimb, before the reward is received, it moves on to the level start window. Every
 * close path goes through the overridden Close, which marks the event as introduced.
 */
using Base.Managers;
using Injection;
using Managers;
using Traveling.Enumerators;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using GameState = DorbeRo.Managers.GameState;

namespace Traveling.HillClimb
{
    public class HillClimbRulesWindowMediator : BaseWindowMediator<HillClimbRulesWindowView, HillClimbRulesData>
    {
        [Inject]
        private IInjector _injector;

        [Inject]
        private ISoundManager _soundManager;

        [Inject]
        private IWindowsManager _windowsManager;

        [Inject]
        private IGameStateManager _gameStateManager;

        [Inject]
        private IHillClimbManager _hillClimbManager;

        [Inject]
        private ICharacterManager _characterManager;

        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            // Data may be null, so each use of the sequence is guarded.
            if (Data != null) Data.Sequence.Window = WindowId.HILL_CLIMB_RULES;
            _tbLocalizationManager.OnChange += UpdateView;
            Target.ContinueClick += ChangeStateToHillClimb;
            Target.CloseClick += CloseWindow;
        }

        public override void UnMediate()
        {
            base.UnMediate();
            _tbLocalizationManager.OnChange -= UpdateView;
            Target.ContinueClick -= ChangeStateToHillClimb;
            Target.CloseClick -= CloseWindow;
        }

        public override void ShowStart()
        {
            base.ShowStart();
            UpdateView();
            SpawnCharacter();
        }

        public override void HideEnd()
        {
            base.HideEnd();
            _characterManager.Despawn();
        }

        private void ChangeStateToHillClimb()
        {
            _soundManager.Play(AudioNames.TapButtonSound);
            // In any other state, such as HillClimb after the reward was received, a continue
            // click only plays the sound.
            if (_gameStateManager.Current.Equals(GameState.Main))
            {
                var task = new ShowLoadingAsyncTask(_injector);
                // The rest of the transition waits for the loading task's Complete.
                task.Complete += OnShowLoadingDoneCallback;
                _manageableTaskScheduler.ExecuteImmediately(task);
            }
            else if (_gameStateManager.Current.Equals(GameState.HillClimb) && !_hillClimbManager.IsRewardReceived)
            {
                Close(false);
                _windowsManager.Open(WindowId.HILL_CLIMB_LEVEL_START);
            }
        }

        private void OnShowLoadingDoneCallback(global::Tasks.ITask task)
        {
            // Unhooked first so the callback runs once for this task.
            task.Complete -= OnShowLoadingDoneCallback;
            // The sequence is reported complete before the window closes and before the state
            // switches to HillClimb.
            if (Data != null) Data.RaiseOnSequenceCompleted();
            Close(false);
            _gameStateManager.Current = GameState.HillClimb;
        }

        private void UpdateView()
        {
            Target.Description = _tbLocalizationManager.Localize("HillClimbIntroDescription",
                LocalesCategory.GameEvents);
            Target.TitleLabel = _tbLocalizationManager.Localize("HillClimbIntroTitle",
                LocalesCategory.GameEvents);
            Target.ContinueLabel =
                _tbLocalizationManager.Localize("Continue", LocalesCategory.Default);
        }

        private void SpawnCharacter()
        {
            _characterManager.Spawn(new Vector2(0, -380), Target.CharacterContainer, 1f);
            _characterManager.PlayAnimation(CharacterAnimationType.Idle);
        }

        private void CloseWindow()
        {
            // Closing from Main aborts the sequence; in any other state it just closes.
            if (_gameStateManager.Current == GameState.Main)
            {
                if (Data != null) Data.RaiseOnSequenceAborted();
            }
            CloseByIconClick();
        }

        protected override void Close(bool byIconClick = false)
        {
            // Set before the base close, so both continue and icon closes record the intro as seen
            // and notify listeners.
            _hillClimbManager.IsEventIntroduced = true;
            _hillClimbManager.RaiseOnChange();
            base.Close(byIconClick);
        }
    }
}
