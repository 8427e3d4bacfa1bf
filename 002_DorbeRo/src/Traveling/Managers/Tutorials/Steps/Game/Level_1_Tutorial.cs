/*
 * Scripts the first level's tutorial as a queued sequence of child actions built in Validate, then
 * calls Complete(true). A point action is first given cell (4, 4), and a big popup is shown with
 * its button disabled, so moving on relies on TutorialWaitForStep over the two highlighted cells.
 * Afterwards a small centered popup with an arrow covers the targets HUD, and the continue button
 * click ends the sequence with analytics and TutorialCompleteAction.
 */
using System.Collections.Generic;
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;
using Assets.Scripts.Traveling.Managers.Tutorials;

namespace Traveling.Managers.Tutorials.Steps.Game
{
    public class Level_1_Tutorial : TutorialAction
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_1_Tutorial() { }
        
        public override bool Do()
        {
            Validate();

            return false;
        }
        
        private void Validate()
        {
            // Two neighbouring cells in row 4. The same list feeds the highlight, enable and wait
            // steps, and its first entry goes to the point action.
            var specificCells = new List<Vector2> { 
                new Vector2(4, 4), 
                new Vector2(5, 4)
            };
            
            AddAction(new TutorialHighlightSpecificCellsAction(specificCells, true));
            AddAction(new TutorialBlockerAction(true, new List<UILinkKey>()));
            
            AddAction(new TutorialPointAction(Vector2.zero, Vector3.zero, specificCells[0]));
            
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_1_STEP_1", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = false,
                Position = PopupPosition.Top,
                Type = PopupType.Big
            }));

            // Wait step
            AddAction(new TutorialEnableSpecificCellsAction(specificCells, true));
            AddAction(new TutorialWaitForStep(specificCells));
            
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_1_MatchTutorial));
            
            // Show targets explanation
            AddAction(new TutorialBlockerAction(true, new List<UILinkKey>{UILinkKey.GameHud_Targets}));
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_1_STEP_2", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = true,
                Position = PopupPosition.Center,
                Type = PopupType.Small
            }));
            
            // The arrow is offset by (0, -150) from the targets HUD element named by the key.
            AddAction(new TutorialArrowAction(new Vector2(0, -150), Vector3.zero, new List<UILinkKey>{UILinkKey.GameHud_Targets}));
            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>{UILinkKey.TutorialContinueButton}));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_1_GoalsReminderContinueClicked));

            // Complete tutorial
            AddAction(new TutorialCompleteAction());
            Complete(true);
        }
    }
}
