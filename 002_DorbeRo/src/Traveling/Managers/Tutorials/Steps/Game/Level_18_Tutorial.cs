/*
 * Teaches a booster in two steps. First, board cells are disabled while an arrow and a centred
 * popup point at the BoxOfSoda HUD button, which is then enabled and must be clicked. Next, nine
 * cells are highlighted and enabled, a move on one of them is awaited, and then the ability's end.
 * Each step reports its own analytics state. Board reshuffling is switched off on the injected
 * bridge as soon as the sequence is built, and switched back on in SuccessCompleteHandler.
 */
using System.Collections.Generic;
using Injection;
using Base.Managers;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;
using UnityEngine;

namespace Traveling.Managers.Tutorials.Steps.Game
{
    public class Level_18_Tutorial : TutorialAction
    {
        [Inject] private ITBLocalizationManager _tbLocalizationManager;
        /// <summary>
        /// Shared with the game board; ReshafleEnabled is written here in Validate and in
        /// SuccessCompleteHandler.
        /// </summary>
        [Inject] private IMatch2Bridge _match2Bridge;

        public override bool Do()
        {
            Validate();
            
            return false;
        }

        private void Validate()
        {
            var specificCellPositions = new List<Vector2>();

            // i takes only 0 and 8 and is the row, and i / 8 is 0 then 1. So row 0 gets x = 0, 2,
            // 4, 6, 8 and row 8 gets x = 1, 3, 5, 7: nine cells alternating between the two rows.
            for (var i = 0; i <= 8; i += 8)
            {
                for (var j = i / 8; j <= 8 - i / 8; j += 2)
                {
                    specificCellPositions.Add(new Vector2(j, i));
                }
            }

            // Set directly rather than through a queued action, so reshuffling is already off when
            // the first action runs.
            _match2Bridge.ReshafleEnabled = false;
            
            AddAction(new TutorialDisableCellsAction());
            AddAction(new TutorialEnableButtonAction(false, new List<UILinkKey> {UILinkKey.GameHud_BoxOfSoda}));
            // The blocker receives the BoxOfSoda key, the same key the arrow points at and the
            // click wait listens for.
            AddAction(new TutorialBlockerAction(true, new List<UILinkKey> {UILinkKey.GameHud_BoxOfSoda}));
            // An offset of (0,120) and a -180 degree z rotation place the arrow relative to the
            // BoxOfSoda button.
            AddAction(new TutorialArrowAction(new Vector2(0, 120), new Vector3(0, 0, -180), new List<UILinkKey>{UILinkKey.GameHud_BoxOfSoda}));
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity{Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_40_STEP_1", LocalesCategory.Tutorial),
                                                                          ButtonEnabled = false,
                                                                          Position = PopupPosition.Center
                }));
            
            // An empty list is passed, so no cell is enabled before the button click.
            AddAction(new TutorialEnableSpecificCellsAction(new List<Vector2>()));
            // The button disabled at the start is re-enabled only after the popup, just before the
            // click wait.
            AddAction(new TutorialEnableButtonAction(true, new List<UILinkKey>{UILinkKey.GameHud_BoxOfSoda}));
            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey> { UILinkKey.GameHud_BoxOfSoda }));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_18_SelectRocketMakerTutorial));
            
            AddAction(new TutorialCleanupAction());
            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_40_STEP_2", LocalesCategory.Tutorial),
                ButtonEnabled = false,
                Position = PopupPosition.Bottom
            }));
            
            AddAction(new TutorialEnableSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialWaitForStep(specificCellPositions));
            
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_18_ChooseColorToUseRocketTutorial));
            AddAction(new TutorialCleanupAction());
            // Completion is deferred until the triggered ability ends.
            AddAction(new TutorialWaitForAbilityEnd());
            
            AddAction(new TutorialCompleteAction());
            
            Complete();
        }

        /// <summary>
        /// Restores reshuffling after the base handler runs, undoing the switch made in Validate.
        /// </summary>
        protected override void SuccessCompleteHandler()
        {
            base.SuccessCompleteHandler();

            _match2Bridge.ReshafleEnabled = true;
        }
    }
}
