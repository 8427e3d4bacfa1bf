/*
 * Fills the level-targets panel. Mediate subscribes to language changes, requests the target and
 * lives-icon prefabs, and sets the title at once. Each prefab load completes through its own
 * callback, which either builds the target children or adds the lives icon to the view. UnMediate
 * tears down the child mediators first, then the base, then the language subscription.
 */
using System.Collections.Generic;
using MVC.Mediator;
using MVC.Unity;
using Injection;
using Traveling.Core;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.UI.Windows;
using DorbeRo.VO;

namespace DorbeRo.Traveling.HillClimb.Windows
{
    public class HillClimbLevelTargetsMediator : BaseMediatorWithData<HillClimbLevelTargetsView, LevelTargetsVO>
    {
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;

        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        private List<IMediator> _goalsMediators;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            _tbLocalizationManager.OnChange += UpdateLocales;
            _loadPrefabHelpManager.LoadPrefab("ITEM - TARGET", TargetLoadComplete);
            _loadPrefabHelpManager.LoadPrefab("IMAGE - HILLCLIMBLIVES", LivesIconLoadComplete);
            UpdateLocales();
        }

        private void UpdateLocales()
        {
            // The localized format receives the level number, so with a format of "Level {0}" and
            // Data.Level 7 the title reads "Level 7".
            Target.SetTitle(string.Format(
                _tbLocalizationManager.Localize("LevelNumberFormat", LocalesCategory.Default),
                Data.Level));
        }

        private void TargetLoadComplete(PrefabResult result)
        {
            _goalsMediators = new List<IMediator>();
            foreach (var targetElementDataVo in Data.Targets)
            {
                var mediator = _loadPrefabHelpManager.InitView<TargetElementMediator, TargetElementView,
                    TargetElementDataVO>(result, Target.AddToPanel, null, targetElementDataVo);
                _goalsMediators.Add(mediator);
            }
        }

        private void LivesIconLoadComplete(PrefabResult result)
        {
            var element = result.Instantiate();
            Target.AddLivesIcon(element);
        }

        public override void UnMediate()
        {
            // The list stays null until the target prefab has loaded, so a window closed before
            // then has no children to tear down.
            if (_goalsMediators != null)
                foreach (IMediator mediator in _goalsMediators) mediator.UnMediate();
            base.UnMediate();
            _tbLocalizationManager.OnChange -= UpdateLocales;
        }
    }
}
