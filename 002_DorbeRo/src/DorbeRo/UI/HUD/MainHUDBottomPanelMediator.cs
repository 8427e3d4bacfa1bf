/*
 * Fills the main HUD bottom bar with a team button and a play button. Each comes from a prefab
 * that may load asynchronously, and each gets its own injected mediator and UI link key. Show,
 * Hide and UnMediate pass through to whichever child mediators exist.
 */
using Base.Managers;
using Base.UI;
using Injection;
using MVC.Unity;
using System;
using Traveling;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Managers;

namespace DorbeRo.UI.HUD
{
    public class MainHUDBottomPanelMediator : BaseHudMediator<MainHUDBottomPanelView>
    {
        [Inject]
        private PrefabManager _prefabManager;
        [Inject]
        private IInjector _injector;
        [Inject]
        private UILinkStorageManager _uiLinkStorageManager;

        private TeamPanelMediator _teamPanelMediator;
        private PlayPanelMediator _playPanelMediatorMediator;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            // Team is requested first. When a prefab loads later, its setup runs after Mediate has
            // returned, so either child mediator can still be null for a while.
            LoadPrefab("BUTTON - TEAM", InitTeamView);
            LoadPrefab("BUTTON - PLAY", InitPlayView);
        }

        public override void UnMediate()
        {
            base.UnMediate();
            // The null checks cover prefabs whose load has not completed; only children that were
            // created are unmediated.
            if(_playPanelMediatorMediator != null)
                _playPanelMediatorMediator.UnMediate();
            if (_teamPanelMediator != null)
                _teamPanelMediator.UnMediate();
        }

        /// <summary>
        /// Shows the bar's animation, then the team and play sub-panels if their prefabs have
        /// loaded.
        /// </summary>
        public override void Show()
        {
            base.Show();

            Target.Show();

            if (_teamPanelMediator != null)
                _teamPanelMediator.Show();

            if (_playPanelMediatorMediator != null)
                _playPanelMediatorMediator.Show();
        }

        public override void Hide()
        {
            base.Hide();

            Target.Hide();

            if (_teamPanelMediator != null)
                _teamPanelMediator.Hide();

            if (_playPanelMediatorMediator != null)
                _playPanelMediatorMediator.Hide();
        }

        /// <summary>
        /// Builds the team button. The instance is parented into the view before its mediator is
        /// made. The mediator is injected before Mediate, and the view is linked under its UI key
        /// last.
        /// </summary>
        private void InitTeamView(PrefabResult result)
        {
            GameObject teamGo = result.Instantiate();

            Target.AddTeam(teamGo);
            TeamPanelView teamView = teamGo.GetComponent<TeamPanelView>();
            _teamPanelMediator = new TeamPanelMediator();
            _injector.Inject(_teamPanelMediator);
            _teamPanelMediator.Mediate(teamView);

            _uiLinkStorageManager.Link(UILinkKey.BaseHudBottomPanel_Team, teamView);
        }

        /// <summary>
        /// Same sequence as the team button, using the play container, play view and play link key.
        /// </summary>
        private void InitPlayView(PrefabResult result)
        {
            GameObject playGO = result.Instantiate();

            Target.AddPlay(playGO);
            PlayPanelView playView = playGO.GetComponent<PlayPanelView>();
            _playPanelMediatorMediator = new PlayPanelMediator();
            _injector.Inject(_playPanelMediatorMediator);
            _playPanelMediatorMediator.Mediate(playView);

            _uiLinkStorageManager.Link(UILinkKey.BaseHudBottomPanel_Play, playView);
        }

        /// <summary>
        /// A result that is already complete runs the callback synchronously within this call.
        /// Otherwise the callback is attached to COMPLETE and runs when loading finishes.
        /// </summary>
        private void LoadPrefab(string prefabName, Action<PrefabResult> callback)
        {
            PrefabResult res = _prefabManager.Get(prefabName, false, PrefabPriority.Normal);
            if (res.IsCompleted)
                callback.Invoke(res);
            else
                res.COMPLETE += callback;
        }
    }
}
