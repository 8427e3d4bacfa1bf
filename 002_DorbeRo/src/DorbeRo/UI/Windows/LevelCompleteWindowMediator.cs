/*
 * Runs the level-complete popup. It subscribes to locale changes and to the view's Next signal,
 * then loads the body prefab asynchronously; players at level 2 or higher also get an invite
 * footer. It fills the texts from the last level's result. When the body arrives, it is attached
 * to the view, the character is spawned inside it playing the win animation, and the stars earned
 * in this try are shown. Pressing Next reports tutorial analytics and hands control to the match
 * manager to finish the level. UnMediate reverses the subscriptions.
 */
using Base.Managers;
using Injection;
using MVC.Unity;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Enums;
using Debug = UnityEngine.Debug;
using BaseProject.Assets.Scripts.Base.UI.Components.Services.Social;
using Match2.Managers;

namespace DorbeRo.UI.Windows
{
    public class LevelCompleteWindowMediator : BaseWindowMediator<LevelCompleteWindowView, WindowData>
    {
        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private ICharacterManager _characterManager;
        [Inject]
        private ILastLevelResultManager _lastLevelResultManager;
        [Inject]
        private ISoundManager _soundManager;
        [Inject]
        private IPlayerManager _playerManager;
        [Inject]
        private ISocialService _socialService;
        [Inject]
        private Match2Manager _match2Manager;
        [Inject]
        private TutorialAnalyticsManager _tutorialAnalyticsManager;
        private FriendsTopScoresMediator _friendsTopScoresMediator;
        private bool _isDisposeMatch2;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            _tbLocalizationManager.OnChange += UpdateLocales;
            Target.NextClickedSignal += OnNextClick;
            _loadPrefabHelpManager.LoadPrefab("LEVELCOMPLETED - POPUP", BodyLoadComplete);
            // Level 1 players get no footer, so the friends mediator and the view's Footer stay
            // null; UnMediate checks both before using them.
            if (_playerManager.Level >= 2)
            {
                _loadPrefabHelpManager.LoadPrefab("BOTTOMPANEL - INVITE", FooterLoadComplete);
            }
            // This call runs before the body has loaded, and the view's text setters skip while no
            // body is set. The second call in BodyLoadComplete is what fills the texts in.
            UpdateLocales();
        }

        public override void ShowStart()
        {
            base.ShowStart();
            _soundManager.Play(AudioNames.LevelCompleteSound, 0.5f);
        }

        public override void HideEnd()
        {
            base.HideEnd();
            // Despawning here pairs with the Spawn in BodyLoadComplete and waits until the hide
            // has finished.
            _characterManager.Despawn();
        }


        private void OnConnectClick()
        {
            _socialService.ProcessFBButton(agg.CurrentPopupId);
        }

        private void FooterLoadComplete(PrefabResult result)
        {
            _friendsTopScoresMediator = _loadPrefabHelpManager.InitView<FriendsTopScoresMediator, FriendsTopScoresView>(result, Target.AddFooter, Target.SetFooter);
            Target.Footer.FacebookButtonView.CLICK += OnConnectClick;
        }

        private void BodyLoadComplete(PrefabResult result)
        {
            _loadPrefabHelpManager.InitView<LevelCompleteBodyView>(result, Target.AddBody, Target.SetBody);
            // The character is placed at y = -380 inside the body's character container. This
            // needs the body to be set, because GetCharacterContainer reads it without a check.
            _characterManager.Spawn(new Vector3(0f, -380f, 0f), Target.GetCharacterContainer());
            _characterManager.PlayAnimation(CharacterAnimationType.LevelWin);
            UpdateLocales();
            Target.EnableStart(_lastLevelResultManager.StarsInThisTry);
        }

        private void OnNextClick()
        {
            // Unsubscribing first keeps a second tap on Next from calling Finish twice.
            Target.NextClickedSignal -= OnNextClick;
            _tutorialAnalyticsManager.TryReportPopUpTutorialState(AnalyticsTutorialState.PopUpTypeTutorial.LevelComplete);
            _match2Manager.Finish(WindowId.LEVEL_COMPLETE);
        }

        private void UpdateLocales()
        {
            Target.SetBodyText(_tbLocalizationManager.Localize("LevelRewardPopUpScoresMessage"));
            Target.SetScoreText(_lastLevelResultManager.Score.ToString());
            Target.SetNextText(_tbLocalizationManager.Localize("Next"));
        }

        /// <summary>
        /// The body is empty, so a back or escape request leaves this popup open and the player
        /// proceeds through Next.
        /// </summary>
        public override void Back(bool byEscapeClick = false)
        {
        }

        public override void UnMediate()
        {
            base.UnMediate();
            _tbLocalizationManager.OnChange -= UpdateLocales;
            Target.NextClickedSignal -= OnNextClick;
            if (_friendsTopScoresMediator != null)
            {
                _friendsTopScoresMediator.UnMediate();
            }
            if (Target.Footer != null)
            {
                Target.Footer.FacebookButtonView.CLICK -= OnConnectClick;
            }
        }
    }
}
