/*
 * Builds a one-popup tutorial for one level: sixteen listed board positions are highlighted, a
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
    public class Level_381_Tutorial : TutorialAction
    {
        /// <summary>
        /// Injected through the attribute; both popup strings are resolved from it while Validate
        /// runs, so it must be set before Do.
        /// </summary>
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_381_Tutorial() : base() { }

        public override bool Do()
        {
            // Do returns false whatever Validate queued; Validate itself calls Complete(true)
            // after the last action.
            Validate();
            return false;
        }

        private void Validate()
        {
            // Four 2-by-2 blocks, one near each corner: x 1 to 2 or 6 to 7 paired with y 1 to 2 or
            // 6 to 7, so the list is symmetric about (4,4).
            var cellPositions = new List<Vector2>
            {
                new Vector2(1, 1), new Vector2(2, 1), new Vector2(1, 2), new Vector2(2, 2),
                new Vector2(1, 6), new Vector2(2, 6), new Vector2(1, 7), new Vector2(2, 7),
                new Vector2(6, 1), new Vector2(7, 1), new Vector2(6, 2), new Vector2(7, 2),
                new Vector2(6, 6), new Vector2(7, 6), new Vector2(6, 7), new Vector2(7, 7)
            };

            AddAction(new TutorialHighlightSpecificCellsAction(cellPositions));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_381_STEP_1_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = true,
                    Position = PopupPosition.Top
                }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.TutorialContinueButton
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_381_SameColoredLatternsTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
