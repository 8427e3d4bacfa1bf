/*
 * Builds a one-popup tutorial for one level: a triangle of board positions is computed and
 * highlighted, a blocker goes up, a top popup with a Continue button waits for that button, an
 * analytics state is reported and TutorialCompleteAction ends the sequence.
 */
using Base.Managers;
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.Extensions;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Nodes;
using DorbeRo.Nodes.Objects;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Traveling.Managers.Tutorials.Steps.Game
{
    public class Level_46_Tutorial : TutorialAction
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_46_Tutorial() : base() { }

        public override bool Do()
        {
            Validate();
            return false;
        }

        private void Validate()
        {
            var cells = new List<Vector2>();
            for (int y = 3; y <= 8; y++)
            {
                // Each row y spans x from 4-(y-3) to 4+(y-3): y=3 gives only x=4, y=5 gives 2 to
                // 6, and y=8 gives -1 to 9.
                for (int x = ((4 - (y - 3))); x <= (4 + (y - 3)); x++)
                {
                    // Only row 8 reaches past the 0 to 8 range, so this trims it to 9 cells; rows
                    // hold 1, 3, 5, 7, 9 and 9 positions, 34 in all.
                    if (x < 0 || x > 8)
                        continue;

                    cells.Add(new Vector2(x, y));
                }
            }

            AddAction(new TutorialHighlightSpecificCellsAction(cells));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_46_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = true,
                    Position = PopupPosition.Top
                }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.TutorialContinueButton
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_46_CrabTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
