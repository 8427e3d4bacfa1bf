/*
 * Drives the HUD star chest. It shows star progress toward the next chest and marks the chest
 * ready once enough stars are collected. On click it either opens the star chest window or opens
 * the chest and shows its rewards. Click and localization subscriptions last from Mediate to
 * UnMediate, while star changes are handled only between Show and Hide. Opening a chest tells the
 * star chest manager first and then queues a server report with the same rewards.
 */
namespace DorbeRo.UI.HUD
{
    using System.Collections.Generic;
    using TaskRequests = global::Traveling.Tasks.ServerRequests;
    using Base.UI;
    using global::Traveling.VO;
    using VO;
    using Base.Managers;
    using Managers;
    using Analytic;
    using Injection;
    using UnityEngine;

    public class StarChestPanelMediator : BaseHudMediator<StarChestPanelView>
    {
        #region Injections
        
        [Inject]
        protected IWindowsManager _windowsManager;

        [Inject]
        private IStarChestManager _starChestManager;

        [Inject]
        private IPlayerManager _playerManager;

        [Inject]
        private Tasks.ITaskScheduler _taskScheduler;

        [Injection.Inject]
        private Injection.IInjector _injector;

        [Inject]
        private ISoundManager _soundManager;

        [Inject]
        private IAnalyticManager _analyticManager;

        [Inject]
        private IPlayerPrefsManager _playerPrefsManager;

        [Inject]
        private ITBLocalizationManager _tbLocalization;

        [Inject]
        private IGameManager _gameManager;

        [Inject]
        private IMainStateFlowManager _mainStateFlowManager;

        [Inject]
        private IMapTutorialManager _mapTutorialManager;

        #endregion

        #region Public Implementation

        public override void Mediate(object value)
        {
            base.Mediate(value);

            Target.Click += OnClick;
            _tbLocalization.OnChange += UpdateLocales;

            // Called once here so the button text is set before any language change arrives.
            UpdateLocales();
        }

        public override void UnMediate()
        {
            base.UnMediate();

            Target.Click -= OnClick;
            _tbLocalization.OnChange -= UpdateLocales;
        }

        public override void Show()
        {
            base.Show();

            // Subscribed only while shown, so star changes made while hidden produce no sound or
            // punch; SetValues catches up on the next Show.
            _starChestManager.OnChange += AchieveStar;

            SetValues();
        }

        public override void Hide()
        {
            base.Hide();

            _starChestManager.OnChange -= AchieveStar;
        }

        #endregion

        #region Private Implementation

        private void SetValues()
        {
            // Example: 7 total, 2 spent and 5 needed gives "5/5", a slider value of 1 and a ready
            // chest. With 3 of 5 stars the text is "3/5" and the slider is 0.6.
            Target.SliderText = $"{Stars}/{NeedStars}";
            Target.SliderValue = SliderValue;
            Target.ShowShineffect = ReadyToOpen;
            Target.ShowProgress = !ReadyToOpen;
            Target.ShowOpenButton = ReadyToOpen;
           
            if (ReadyToOpen)
            {
                Target.Open();

                // The readiness analytic is sent once per ready chest; the flag is cleared again
                // when the chest is opened in OnClick.
                if (_playerPrefsManager.StarChestAnalyticSended)
                {
                    return;
                }

                _analyticManager.StarChestReady();
                _playerPrefsManager.StarChestAnalyticSended = true;
            }
            else
            {
                Target.Close();
            }
        }

        /// <summary>
        /// Values are refreshed before the punch, so the new count is already on screen when the
        /// animation plays.
        /// </summary>
        private void AchieveStar()
        {
            _soundManager.Play(Enums.AudioNames.StarCollectedSound);

            SetValues();
            Target.AchieveStar();
        }

        private void OnClick()
        {
            // While busy, a click is still accepted, but only in the CheckTutorials flow state
            // while the StarChest or StarChestOpen tutorial is current.
            if (_gameManager.StateIsBusy)
            {
                if (_mainStateFlowManager.State != MainFlowStates.CheckTutorials)
                    return;

                if (_mapTutorialManager.GetCurrentTutorial() != TutorialIDS.StarChest &&
                    _mapTutorialManager.GetCurrentTutorial() != TutorialIDS.StarChestOpen)
                {
                    return;
                }
            }

            _soundManager.Play(Enums.AudioNames.TapButtonSound);

            if (ReadyToOpen == false)
            {
                _windowsManager.Open(WindowId.STAR_CHEST);
            }
            else
            {
                // Cleared so the analytic fires again for the next chest once it becomes ready.
                _playerPrefsManager.StarChestAnalyticSended = false;
                // Rewards is read once, before OnOpenStarChest moves on to the next chest, so the
                // window shows the same list that is reported.
                var rewards = Rewards;
                RewardsCallBack(rewards);

                var data = new Windows.RewardsWindowData()
                {
                    Type = Enums.ChestType.Star,
                    Rewards = rewards
                };

                _windowsManager.Open(WindowId.REWARDS, data);
            }
        }

        /// <summary>
        /// The manager is told the chest is opened before the report task is queued. The task
        /// carries the list read in OnClick.
        /// </summary>
        private void RewardsCallBack(List<RewardItem> rewards)
        {
            _starChestManager.OnOpenStarChest();
            _taskScheduler.QueueTask(new TaskRequests.ReportStarChestOpenRequestTask(_injector, rewards));
        }

        /// <summary>
        /// Stars still available: those collected minus those already spent.
        /// </summary>
        private int Stars => _starChestManager.TotalStars - _starChestManager.SpendStars;
        private int NeedStars => _starChestManager.NeedStars;

        private bool ReadyToOpen => Stars >= NeedStars;

        /// <summary>
        /// A NeedStars of 0 gives 0 instead of dividing by zero; such a chest still counts as ready
        /// whenever Stars is not negative.
        /// </summary>
        private float SliderValue => NeedStars != 0 ? (float) Stars / NeedStars : 0f;

        private bool IsStartLevel => _playerManager.Level == 0;

        /// <summary>
        /// Returns a fresh copy of the current chest's rewards, or an empty list when there is no
        /// current chest, so callers never get null.
        /// </summary>
        private List<RewardItem> Rewards
        {
            get
            {
                var vo = _starChestManager.CurrentStarChest;
                return vo != null ? new List<RewardItem>(vo.Rewards) : new List<RewardItem>();
            }
        }

        private void UpdateLocales()
        {
            Target.OpenButtonText = _tbLocalization.Localize("Open", LocalesCategory.Default);
        }
        #endregion
    }
}
