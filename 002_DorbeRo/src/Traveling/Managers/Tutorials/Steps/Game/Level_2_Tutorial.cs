/*
 * Teaches rocket creation and use in two stages. First it highlights and enables five cells,
 * points at (4,4) and waits for a move among them. Then it highlights, points at and enables
 * LinePowerUp pieces and waits until one is used. Each stage reports its own analytics state, and
 * both popups sit at the top, large, with their button disabled. It derives from ActionBase,
 * unlike the other level tutorials here.
 */
using System.Collections.Generic;
using MVC.Managers;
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
    public class Level_2_Tutorial : ActionBase
    {
        [Inject] private ITBLocalizationManager _tbLocalizationManager;

        public override bool Do()
        {
            Validate();
            
            return false;
        }

        private void Validate()
        {
            // An L of five cells: (3,3) and (4,3) above (3,4), (4,4) and (5,4).
            var specificCellPositions = new List<Vector2>
            {
                new Vector2(3, 3),
                new Vector2(4, 3),
                new Vector2(3, 4),
                new Vector2(4, 4),
                new Vector2(5, 4),
            };
            
            AddAction(new TutorialHighlightSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialBlockerAction(true));
            // Points at (4,4), which is given directly rather than by list index and lies inside
            // the list.
            AddAction(new TutorialPointAction(Vector2.zero, Vector3.zero, new Vector2(4, 4)));
            // With ButtonEnabled false the popup gives no way forward; the move awaited below ends
            // this stage.
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_2_STEP_1", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue"),
                ButtonEnabled = false,
                Position = PopupPosition.Top,
                Type = PopupType.Big
            }));
            
            AddAction(new TutorialEnableSpecificCellsAction(specificCellPositions));
            AddAction(new TutorialWaitForStep(specificCellPositions));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_2_RocketCreationTutorial));
            // No cleanup or spawn wait separates the stages, so the LinePowerUp highlight follows
            // the move report directly.
            AddAction(new TutorialHighlightPowerUpAction(PowerUp.LinePowerUp));
            AddAction(new TutorialBlockerAction(true));
            AddAction(new TutorialPointCellOfTypeAction(PowerUp.LinePowerUp));
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_2_STEP_2", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue"),
                ButtonEnabled = false,
                Position = PopupPosition.Top,
                Type = PopupType.Big
            }));
            // Enables LinePowerUp power-ups immediately before waiting for one to be used.
            AddAction(new TutorialEnablePowerUpsOfTypeAction(PowerUp.LinePowerUp));
            AddAction(new TutorialWaitForUsePowerUp(PowerUp.LinePowerUp));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_2_UseRocketTutorial));
            AddAction(new TutorialCompleteAction());
            
            // Complete is called once the whole sequence has been added.
            Complete();
        }
    }
}
