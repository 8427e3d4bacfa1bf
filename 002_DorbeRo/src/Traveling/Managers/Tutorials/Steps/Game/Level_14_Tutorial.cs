/*
 * Highlights a 5x5 block of cells, points at its centre, and shows a small centred popup with no
 * button. It then enables the same block, waits for a move within it, reports the level 14
 * analytics state and completes.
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
    public class Level_14_Tutorial : TutorialAction
    {
        [Inject] private ITBLocalizationManager _tbLocalizationManager;

        public override bool Do()
        {
            Validate();
            
            return false;
        }

        private void Validate()
        {
            var specificCellPositions = new List<Vector2>();

            // The outer index is x and the inner one is y, both 2..6, giving 25 cells in x-major
            // order: list index = (x - 2) * 5 + (y - 2).
            for (var i = 2; i <= 6; i++)
            {
                for (var j = 2; j <= 6; j++)
                {
                    specificCellPositions.Add(new Vector2(i, j));
                }
            }
            
            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialBlockerAction(true));
            // Index 12 gives x = 2 + 12 / 5 = 4 and y = 2 + 12 % 5 = 4, the centre (4,4). Changing
            // either loop's bounds moves this target.
            AddAction(new TutorialPointAction(Vector2.zero, Vector3.zero, specificCellPositions[12]));
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_8_STEP_1", LocalesCategory.Tutorial),
            ButtonEnabled = false,
                Position = PopupPosition.Center,
                Type = PopupType.Small,
            }));

            // Cells are enabled after the popup, and the same list is passed to the wait, so a
            // move in this block is what completes the step.
            AddAction(new TutorialEnableSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialWaitForStep(specificCellPositions));
            
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_14_BurstBubblesTutorial));
            AddAction(new TutorialCompleteAction());
            
            Complete();
        }
    }
}
