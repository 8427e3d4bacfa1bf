/*
 * Highlights three rows of cells, blocks other input, and shows a bottom popup with a Continue
 * button. It then waits for that button, reports the level 221 analytics state and completes.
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
    public class Level_221_Tutorial : TutorialAction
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
            var specificCellPositions = new List<Vector2>();

            // Rows y = 2, 4 and 6 (step 2), each with x = 0..8, give 27 cells added row by row.
            for (var i = 2; i <= 6; i += 2)
            {
                for (var j = 0; j <= 8; j++)
                {
                    specificCellPositions.Add(new Vector2(j, i));
                }
            }

            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialBlockerAction(true));
            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_221_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = _tbLocalizationManager.Localize("Continue"),
                    ButtonEnabled = true,
                    Position = PopupPosition.Bottom,
                }));

            // Only the Continue button ends this wait, not a board move.
            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey> { UILinkKey.TutorialContinueButton }));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_221_ColorCrateTutorial));
            AddAction(new TutorialCompleteAction());

            Complete();
        }
    }
}
