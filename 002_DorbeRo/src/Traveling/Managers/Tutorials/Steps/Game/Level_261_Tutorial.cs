/*
 * Builds a fixed tutorial sequence for one level: a blocker goes up, only a 2-by-6 block of board
 * positions is enabled, a top popup with a Continue button is shown and awaited, an analytics
 * state is reported, and then cleanup runs, the block field state is set to false and the blocker
 * is dropped.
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
    public class Level_261_Tutorial : TutorialAction
    {
        /// <summary>
        /// Filled by the Inject attribute, not the constructor; Validate dereferences it when
        /// building popup texts, so it must be set before Do runs.
        /// </summary>
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_261_Tutorial() : base() { }

        public override bool Do()
        {
            // Validate queues every action and calls Complete(true) itself; Do returns false
            // regardless.
            Validate();
            return false;
        }

        private void Validate()
        {
            List<Vector2> cellPositions = new List<Vector2>();
            // Row goes into x and column into y: (3,1) to (3,6), then (4,1) to (4,6), twelve
            // positions.
            for (var row = 3; row <= 4; row++)
            {
                for (var column = 1; column <= 6; column++)
                {
                    cellPositions.Add(new Vector2(row, column));
                }
            }

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));
             
            AddAction(new TutorialEnableSpecificCellsAction(cellPositions));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_381_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = true,
                    Position = PopupPosition.Top
                }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.TutorialContinueButton
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_261_ColoredLatternsTutorial));

            AddAction(new TutorialCleanupAction());

            AddAction(new TutorialSetBlockFieldStateAction(false));

            AddAction(new TutorialBlockerAction(false,
                new List<UILinkKey>()));

            Complete(true);
        }
    }
}
