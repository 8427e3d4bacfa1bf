/*
 * Builds a one-popup tutorial for one level: a computed set of board positions is highlighted, a
 * blocker goes up, a top popup with a Continue button waits for that button, an analytics state is
 * reported and the sequence ends with TutorialCompleteAction.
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
    public class Level_31_Tutorial : TutorialAction
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_31_Tutorial() : base() { }

        public override bool Do()
        {
            // Validate queues the actions and calls Complete(true); Do itself always returns
            // false.
            Validate();
            return false;
        }

        private void Validate()
        {
            var cells = new List<Vector2>();
            // y runs 1 to 8, so y=0 never contributes; rows 3 and 5 take x 0 to 2 and 6 to 8, rows
            // 2, 4 and 6 are skipped, and rows 1, 7 and 8 take x 3 to 5, giving 6+6+3+3+3 = 21
            // positions.
            for (int y = 1; y <= 8; y++)
            {
                // This check comes before the 2-to-6 skip below; in the other order, rows 3 and 5
                // would be dropped too.
                if (y == 3 || y == 5)
                {
                    for (int x = 0; x <= 8; x++)
                    {
                        if (x >= 3 && x <= 5)
                            continue;

                        cells.Add(new Vector2(x, y));
                    }
                    continue;
                }

                if (y >= 2 && y <= 6)
                    continue;

                for (int x = 3; x <= 5; x++)
                {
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
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_31_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = true,
                    Position = PopupPosition.Top
                }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.TutorialContinueButton
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_31_RemoveSkyLatternTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
