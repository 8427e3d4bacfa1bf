/*
 * Base class for the tutorial's step actions. It pulls in the shared tutorial, window,
 * localization, sprite and UI-link services by injection. It also keeps its own record of each
 * child passed to AddAction and each action passed to AddNewQueue. Both methods call the
 * ActionBase versions first, so these records only mirror what the base class was given. Dispose
 * runs the base disposal, then uses the records to dispose of children and finally empties them.
 */
using System.Collections.Generic;
using CustomDebugLogger;
using Injection;
using MVC;
using MVC.Managers;
using Traveling.Managers.Tutorials;
using UnityEngine;
using DorbeRo.Managers;

namespace DorbeRo.Tutorial
{
    public abstract class TutorialAction : ActionBase
    {
        [Inject] 
        protected ITutorialCleanupManager _tutorialCleanupManager;

        [Inject]
        protected IGameTutorialManager _gameTutorialManager;

        [Inject]
        protected IMapTutorialManager _mapTutorialManager;

        [Inject]
        protected Base.Managers.IWindowsManager _windowsManager;

        [Inject]
        protected Base.Managers.ILocalizationManager _localizationManager;

        [Inject]
        protected Base.Managers.ISpriteManager _spriteManager;

        [Inject]
        protected Base.Managers.UILinkStorageManager _uiLinkStorageManager;

        [Inject]
        protected IInject _inject;

        /// <summary>
        /// Children added through AddAction, kept in the order they were added; Dispose skips the
        /// ones already complete.
        /// </summary>
        private readonly Queue<ActionBase> _actions;
        private readonly List<ActionBase> _newActions;

        protected TutorialAction()
        {
            _actions = new Queue<ActionBase>();
            _newActions = new List<ActionBase>();
        }

        public override void Dispose()
        {
            base.Dispose();

            foreach (ActionBase action in _actions)
            {
                if (action.IsComplete)
                    continue;
                // Tutorial children whose injected _inject field is still null are skipped, so
                // Dispose only reaches children that received their dependencies.
                if (action is TutorialAction && (action as TutorialAction)._inject == null)
                    continue;
                action.Dispose();
            }

            // Unlike _actions, every action in _newActions is disposed, whatever its completion
            // state.
            foreach (ActionBase action in _newActions)
            {
                action.Dispose();
            }

            _actions.Clear();
            _newActions.Clear();
        }

        public void AddAction(ActionBase child)
        {
            base.AddAction(child);

            // A non-tutorial child is still queued; this check only logs a warning.
            if (child is TutorialAction == false)
                DebugLogger.W("Try to add not tutorial action " + child);

            _actions.Enqueue(child);
        }

        public void AddNewQueue(ActionBase action)
        {
            base.AddNewQueue(action);
            _newActions.Add(action);
        }

        protected override void SuccessCompleteHandler()
        {
            base.SuccessCompleteHandler();
        }

        protected override void CancelCompleteHandler()
        {
            base.CancelCompleteHandler();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
