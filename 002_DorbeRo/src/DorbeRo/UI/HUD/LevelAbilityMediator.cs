/*
 * Drives the HUD level-ability button: a radial progress bar fills toward the progress reported by
 * Match2Events, and when it reaches 1 the button plays a splash, a sound and an analytics count.
 * Mediate subscribes to the progress, click, splash-end, window-close and restart events, then
 * decides from the player level whether the button is locked. The ability prefab is loaded on the
 * first tick. The resulting component is registered with Match2Events, and registered again on
 * every game restart. The view's splashEnd event resets the bar to zero so charging can start
 * over. UnMediate detaches every subscription, kills the running tween and destroys the spawned
 * ability object.
 */
using DorbeRo.Managers;
using Match2;
using Match2.Services;
using DefaultNamespace;
using DG.Tweening;
using Managers;
using MVC.Unity;
using UnityEngine;
using Base.UI;
using Base.UI.ViewParameters;
using Base.Managers;
using DorbeRo.Enums;
using DorbeRo.Hint;
using Injection;

namespace DorbeRo.UI.HUD
{
    public class LevelAbilityMediator : BaseHudMediator<LevelAbilityView>
    {
        /// <summary>
        /// Seconds, compared against Time.time, during which Attention keeps the attention effect
        /// switched on.
        /// </summary>
        private const float TIME_WAIT_ATTENTION = 6f;

        [Inject]
        private IMatch2AnalyticsManager _match2AnalyticsManager;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private IPlayerManager _playerManager;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private IHintManager _hintManager;
        [Inject]
        private IMatch2Bridge _match2Bridge;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private ITimer _timer;
        [Inject]
        private MVC.ITick _tick;
        
        /// <summary>
        /// Starts Closed, and CheckState overwrites it in Mediate. While Closed, progress updates
        /// are ignored.
        /// </summary>
        private LevelAbilityState _state = LevelAbilityState.Closed;
        
        private AbilityItemView _levelAbility;
        private LevelAbilityComponent _levelAbilityComponent;
        /// <summary>
        /// Seconds of tween time per whole unit of progress. It scales the fill duration in
        /// UpdateProgress.
        /// </summary>
        private readonly float speed = 1;
        /// <summary>
        /// The bar fill currently shown, in 0..1. Each tween step writes it, and it is the start
        /// point of the next fill tween.
        /// </summary>
        private float _valueChargeProgress;
        /// <summary>
        /// Holds either the fill tween or the short follow-up tween from OnChargeEnd. It is killed
        /// or completed before being replaced, and again on UnMediate.
        /// </summary>
        private Tweener fillTween;
        private float timeAttention;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            _tick.TICK += OnTick;

            // This call runs before CheckState, so on a fresh instance _state is still Closed and
            // UpdateProgress returns without animating.
            _valueChargeProgress = 0f;
            UpdateProgress(0f);
            Match2Events.OnUpdateLevelAbilityProgress+=UpdateProgress;
            Target.ClickedSignal += OnClick;
            Target.splashEnd += OnSplashEnd;
            _windowsManager.CLOSE += OnCloseWindow;
            _match2Bridge.gameRestartEvent += OnRestart;
            
            // The lock state has to be set before UpdateToState shows or hides the lock object.
            CheckState();
            UpdateToState();
        }

        private void OnCloseWindow(WindowId windowId)
        {
            // Re-syncs to the latest progress, then jumps the new tween to its end with callbacks,
            // so OnChargeEnd runs at once instead of animating behind the closed window.
            UpdateProgress(Match2Events.LevelAbilityProgress);
            if (fillTween != null && fillTween.IsActive())
                fillTween.Complete(true);
        }

        private void OnSplashEnd()
        {
            Reset();
            // Setting the fill to 0 also sets _valueChargeProgress to 0, so isChargedLevelAbility
            // turns false and the next progress update charges from empty.
            OnVirtualUpdate(0);
        }
        
        /// <summary>
        /// Runs once. It unsubscribes itself after starting the ability prefab load, which defers
        /// the load until after Mediate.
        /// </summary>
        private void OnTick()
        {
            _loadPrefabHelpManager.LoadPrefab("LEVELABILITY", OnLevelAbility);
            _tick.TICK -= OnTick;
        }

        private void OnRestart()
        {
            Match2Events.SetLevelAbilityComponent(_levelAbilityComponent);  
        }

        /// <summary>
        /// Ignored while Closed or already fully charged. Otherwise it tweens the fill from the
        /// shown value to progress. For example, 0.25 to 0.75 at speed 1 takes 0.5 seconds.
        /// </summary>
        private void UpdateProgress(float progress)
        {
            if (_state == LevelAbilityState.Closed)
                return;
            
            if (!isChargedLevelAbility)
            {
                StopAttention();
                Reset();
                Target.ParticleInProgress.gameObject.SetActive(true);
                Target.PlayCharge();
                float time = speed * (progress - _valueChargeProgress);
                // Any earlier fill tween is killed, so two tweens never write _valueChargeProgress
                // at the same time.
                if (fillTween != null)
                    fillTween.Kill();
                
                fillTween = DOVirtual.Float(_valueChargeProgress, progress, time, OnVirtualUpdate).OnComplete(
                    () => OnChargeEnd());
            }
        }
        
        private void OnChargeEnd()
        {
            // A 0.2 second tween that does nothing each step and only hides the progress particle
            // when it finishes. It takes over fillTween so it can be killed or completed like the
            // fill tween.
            fillTween = DOVirtual.Float(0f, 1f, .2f, (float value) => { }).OnComplete(() => Target.ParticleInProgress.gameObject.SetActive(false));
            
            // The splash and the analytics count happen only when this fill reached 1 or more.
            if (isChargedLevelAbility)
            {
                Splash();
                _match2AnalyticsManager.LevelAbilitiesCollected++;
            }
        }

        void Splash()
        {
            Target.PlaySplash();
            _soundManager.Play(DorbeRo.Enums.AudioNames.LevelAbilityChargeSound);
        }
        
        void Reset()
        {
            Target.PlayIdle();
        }

        /// <summary>
        /// Each tween step moves the fill and turns the particle against the fill. For example,
        /// 0.25 gives fill 0.25 and a Z angle of -90 degrees, and the clamp keeps the angle within
        /// 0..360.
        /// </summary>
        private void OnVirtualUpdate(float value)
        {
            _valueChargeProgress = value;
            Target.ProgressBar.fillAmount = value;
            var angleZ = UnityEngine.Mathf.Clamp(360 * value, 0, 360);
            Target.ParticleInProgress.eulerAngles=new Vector3(0,0,-angleZ);
        }
        
        private void StopAttention()
        {
            _timer.ONE_SECOND_TICK-= Attention;
            Target.AttentionSystem.SetActive(false);
        }
        
        /// <summary>
        /// Records the start time used by Attention and subscribes it to the one-second timer tick.
        /// StopAttention removes that subscription.
        /// </summary>
        private void StartAttention()
        {
            Target.AttentionSystem.SetActive(true);
            timeAttention = Time.time;
            _timer.ONE_SECOND_TICK+= Attention;
        }
        
        private void Attention()
        {
            if (timeAttention + TIME_WAIT_ATTENTION > Time.time)
            {
                Target.AttentionSystem.SetActive(true);
                while (Target.AttentionSystem.activeInHierarchy)
                    return;
            }
        }

        private void CheckState()
        {
            // Open once the player level reaches LEVEL_ABILITY_START, inclusive. Otherwise Closed.
            if (_playerManager.Level >= Constants.CommonConstants.LEVEL_ABILITY_START)
            {
                _state = LevelAbilityState.Open;
            }
            else
            {
                _state = LevelAbilityState.Closed;
            }
        }
        
        /// <summary>
        /// Instantiates the ability prefab at the container's world position and publishes it
        /// through Match2Events as a LevelAbilityComponent. OnRestart hands the same component to
        /// Match2Events again.
        /// </summary>
        private void OnLevelAbility(PrefabResult result)
        {
            var levelAbilityGO = result.Instantiate();
            _levelAbility = levelAbilityGO.GetComponent<AbilityItemView>();
            var spawn = Target.Container.transform.position;
            _levelAbilityComponent = new LevelAbilityComponent
            {
                ContainerPosition = spawn,
                ItemView = _levelAbility
            };
            
            _levelAbility.transform.position = spawn;
            _levelAbility.gameObject.SetActive(true);
            Match2Events.SetLevelAbilityComponent(_levelAbilityComponent);
        }
        
        private void UpdateToState()
        {
            switch (_state)
            {
                case LevelAbilityState.Open:
                    SetOpenState();
                    break;
                case LevelAbilityState.Closed:
                    SetClosedState();
                    break;
            }
        }        
        
        private void SetClosedState()
        {
            Target.LockObject.SetActive(true);
        }

        private void SetOpenState()
        {
            Target.LockObject.SetActive(false);
        }

        private bool isChargedLevelAbility => _valueChargeProgress >= 1;

        private void OnClick()
        {
            // Clicks are ignored while any ability is selected on the board.
            if (_match2Bridge.SelectedAbility != GeneralItemId.None)
                return;
            
            if (_state == LevelAbilityState.Closed)
            {
                // When Closed and not charged, shows the BeatLevel13 bubble hint. When Open, it
                // always shows the UseToChargeCompass hint.
                if (!isChargedLevelAbility)
                    _hintManager.Notify(new HintData{type = HintType.Bubble, messageKey = "BeatLevel13"});
            }

            else
            {
                _hintManager.Notify(new HintData{type = HintType.Bubble, messageKey = "UseToChargeCompass"});
            }
        }

        public override void UnMediate()
        {
            base.UnMediate();
            _tick.TICK -= OnTick;
            if (fillTween != null)
                fillTween.Kill();
            _windowsManager.CLOSE-=OnCloseWindow;
            // ItemView is cleared before the object is destroyed, so anything still holding the
            // registered component sees null rather than a destroyed view.
            if (_levelAbilityComponent != null)
                _levelAbilityComponent.ItemView = null;
            _match2Bridge.gameRestartEvent-=OnRestart;
            if (_levelAbility != null)
                GameObject.Destroy(_levelAbility.gameObject);
            Match2Events.OnUpdateLevelAbilityProgress -= UpdateProgress;
            Target.ClickedSignal -= OnClick;
            Target.splashEnd -= OnSplashEnd;  
        }       
    }
}
