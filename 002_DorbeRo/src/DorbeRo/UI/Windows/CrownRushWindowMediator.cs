/*
 * Runs the crown rush window. On show it reports the introduction if not yet presented, and draws
 * the localized texts, timer, character and progress animation. It then stays subscribed to
 * localization changes, the one-second timer tick and crown rush manager changes until HideEnd,
 * which also despawns the character. The Continue button closes the window and then either aborts
 * the running sequence, opens the more-lives window, or opens level start. Closing through the
 * icon also aborts the sequence.
 */
namespace DorbeRo.UI.Windows
{
    using Base.Managers;
    using communicationLib.ServerModels.ModelSetter;
    using Enums;
    using Managers;
    using Managers.NewLevel;
    using Sounds.App;
    using global::Traveling.UI.Windows;
    using Injection;
    using Models;
    using Traveling.Shared.Managers;
    using Utils;
    using DorbeRo.Utils.Time;
    using UnityEngine;

    /// <summary>
    /// The copy constructor copies only Sequence. A null source leaves it unset.
    /// </summary>
    public class CrownRushWindowData : SequenceWindowData
    {
        public CrownRushWindowData()
        {
        }

        public CrownRushWindowData(CrownRushWindowData data)
        {
            if (data != null)
            {
                Sequence = data.Sequence;
            }
        }
    }
    
    public class CrownRushWindowMediator : BaseWindowMediator<CrownRushWindowView, CrownRushWindowData>
    {
        [Inject] private ITBLocalizationManager _localizationManager;
        [Inject] private ICrownRushManager _crownRushManager;
        [Inject] private ICharacterManager _characterManager;
        [Inject] private IPlayerManager _playerManager;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private ILivesManager _livesManager;
        [Inject] private ISoundManager _soundManager;
        [Inject] private global::Managers.ITimer _timer;
        
        /// <summary>
        /// The progress view uses MAX_LEVELS to map levels to bar fractions.
        /// </summary>
        public const int MAX_LEVELS = 3;
        public const int ZERO_LEVEL = 0;
        
        private const string BACKPACK = "backpack";
        private const string DEFAULT = "default";
        private const float DELAY = .6f;

        private bool _characterSpawned;

        /// <summary>
        /// CONTINUE is subscribed here and removed in UnMediate, so it lasts for the mediator's
        /// lifetime rather than one showing.
        /// </summary>
        public override void Mediate(object value)
        {
            base.Mediate(value);

            if (Data != null)
            {
                // Tags the data with this window's id only when data was passed in.
                Data.SetWindow(WindowId.CROWN_RUSH);
            }
            
            Target.CONTINUE += OnContinueClick;
        }

        public override void UnMediate()
        {
            base.UnMediate();
            
            Target.CONTINUE -= OnContinueClick;
        }

        public override void ShowStart()
        {
            base.ShowStart();
            
            // The introduction is reported only while the manager says it has not been presented.
            if (!_crownRushManager.IsPresented)
            {
                _crownRushManager.ReportIntroduce();
            }
            
            // Everything is drawn once before subscribing. Later localization, tick and manager
            // events redraw the matching parts.
            SetLocalizations();
            _localizationManager.OnChange += SetLocalizations;
            SetData();
            SetTimer();
            _timer.ONE_SECOND_TICK += SetTimer;
            _crownRushManager.OnChange += SetData;
            _crownRushManager.OnChange += PlaySound;
        }
        
        /// <summary>
        /// Removes every subscription added in ShowStart. Clearing _characterSpawned lets the next
        /// showing spawn a fresh character.
        /// </summary>
        public override void HideEnd()
        {
            base.HideEnd();
            
            _timer.ONE_SECOND_TICK -= SetTimer;
            _crownRushManager.OnChange -= PlaySound;
            _crownRushManager.OnChange -= SetData;
            _localizationManager.OnChange -= SetLocalizations;
            _characterManager.Despawn();
            _characterSpawned = false;
        }
        
        /// <summary>
        /// Runs at show and on every manager change. It rewrites all texts, replays the character
        /// animation, restarts the progress animation from PreviousLevel to CurrentLevel, and
        /// reports that progress was shown.
        /// </summary>
        private void SetData()
        {
            Target.SetData(GetData);
            AnimateCharacter();
            Validate();
        }

        private void Validate()
        {
            Target.AnimateProgress(_crownRushManager.PreviousLevel, _crownRushManager.CurrentLevel);
            _crownRushManager.ReportVisualizeProgress();
        }

        private void AnimateCharacter()
        {
            if (!_characterSpawned)
            {
                // Spawns at local offset (0, -380, 0) inside the character container. The flag
                // keeps repeated change events from spawning again within one showing.
                _characterManager.Spawn(new Vector3(0, -380, 0), Target.CharacterContainer);
                _characterSpawned = true;
            }
            
            _characterManager.PlayAnimation(CharacterAnimationType.Idle2_promo);
        }

        /// <summary>
        /// Builds a new entity on each access. The timer text is the expiry timestamp minus the
        /// current UTC timestamp, formatted by TimeHelper.FormatTimer.
        /// </summary>
        private CrownRushEntity GetData => new CrownRushEntity()
        {
            TitleLabel = _localizationManager.Localize("CrownRushPopUpTitle"),
            DescriptionText = _localizationManager.Localize("CrownRushPopUpDescription"),
            TimerEnabled = _crownRushManager.IsActive,
            TimerText = TimeHelper.FormatTimer(_crownRushManager.ExpireTimeStamp - DateOptions.ConvertToTimestamp(TimeHelper.UtcNow())),
            ContinueButtonText = _localizationManager.Localize("Continue"),
        };

        private void SetTimer()
        {
            // Called every second to recompute the remaining time from the expiry timestamp.
            Target.TimerText = TimeHelper.FormatTimer(_crownRushManager.ExpireTimeStamp - DateOptions.ConvertToTimestamp(System.DateTime.UtcNow));
        }
        
        private void SetLocalizations()
        {
            Target.TitleLabel = _localizationManager.Localize("CrownRushPopUpTitle");
            Target.DescriptionText = _localizationManager.Localize("CrownRushPopUpDescription");
            Target.ContinueButtonText = _localizationManager.Localize("Continue");    
        }

        /// <summary>
        /// After Close, the handler works only from the copy made of Data before closing.
        /// </summary>
        private void OnContinueClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);
            
            var data = new CrownRushWindowData(Data);
            
            Close();
            
            // A running sequence is aborted and the handler stops. Any Sequence value passed below
            // is therefore null.
            if (data.Sequence != null)
            {
                data.RaiseOnSequenceAborted();
                return;
            }
            
            // More lives opens only when lives are out and not unlimited. It receives this
            // window's id and the copied data as its caller.
            if (_livesManager.IsNoLives && !_livesManager.IsUnlimitedLives)
            {
                agg.Open(WindowId.MORE_LIVES, new MoreLivesWindowData
                {
                    CallerWindowId = WindowId.CROWN_RUSH,
                    CallerWindowData = data,
                    Sequence = data.Sequence
                });
            }
            else
            {
                // The bridge is pointed at the player's current level before the level start
                // window opens.
                _match2Bridge.Match2SelectedIndex = _playerManager.Level;
                agg.Open(WindowId.LEVEL_START, new LevelStartWindowData
                {
                    Sequence = data.Sequence
                });
            }
        }

        private string CharacterSkin => _crownRushManager.CurrentLevel > ZERO_LEVEL ? DEFAULT : DEFAULT;
        
        /// <summary>
        /// Equal levels give the idle backpack animation, a rise gives win and a drop gives loose.
        /// </summary>
        private CharacterAnimationType AnimationType
        {
            get
            {
                if (_crownRushManager.CurrentLevel == _crownRushManager.PreviousLevel)
                {
                    return CharacterAnimationType.BackPackIdle;
                }
                
                return _crownRushManager.CurrentLevel > _crownRushManager.PreviousLevel 
                    ? CharacterAnimationType.BackPackWin 
                    : CharacterAnimationType.BackPackLoose;
            }
        }
        
        /// <summary>
        /// Runs on each manager change next to SetData.
        /// </summary>
        private void PlaySound()
        {
            if (_crownRushManager.CurrentLevel == _crownRushManager.PreviousLevel)
            {
                return;
            }

            // Going up plays the rush-up sound and going down the rush-down sound. An unchanged
            // level plays nothing.
            var soundId = _crownRushManager.CurrentLevel > _crownRushManager.PreviousLevel 
                ? AudioNames.JourneyRushUpSound 
                : AudioNames.JourneyRushDownSound;
            
            _soundManager.Play(soundId);
        }
        
        private float Delay => _crownRushManager.CurrentLevel != _crownRushManager.PreviousLevel ? DELAY : 0f;
        
        /// <summary>
        /// Only an icon-click close aborts the sequence here. Continue calls Close() with the
        /// default false, so it does not.
        /// </summary>
        protected override void Close(bool byIconClick = false)
        {
            if (Data != null && byIconClick)
            {
                Data.RaiseOnSequenceAborted();
            }
            
            base.Close(byIconClick);
        }
    }
}
