/*
 * Runs a two-stage tutorial. First it highlights and enables eight cells, points at the first of
 * them and waits for a move among them. After reporting and cleanup it waits for an ability to
 * spawn, then highlights, points at and enables ColorCompass power-ups and waits until one is
 * used. Each stage reports its own analytics state. The same cell list feeds highlighting,
 * enabling, pointing and the wait.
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
    using PowerUp = global::Match2.PowerUp;
    public class Level_13_Tutorial : TutorialAction
    {
        [Inject] private ITBLocalizationManager _tbLocalizationManager;

        public override bool Do()
        {
            Validate();
            return false;
        }

        private void Validate()
        {
            // Two four-cell diamonds, one around (4,2) and one around (4,6); the centre cells
            // themselves are not in the list.
            var specificCellPositions = new List<Vector2>
            {
                new Vector2(4, 1),
                new Vector2(3, 2),
                new Vector2(5, 2),
                new Vector2(4, 3),
                new Vector2(4, 5),
                new Vector2(3, 6),
                new Vector2(5, 6),
                new Vector2(4, 7),
            };

            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialBlockerAction(true));
            // With ButtonEnabled false the popup offers no way forward; the move on the enabled
            // cells is what ends this stage.
            AddAction(new TutorialShowPopupAction(
                          new TutorialPopupEntity
                          {
                              Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_13_STEP_1",
                                  LocalesCategory.Tutorial),
                              ButtonText = _tbLocalizationManager.Localize("Continue"),
                              ButtonEnabled = false,
                              Position = PopupPosition.Bottom,
                              Type = PopupType.Small,
                          }));

            AddAction(new TutorialEnableSpecificCellsAction(specificCellPositions));
            // Index 0 is (4,1), the top of the first diamond, so reordering the list moves the
            // pointer.
            AddAction(new TutorialPointAction(Vector2.zero, Vector3.zero, specificCellPositions[0]));
            AddAction(new TutorialWaitForStep(specificCellPositions));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_13_ChargeCompassBlastTutorial));
            // Closes the cell stage before the sequence waits for the spawned ability.
            AddAction(new TutorialCleanupAction());

            // The ColorCompass highlight and pointer that follow are reached only after this wait.
            AddAction(new TutorialWaitForSpawnAbilityAction());
            AddAction(new TutorialHighlightPowerUpAction(PowerUp.ColorCompass));
            AddAction(new TutorialBlockerAction(true));
            AddAction(new TutorialPointCellOfTypeAction(PowerUp.ColorCompass));
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_13_STEP_2", LocalesCategory.Tutorial),
                ButtonEnabled = false,
                Position = PopupPosition.Top,
                Type = PopupType.Big
            }));
            // Enables ColorCompass power-ups immediately before waiting for one to be used.
            AddAction(new TutorialEnablePowerUpsOfTypeAction(PowerUp.ColorCompass));
            AddAction(new TutorialWaitForUsePowerUp(PowerUp.ColorCompass));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_13_AbilityUseTutorial));
            AddAction(new TutorialCompleteAction());

            Complete();
        }
    }
}
