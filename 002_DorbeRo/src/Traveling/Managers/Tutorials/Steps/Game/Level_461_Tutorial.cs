/*
 * Builds a one-popup tutorial for one level: twenty-two listed board positions are highlighted, a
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
    public class Level_461_Tutorial : TutorialAction
    {
        /// <summary>
        /// Injected by attribute and read while Validate builds the popup, so a missing injection
        /// throws after the highlight and blocker are queued but before the popup and later
        /// actions.
        /// </summary>
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_461_Tutorial() : base() { }

        public override bool Do()
        {
            // Validate queues the actions and calls Complete(true); Do returns false either way.
            Validate();
            return false;
        }

        private void Validate()
        {
            // Only even columns appear, each running to y=8 from a start that rises toward the
            // centre: x=0 and 8 from y=6 (3 each), x=2 and 6 from y=4 (5 each), x=4 from y=3 (6),
            // totalling 22 and symmetric about x=4.
            var cells = new List<Vector2>
            {
                new Vector2(0, 6), 
                new Vector2(0, 7), 
                new Vector2(0, 8),
                new Vector2(2, 4), 
                new Vector2(2, 5), 
                new Vector2(2, 6), 
                new Vector2(2, 7), 
                new Vector2(2, 8),
                new Vector2(4, 3), 
                new Vector2(4, 4), 
                new Vector2(4, 5), 
                new Vector2(4, 6), 
                new Vector2(4, 7), 
                new Vector2(4, 8), 
                new Vector2(6, 4), 
                new Vector2(6, 5), 
                new Vector2(6, 6), 
                new Vector2(6, 7), 
                new Vector2(6, 8), 
                new Vector2(8, 6), 
                new Vector2(8, 7), 
                new Vector2(8, 8)
            };

            AddAction(new TutorialHighlightSpecificCellsAction(cells));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_461_STEP_1_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = true,
                    Position = PopupPosition.Top
                }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.TutorialContinueButton
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_461_BallPlusTwoTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
