/*
 * Fills the level targets panel. Up to four target views each get a child mediator and are shown,
 * and the rest are hidden. The title shows the level number in the current language and is
 * refreshed whenever the localization manager raises OnChange.
 */
using System.Collections.Generic;
using MVC.Mediator;
using MVC.Unity;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    public class LevelTargetsMediator: BaseMediatorWithData<LevelTargetsView, LevelTargetsVO>
    {
        [Injection.Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager = default;
        
        [Injection.Inject] 
        private ITBLocalizationManager _tbLocalizationManager = default;
        
        [Injection.Inject] 
        private Injection.IInjector _injector = default;

        private List<IMediator> _goalsMediators;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            _tbLocalizationManager.OnChange += UpdateLocales;
            FillTargets();
            UpdateLocales();
        }

        private void FillTargets()
        {
            _goalsMediators = new List<IMediator>();
            
            // Exactly four slots are walked, so TargetElementViews needs at least four entries and
            // targets past the fourth are not shown. With two targets, slots 0 and 1 are shown and
            // slots 2 and 3 are hidden.
            for (int i = 0; i < 4; i++)
            {
                if (i < Data.Targets.Count)
                {
                    var mediator = new TargetElementMediator();
                    _injector.Inject(mediator);
                    mediator.Data = Data.Targets[i];
                    mediator.Mediate(Target.TargetElementViews[i]);
                    _goalsMediators.Add(mediator);
                    Target.TargetElementViews[i].gameObject.SetActive(true);
                }
                else
                {
                    Target.TargetElementViews[i].gameObject.SetActive(false);
                }
                
            }
        }
        
        
        
        private void UpdateLocales()
        {
            // The localized format gets the level as its argument; a format like "Level {0}" with
            // Level 7 gives "Level 7".
            Target.SetTitle(string.Format(_tbLocalizationManager.Localize("LevelNumberFormat"), Data.Level));
        }
        
        private void TargetLoadComplete(PrefabResult result)
        {
        }

        public override void UnMediate()
        {
            foreach (var mediator in _goalsMediators)
            {
                mediator.UnMediate();
            }

            base.UnMediate();
            // Detaching stops a later language change from writing to a view that this mediator no
            // longer drives.
            _tbLocalizationManager.OnChange -= UpdateLocales;
        }
    }
}
