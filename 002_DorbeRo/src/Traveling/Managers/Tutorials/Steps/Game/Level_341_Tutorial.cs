/*
 * Builds a one-popup tutorial for one level: fifteen computed board positions are highlighted, a
 * blocker goes up, a top popup with a Continue button waits for that button, an analytics state is
 * reported and TutorialCompleteAction ends the sequence.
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
    public class Level_341_Tutorial : TutorialAction
    {
        /// <summary>
        /// Injected via the attribute and read while building the popup, so it has to be set before
        /// Do runs.
        /// </summary>
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_341_Tutorial() : base() { }

        public override bool Do()
        {
            // Validate both queues the actions and calls Complete(true); the false returned here
            // does not depend on them.
            Validate();
            return false;
        }

        private void Validate()
        {
            var cells = new List<Vector2>();
            for (int x = 2; x <= 6; x++)
            {
                // y steps by 2, so only rows 2, 4 and 6 are used; with x 2 to 6 that is 5×3 = 15
                // positions.
                for (int y = 2; y <= 6; y += 2)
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
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_461_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = true,
                    Position = PopupPosition.Top
                }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.TutorialContinueButton
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_341_PearlSuitCaseTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
