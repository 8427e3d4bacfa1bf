/*
 * Highlights three edges of cells, blocks other input, and shows a bottom popup with a Continue
 * button. It then waits for that button, reports the level 181 analytics state and completes. The
 * cells are listed by hand rather than computed.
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
    public class Level_181_Tutorial : TutorialAction
    {
        [Inject] private ITBLocalizationManager _tbLocalizationManager;

        public override bool Do()
        {
            Validate();
            return false;
        }

        private void Validate()
        {
            // Seven cells on column x = 0 (y 1..7), seven on column x = 8 (y 1..7) and seven on
            // row y = 8 (x 1..7), 21 cells in all. The corners (0,8) and (8,8) and every y = 0
            // cell are not included.
            var specificCellPositions = new List<Vector2>
            {
                new Vector2(0, 1),

                new Vector2(0, 2),

                new Vector2(0, 3),

                new Vector2(0, 4),

                new Vector2(0, 5),

                new Vector2(0, 6),

                new Vector2(0, 7),

                new Vector2(8, 1),

                new Vector2(8, 2),

                new Vector2(8, 3),

                new Vector2(8, 4),

                new Vector2(8, 5),

                new Vector2(8, 6),

                new Vector2(8, 7),

                new Vector2(1, 8),
                new Vector2(2, 8),
                new Vector2(3, 8),
                new Vector2(4, 8),
                new Vector2(5, 8),
                new Vector2(6, 8),
                new Vector2(7, 8),
            };

            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialBlockerAction(true));
            // This popup carries the Continue button that the wait below listens for.
            AddAction(new TutorialShowPopupAction(
                          new TutorialPopupEntity
                          {
                              Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_541_STEP_1", LocalesCategory.Tutorial),
                              ButtonText = _tbLocalizationManager.Localize("Continue"),
                              ButtonEnabled = true,
                              Position = PopupPosition.Bottom,
                          }));

            // The step advances on the tutorial Continue button, not on board input.
            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey> { UILinkKey.TutorialContinueButton }));
            // Reported after the Continue click and before completion.
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_181_GeneratorAimTutorial));
            AddAction(new TutorialCompleteAction());

            Complete();
        }
    }
}
