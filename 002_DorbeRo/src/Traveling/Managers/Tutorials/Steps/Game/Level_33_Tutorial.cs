/*
 * Builds a two-phase tutorial for one level. First, cells are disabled and the RollingPin HUD
 * button is disabled, with a blocker that lists it, an arrow pointing to it and a centre popup
 * with no button; the button is enabled only after those are queued, and the sequence waits for a
 * click on it. Second, after cleanup, a computed cell set is highlighted and enabled, a bottom
 * popup and a pointer at (4,5) appear, and the sequence waits for a move within that set, then for
 * the ability to end, before completing. Analytics states are reported after each phase.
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
    public class Level_33_Tutorial : TutorialAction
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_33_Tutorial() : base() { }

        public override bool Do()
        {
            Validate();
            return false;
        }

        private void Validate()
        {
            var allowedCells = new List<Vector2>();
            // Covers the 9-by-9 range 0 to 8 minus rows y 6 to 8 outside columns 3 to 5: 81 - 3×6
            // = 63 positions.
            for (int x = 0; x <= 8; x++)
            {
                for (int y = 0; y <= 8; y++)
                {
                    if (y > 5 && (x < 3 || x > 5))
                        continue;

                    allowedCells.Add(new Vector2(x, y));
                }
            }

            AddAction(new TutorialDisableCellsAction());
            AddAction(new TutorialEnableSpecificCellsAction(new List<Vector2>()));

            AddAction(new TutorialEnableButtonAction(false, new List<UILinkKey>
            {
                UILinkKey.GameHud_RollingPin
            }));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>
                {
                    UILinkKey.GameHud_RollingPin
                }));

            AddAction(new TutorialArrowAction(new Vector2(0, 120), new Vector3(0, 0, -180),
                hints: new List<UILinkKey>
                {
                    UILinkKey.GameHud_RollingPin
                }));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_33_STEP_1", LocalesCategory.Tutorial),
                    ButtonEnabled = false,
                    Position = PopupPosition.Center,
                }));

            // Enabling comes after the disable, blocker, arrow and popup are queued, so in
            // sequence the button becomes usable only once those are in place.
            AddAction(new TutorialEnableButtonAction(true, new List<UILinkKey>
            {
                UILinkKey.GameHud_RollingPin
            }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>
            {
                UILinkKey.GameHud_RollingPin
            }));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_33_SelectCrossFireworksTutorial));

            AddAction(new TutorialCleanupAction());

            AddAction(new TutorialHighlightSpecificCellsAction(allowedCells));

            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_33_STEP_2", LocalesCategory.Tutorial),
                ButtonEnabled = false,
                Position = PopupPosition.Bottom,
            }));

            // (4,5) lies inside allowedCells because y=5 is not above 5, so the pointer marks a
            // position the player may use.
            AddAction(new TutorialPointAction(new Vector2(), Vector3.zero, new Vector2(4, 5)));

            AddAction(new TutorialEnableSpecificCellsAction(allowedCells));
            AddAction(new TutorialWaitForStep(allowedCells));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_33_ChooseCellToUseCrossFireworksTutorial));

            AddAction(new TutorialCleanupAction());
            // Sits between the cleanup and TutorialCompleteAction, so completion follows the
            // ability's end.
            AddAction(new TutorialWaitForAbilityEnd());

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
