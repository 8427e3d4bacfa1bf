/*
 * Controls the cheat panel. On Mediate it records one view-type-to-mediator-type binding per debug
 * sub-panel, then creates, injects and mediates one sub-mediator for each binding against the
 * sub-view of that type. The toggle button flips the panel and the map animation flag and reopens
 * the last chosen sub-panel, whose index is kept in PlayerPrefs. Choosing a dropdown entry hides
 * the visible sub-panels and shows the one bound to that entry's view type.
 */
namespace Traveling.UI.Map.Cheats
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public sealed class DebugPanelMediator : Base.UI.BaseHudMediator<DebugPanelView>
    {
        [Injection.Inject] private Traveling.Managers.Map.IMapAnimationManager _mapAnimationManager;
        [Injection.Inject] private Injection.IInjector _injector;

        /// <summary>
        /// PlayerPrefs key under which the last selected sub-panel index is saved.
        /// </summary>
        private static string LAST_INDEX_KEY = "DebugPanelLastIndex";

        private bool _isActive;

        /// <summary>
        /// Maps a sub-view type to the mediator type that drives it. Binding the same view again
        /// replaces its mediator.
        /// </summary>
        private readonly Dictionary<Type, Type> _bindings = new Dictionary<Type, Type>();
        private readonly List<DebugSubPanelMediator> _subPanelMediators = new List<DebugSubPanelMediator>();

        public override void Mediate(object value)
        {
            Target = value as DebugPanelView;
            Target.OnActivityButtonClicked += OnChangeActivity;
            Target.OnActivePanelChanged += OnActivePanelChanged;

            Bind<PromoPackDebugView, PromoPackDebugMediator>();
            Bind<MapProgressDebugView, MapProgressDebugMediator>();
            Bind<Windows.InputServiceDebugView, Windows.InputServiceDebugMediator>();
            Bind<ClanSystemDebugView, ClanSystemDebugMediator>();
            Bind<DorbeRo.Traveling.WheelOfFortune.WheelOfFortuneDebugView,
                DorbeRo.Traveling.WheelOfFortune.WheelOfFortuneDebugMediator>();

            MediateSubPanels();
        }

        public override void UnMediate()
        {
            Target.OnActivityButtonClicked -= OnChangeActivity;
            Target.OnActivePanelChanged -= OnActivePanelChanged;
            UnMediateSubPanels();
        }

        /// <summary>
        /// Hiding the panel also hides any sub-panel that is still visible.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            foreach (var subPanelMediator in _subPanelMediators)
            {
                if (subPanelMediator.IsVisible)
                {
                    subPanelMediator.Hide();
                }
            }
        }

        private void OnActivePanelChanged(int index)
        {
            PlayerPrefs.SetInt(LAST_INDEX_KEY, index);
            foreach (var subPanelMediator in _subPanelMediators)
            {
                if (subPanelMediator.IsVisible)
                {
                    subPanelMediator.Hide();
                }
            }

            // The index must point to a sub-view whose exact runtime type is bound, otherwise the
            // dictionary lookup throws. The mediator is then found by its exact type.
            var mediatorType = _bindings[Target.SubViews[index].GetType()];
            var mediator = _subPanelMediators.Find(m => m.GetType() == mediatorType);
            mediator.Show();
        }

        private void OnChangeActivity()
        {
            _isActive = !_isActive;
            // The map animation flag follows the panel's active state.
            _mapAnimationManager.IsAnimating = _isActive;

            // An out-of-range saved index falls back to 0. For example, a stored 5 with three
            // sub-views becomes 0.
            var lastIndex = PlayerPrefs.GetInt(LAST_INDEX_KEY, 0);
            if (lastIndex < 0 || lastIndex >= Target.SubViews.Count)
            {
                lastIndex = 0;
            }
            OnActivePanelChanged(lastIndex);
            // Keeps the dropdown in step with the panel that was just shown.
            Target.DropdownMenuIndex = lastIndex;

            if (_isActive)
            {
                Target.ShowCheatPanel();
            }
            else
            {
                Target.HideCheatPanel();
            }
        }

        private void Bind<TView, TMediator>()
            where TView : DebugSubPanelView
            where TMediator : DebugSubPanelMediator
        {
            var viewType = typeof(TView);
            var mediatorType = typeof(TMediator);

            if (_bindings.ContainsKey(viewType))
            {
                _bindings[viewType] = mediatorType;
            }
            else
            {
                _bindings.Add(viewType, mediatorType);
            }
        }

        /// <summary>
        /// Each view is found by exact type, so subclasses do not match. Sub-mediators are created
        /// in the dictionary's enumeration order and injected before they are mediated.
        /// </summary>
        private void MediateSubPanels()
        {
            foreach (var binding in _bindings)
            {
                var view = Target.SubViews.Find(v => v.GetType() == binding.Key);
                var mediator = (DebugSubPanelMediator) Activator.CreateInstance(binding.Value);
                _injector.Inject(mediator);
                mediator.Mediate(view);
                _subPanelMediators.Add(mediator);
            }
        }

        /// <summary>
        /// Each sub-mediator is unmediated and its type unmapped from the injector. The list is
        /// then cleared, so a later Mediate starts empty.
        /// </summary>
        private void UnMediateSubPanels()
        {
            foreach (var mediator in _subPanelMediators)
            {
                mediator.UnMediate();
                _injector.Unmap(mediator.GetType());
            }

            _subPanelMediators.Clear();
        }
    }
}
