/*
 * Builds a one-popup tutorial for one level: seven board positions are highlighted, a blocker goes
 * up, a top popup with a Continue button waits for that button, an analytics state is reported,
 * and TutorialCompleteAction closes the sequence. Do builds and queues it all in a single call.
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
    public class Level_301_Tutorial : TutorialAction
    {
        /// <summary>
        /// Set by the Inject attribute; it is read while the popup entity is built, so it must be
        /// injected before Do.
        /// </summary>
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_301_Tutorial() : base() { }

        public override bool Do()
        {
            Validate();
            return false;
        }

        private void Validate()
        {
            // The seven positions form a V: x steps 1 to 7 while y climbs 3, 4, 5 to a peak of 6
            // at x=4 and falls back to 3, symmetric about x=4.
            var cells = new List<Vector2>
            {
                new Vector2(1, 3), 
                new Vector2(2, 4), 
                new Vector2(3, 5), 
                new Vector2(4, 6), 
                new Vector2(5, 5), 
                new Vector2(6, 4), 
                new Vector2(7, 3)
            };

            AddAction(new TutorialHighlightSpecificCellsAction(cells));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_301_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = true,
                    Position = PopupPosition.Top
                }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.TutorialContinueButton
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_301_DropdownHelicoptersTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
