/*
 * Shows the level goals briefly before play. Mediate loads the target item prefab and records the
 * start time, and the load callback creates one target element for each goal of the current level.
 * Once the show animation has ended, each timer tick checks whether to close. Any touch, a
 * released left mouse button, or two seconds since Mediate closes the window.
 */
using System.Collections.Generic;
using System.Threading;
using ITimer = Managers.ITimer;
using Base.Managers;
using Injection;
using Managers;
using MVC.Mediator;
using MVC.Unity;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Managers;
using UnityEngine.UI;
using DorbeRo.VO;
using Match2;

namespace DorbeRo.UI.Windows
{
    public class LevelGoalWindowMediator : BaseWindowMediator<LevelGoalWindowView, WindowData>
    {
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private ITBLocalizationManager _localizationManager;
        [Inject]
        private IMatch2Bridge _match2Bridge;
        [Inject]
        private ITimer _timer;

        private List<IMediator> _goalsMediators;
        private float _startTime;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            _loadPrefabHelpManager.LoadPrefab("ITEM - TARGET", TargetLoadComplete);
            _startTime = Time.time;
        }

        public override void ShowEnd()
        {
            base.ShowEnd();
            // Subscribing only after the show animation ends means input during the animation
            // cannot close the window.
            _timer.TICK += OnTick;
        }

        protected override void UpdateLocales()
        {
            Target.GoalsText = _localizationManager.Localize("Goals");
        }

        private void OnTick()
        {
            // Example: with Mediate at Time.time 10.0 and no input, a tick at 11.9 keeps the
            // window open and a tick at 12.0 closes it.
            if (Input.touchCount > 0 || Input.GetMouseButtonUp(0) || Time.time - _startTime >= 2f)
            {
                _timer.TICK -= OnTick;
                Close();
            }
        }

        private void TargetLoadComplete(PrefabResult result)
        {
            LevelTargetsVO data = new LevelTargetsVO();
            _goalsMediators = new List<IMediator>();
            foreach (LevelGoalInfo goal in _match2Bridge.GoalsLevel)
            {
                TargetElementDataVO targetElementDataVO = new TargetElementDataVO();
                targetElementDataVO.IsDone = false;
                targetElementDataVO.GoalVO = goal;
                // Shows the level's full target count, unlike the quit and retry windows, which
                // show the remaining CountGoal.
                targetElementDataVO.DisplayCount = goal.TargetGoal;
                data.Targets.Add(targetElementDataVO);
                // Every element is instantiated from the same loaded prefab result and parented
                // through the view's AddTargetElement.
                TargetElementMediator mediator =
                    _loadPrefabHelpManager.InitView<TargetElementMediator, TargetElementView, TargetElementDataVO>(result,
                        null, Target.AddTargetElement, targetElementDataVO);
                _goalsMediators.Add(mediator);
            }
        }

        public override void UnMediate()
        {
            if (_goalsMediators != null)
            {
                foreach (IMediator mediator in _goalsMediators)
                {
                    mediator.UnMediate();
                }
            }

            // Detaches the tick in case the window is torn down before OnTick has closed it.
            _timer.TICK -= OnTick;
            base.UnMediate();
        }
    }
}
