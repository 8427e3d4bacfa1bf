/*
 * Keeps the hill-climb lives panel up to date: the lives count, and either a countdown to the next
 * life or a full-lives text. Any change to localization, lives or the lives timer re-renders the
 * whole panel. The lives icon, which carries the count text, is loaded as a prefab after Mediate.
 * A click plays a tap sound and opens the window for more lives.
 */
using Base.Managers;
using Base.UI;
using Managers;
using MVC.Unity;
using Traveling.HillClimb;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Utils.Time;
using Injection;
using DorbeRo.Enums;

namespace DorbeRo.UI.HUD.Lives
{
    public class HillClimbLivesPanelMediator : BaseHudMediator<HillClimbLivesPanelView>
    {
        [Inject]
        private IHillClimbLivesManager _hillClimbLivesManager;
        [Inject]
        private ITBLocalizationManager _localizationManager;
        [Inject]
        private IWindowsManager _windowsManager;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        
        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.ClickedSignal += OnLifePanelClick;
            _localizationManager.OnChange += UpdateView;
            _hillClimbLivesManager.OnChange += UpdateView;
            _hillClimbLivesManager.OnTimerChange += UpdateView;
            // Until this load finishes the view has no count text, so earlier UpdateView calls set
            // only the timer.
            _loadPrefabHelpManager.LoadPrefab("IMAGE - HILLCLIMBLIVES", OnLiveIconLoaded);
        }

        private void OnLiveIconLoaded(PrefabResult result)
        {
            Target.SetLivesIcon(result);
            // Renders at once so the freshly created count text does not stay empty until the next
            // change event.
            UpdateView();       
        }

        public override void UnMediate()
        {
            base.UnMediate();
            Target.ClickedSignal -= OnLifePanelClick;
            _localizationManager.OnChange -= UpdateView;
            _hillClimbLivesManager.OnChange -= UpdateView;
            _hillClimbLivesManager.OnTimerChange -= UpdateView;
        }
        
        private void OnLifePanelClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound);
            _windowsManager.Open(WindowId.MORE_HILL_CLIMB_LIVES);
        }

        private void UpdateView()
        {
            Target.SetLivesCountText(_hillClimbLivesManager.LivesCount.ToString());
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            // With full lives it shows the localized full-lives text. Otherwise it shows the
            // formatted time left until a new life.
            string timerText = _hillClimbLivesManager.IsFullLives()
                ? _localizationManager.Localize("NoMoreLivesPopUpFullText")
                : TimeFormatter.ToTimeString(_hillClimbLivesManager.ReceiveNewLifeTimeLeft);
            Target.SetTimerText(timerText);
        }
    }
}
