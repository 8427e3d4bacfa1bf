/*
 * Builds a one-screen tutorial: it highlights a fixed pattern of board cells, blocks other input,
 * and shows a large bottom popup with a Continue button. It then waits for that button, reports
 * the level 11 analytics state and completes. Do only triggers the build, and the actions are
 * appended in this order.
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
    public class Level_11_Tutorial : TutorialAction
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

			// The column step is 1 when i is 1 or 7, and 6 otherwise. So i = 1 and i = 7 add y =
			// 1..7, while i = 2..6 add only y = 1 and y = 7. Together these make the 24-cell
			// outline of the square (1,1)-(7,7).
			for (var i = 1; i <= 7; i++) {
				for (var j = 1; j <= 7; j+= i == 1 || i == 7 ? 1 : 6) {
					specificCellPositions.Add(new Vector2(i, j));
				}
			}

			// Adds the 3x3 centre (3,3)-(5,5), which is 9 cells, for 33 highlighted cells in all.
			for (var i = 3; i <= 5; i++) {
				for (var j = 3; j <= 5; j++) {
					specificCellPositions.Add(new Vector2(i, j));
				}
			}

            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialBlockerAction(true));
            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_11_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = _tbLocalizationManager.Localize("Continue"),
                    ButtonEnabled = true,
                    Position = PopupPosition.Bottom,
                    Type = PopupType.Big,
                }));
            
            // Only the tutorial Continue button moves the sequence past the popup.
            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey> { UILinkKey.TutorialContinueButton }));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_11_CollectButterFliesTutorial));
            AddAction(new TutorialCompleteAction());
            
            Complete();
        }
    }
}
