/*
 * Runs the in-level quit confirmation. It wires the view's close, play and quit signals and loads
 * two prefabs. The header shows the level number, the goals, the lives and the close button; the
 * body shows the idle character and localized button texts. Play and the close icon both just
 * close the window. Quit first asks the base mediator's TryQuit; if that allows it, the window
 * closes and the level is reported as lost by quitting. UnMediate hides any hint notification and
 * releases the signals and the header's mediator.
 */
using Base.Managers;
using Injection;
using MVC.Unity;
using UnityEngine;
using DorbeRo.Hint;
using DorbeRo.Managers;
using DorbeRo.VO;
using Match2.Managers;

namespace DorbeRo.UI.Windows
{
    public class LevelQuitWindowMediator : LoseWarningBaseWindowMediator<LevelQuitWindowView, WindowData>
    {
        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;
        [Inject]
        private ILoadPrefabHelpManager _loadPrefabHelpManager;
        [Inject]
        private ICharacterManager _characterManager;
        [Inject]
        private ILivesManager _livesManager;
        [Inject]
        private IMatch2Bridge _match2Bridge;
        [Inject]
        private IHintManager _hintManager;
        [Inject]
        private Match2Manager _match2Manager;
        LevelTargetsMediator _levelTargetsMediator;

        public override void Mediate(object value)
        {
            base.Mediate(value);
            Target.CloseClickedSignal += CloseByIconClick;
            Target.PlayClickedSignal += OnPlayClick;
            Target.QuitClickedSignal += OnQuitClick;
            _loadPrefabHelpManager.LoadPrefab("TOPPANEL - WINDOWNAME", HeadLoadComplete);
            _loadPrefabHelpManager.LoadPrefab("LEVELQUIT - POPUP", BodyLoadComplete);
        }

        public override void HideEnd()
        {
            base.HideEnd();
            _characterManager.Despawn();
        }

        private void HeadLoadComplete(PrefabResult result)
        {
            LevelTargetsVO data = new LevelTargetsVO();
            // The selected index is shifted by a shared constant to give the level number the
            // player sees.
            data.Level = _match2Bridge.Match2SelectedIndex + Constants.CommonConstants.CURRENT_LEVEL_TO_VISIBLE_LEVEL;
            foreach (var goal in _match2Bridge.GoalsLevel)
            {
                var targetElementDataVO = new TargetElementDataVO();
                targetElementDataVO.IsDone = false;
                targetElementDataVO.GoalVO = goal;
                // This replaces the false set just above: a goal with CountGoal 0 or less is
                // marked done. For example, 0 gives done with count 0, while 3 gives not done with
                // count 3.
                targetElementDataVO.IsDone = goal.CountGoal <= 0;
                targetElementDataVO.DisplayCount = goal.CountGoal;
                data.Targets.Add(targetElementDataVO);
            }

            _levelTargetsMediator =
                _loadPrefabHelpManager.InitView<LevelTargetsMediator, LevelTargetsView, LevelTargetsVO>(result, Target.AddHead, Target.SetHead, data);
            // Runs after InitView returns and relies on the head having been set through
            // Target.SetHead, since the view's head setters do not check for it.
            UpdateHead();
        }

        private void UpdateHead()
        {
            Target.SetCloseButtonActive(true);
            Target.SetLivesText(_livesManager.LivesCount.ToString(), _livesManager.IsUnlimitedLives);
            UpdateLocales();
        }

        private void BodyLoadComplete(PrefabResult result)
        {
            _loadPrefabHelpManager.InitView<LevelQuitBodyView>(result, Target.AddBody, Target.SetBody);
            _characterManager.Spawn(new Vector3(0f, -380f, 0f), Target.GetCharacterContainer());
            _characterManager.PlayAnimation(CharacterAnimationType.Idle);
            // Locales are applied after both loads because the loads can finish in either order,
            // and the view skips body texts until a body is set.
            UpdateLocales();
        }

        private void OnPlayClick()
        {
            CloseByIconClick();
        }

        private void OnQuitClick()
        {
            // When TryQuit refuses, the window stays open and the level is not lost.
            if (!TryQuit())
            {
                return;
            }

            CloseByIconClick();
            _match2Manager.LoseLevel(LevelEndResult.Quit);
        }

        protected override void UpdateLocales()
        {
            Target.SetQuitText(_tbLocalizationManager.Localize("LevelExitPopUpButtonQuit"));
            Target.SetPlayText(_tbLocalizationManager.Localize("LevelExitPopUpButtonPlayOn"));
            Target.SetBodyText(_tbLocalizationManager.Localize("LevelExitPopUpMessage"));
        }
        public override void UnMediate()
        {
            base.UnMediate();
            // Hides the hint notification so it does not outlast the popup.
            _hintManager.HideNotification();
            Target.CloseClickedSignal -= CloseByIconClick;
            Target.PlayClickedSignal -= OnPlayClick;
            Target.QuitClickedSignal -= OnQuitClick;
            if (_levelTargetsMediator != null)
            {
                _levelTargetsMediator.UnMediate();
            }
        }
    }
}
