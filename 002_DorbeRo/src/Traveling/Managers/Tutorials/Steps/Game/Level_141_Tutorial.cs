/*
 * Shows a bottom popup with a Continue button over the blocked board. It then waits for that
 * button, reports the level 141 analytics state and completes.
 */
using System.Collections.Generic;
using Injection;
using Base.Managers;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;
using UnityEngine;

namespace Traveling.Managers.Tutorials.Steps.Game
{
    public class Level_141_Tutorial : TutorialAction
    {
        [Inject] private ITBLocalizationManager _tbLocalizationManager;

        public override bool Do()
        {
            Validate();
            // Do returns false after building the sequence.
            return false;
        }

        private void Validate()
        {
            // The list stays empty, so the highlight action receives no positions.
            var specificCellPositions = new List<Vector2>();

            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialBlockerAction(true));
            AddAction(new TutorialShowPopupAction(
                          new TutorialPopupEntity
                          {
                              Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_141_STEP_1", LocalesCategory.Tutorial),
                              ButtonText = _tbLocalizationManager.Localize("Continue"),
                              ButtonEnabled = true,
                              Position = PopupPosition.Bottom,
                          }));

            // The tutorial Continue button is the only click awaited here.
            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey> { UILinkKey.TutorialContinueButton }));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_141_TeleportTutorial));
            AddAction(new TutorialCompleteAction());

            Complete();
        }
    }
}
