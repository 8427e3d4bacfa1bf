/*
 * Teaches the ColorMagnet booster in two steps. With the board disabled, an arrow and a centred
 * popup point at the ColorMagnet HUD button, which is then enabled and must be clicked. Next, 36
 * cells are highlighted and enabled, a move on them is awaited, and then the ability's end. Each
 * step reports its own analytics state, and the cell list is built before any action is added.
 */
using System.Collections.Generic;
using Injection;
using Base.Managers;
using Match2;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;
using UnityEngine;

namespace Traveling.Managers.Tutorials.Steps.Game
{
    public class Level_23_Tutorial : TutorialAction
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

            // index is 0, 3 and 6, the left edge of three blocks that are each three columns wide.
            for (var index = 0; index <= 6; index += 3)
            {
                // Integer division makes offset 0 for index 0, (3 % 6) / 3 * 4 = 4 for index 3,
                // and (6 % 6) / 3 * 4 = 0 for index 6. So only the middle block is shifted 4 rows
                // down.
                var offset = (index % 6) / 3 * 4;

                for (var i = index; i <= 2 + index; i++)
                {
                    // The blocks are x 0..2 with y 5..8, x 3..5 with y 1..4, and x 6..8 with y
                    // 5..8: 12 cells each, 36 in all.
                    for (var j = 5 - offset; j <= 8 - offset; j++)
                    {
                        specificCellPositions.Add(new Vector2(i, j));
                    }
                }
            }

            AddAction(new TutorialDisableCellsAction());
            // Empty list, so no cell is enabled during the button step.
            AddAction(new TutorialEnableSpecificCellsAction(new List<Vector2>()));
            // The button is disabled while the arrow and popup appear, and re-enabled just before
            // the click wait.
            AddAction(new TutorialEnableButtonAction(false, new List<UILinkKey> {UILinkKey.GameHud_ColorMagnet}));
            AddAction(new TutorialBlockerAction(true, new List<UILinkKey> {UILinkKey.GameHud_ColorMagnet}));
            AddAction(new TutorialArrowAction(new Vector2(0, 120), new Vector3(0, 0, -180), new List<UILinkKey>{UILinkKey.GameHud_ColorMagnet}));
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity{Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_23_STEP_1", LocalesCategory.Tutorial),
                ButtonEnabled = false,
                Position = PopupPosition.Center
            }));
            
            AddAction(new TutorialEnableButtonAction(true, new List<UILinkKey>{UILinkKey.GameHud_ColorMagnet}));
            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey> { UILinkKey.GameHud_ColorMagnet }));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_23_SelectColorMagnetTutorial));
            
            AddAction(new TutorialCleanupAction());
            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_23_STEP_2", LocalesCategory.Tutorial),
                ButtonEnabled = false,
                Position = PopupPosition.Bottom
            }));
            
            // This is the same list as the highlight and the wait, so the enabled cells match the
            // ones the step waits on.
            AddAction(new TutorialEnableSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialWaitForStep(specificCellPositions));
            
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_23_ChooseColorToUseMagnetTutorial));
            AddAction(new TutorialCleanupAction());
            // Completion is deferred until the magnet ability ends.
            AddAction(new TutorialWaitForAbilityEnd());
            
            AddAction(new TutorialCompleteAction());
            
            Complete();

        }
    }
}
