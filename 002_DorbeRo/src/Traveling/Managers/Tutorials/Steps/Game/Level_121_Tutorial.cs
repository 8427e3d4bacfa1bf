/*
 * Highlights three full rows of cells, blocks other input, and shows a bottom popup with Continue.
 * It then waits for that button, reports the level 121 analytics state and completes. The cell
 * list is finished before any action is added, because the highlight action receives it when it is
 * constructed.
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
    public class Level_121_Tutorial : TutorialAction
    {
        [Inject] private ITBLocalizationManager _tbLocalizationManager;

        public override bool Do()
        {
            Validate();
            
            // Do returns false in every case; all the work is the synchronous build in Validate.
            return false;
        }

        private void Validate()
        {
            var specificCellPositions = new List<Vector2>();

            // The outer index is the row (y) and the inner one the column (x), so each pass adds x
            // = 0..8 for one row.
            for (var i = 2; i <= 6; i++)
            {
                for (var j = 0; j <= 8; j++)
                {
                    specificCellPositions.Add(new Vector2(j, i));
                }

                // After row 2 the index jumps to 4, and the loop's increment moves it on to 5. So
                // rows 2, 5 and 6 are added, 27 cells, and rows 3 and 4 are skipped.
                if (i == 2)
                {
                    i = 4;
                }
            }
            
            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialBlockerAction(true));
            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_121_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = _tbLocalizationManager.Localize("Continue"),
                    ButtonEnabled = true,
                    Position = PopupPosition.Bottom,
                }));
            
            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey> { UILinkKey.TutorialContinueButton }));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_121_ColoredBallsTutorial));
            AddAction(new TutorialCompleteAction());
            
            Complete();
        }
    }
}
