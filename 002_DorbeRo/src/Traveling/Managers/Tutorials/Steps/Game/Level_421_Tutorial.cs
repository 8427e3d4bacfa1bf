/*
 * Builds a one-popup tutorial for one level: a rectangle of board positions is highlighted, a
 * blocker goes up, a top popup with a Continue button waits for that button, an analytics state is
 * reported and TutorialCompleteAction ends the sequence. Do performs the whole build in a single
 * call.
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
    public class Level_421_Tutorial : TutorialAction
    {
        /// <summary>
        /// Set through the Inject attribute; Validate reads it for both popup strings, so it must
        /// be injected before Do.
        /// </summary>
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_421_Tutorial() : base() { }

        public override bool Do()
        {
            // Validate ends by calling Complete(true); Do then returns false regardless.
            Validate();
            return false;
        }

        private void Validate()
        {
            // Twenty positions: every x from 2 to 6 for each y from 4 to 7, a 5-by-4 rectangle
            // listed row by row.
            var cells = new List<Vector2>
            {
                new Vector2(2, 4), 
                new Vector2(3, 4), 
                new Vector2(4, 4), 
                new Vector2(5, 4),
                new Vector2(6, 4),
                new Vector2(2, 5), 
                new Vector2(3, 5), 
                new Vector2(4, 5), 
                new Vector2(5, 5), 
                new Vector2(6, 5),
                new Vector2(2, 6), 
                new Vector2(3, 6), 
                new Vector2(4, 6), 
                new Vector2(5, 6), 
                new Vector2(6, 6),
                new Vector2(2, 7), 
                new Vector2(3, 7), 
                new Vector2(4, 7), 
                new Vector2(5, 7), 
                new Vector2(6, 7)
            };

            AddAction(new TutorialHighlightSpecificCellsAction(cells));

            // Queued after the highlight and before the popup, so the blocker is already queued
            // when the Continue button is awaited.
            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_421_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = true,
                    Position = PopupPosition.Top
                }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.TutorialContinueButton
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_421_FireworksTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
