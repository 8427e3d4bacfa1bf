/*
 * Scripts the level 101 tutorial: Do queues a fixed sequence of child actions through Validate and
 * returns false. The sequence highlights and blocks the board, shows a top popup with an enabled
 * continue button, waits for that button, reports an analytics state and ends with
 * TutorialCompleteAction. Complete(true) is called right after queuing.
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
    public class Level_101_Tutorial : TutorialAction
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;

        public Level_101_Tutorial() { }
        
        public override bool Do()
        {
            Validate();

            return false;
        }
        
        private void Validate()
        {
            // Covers rows y = 2, 4 and 6 across x from 0 to 8, so 27 cells in three alternate
            // rows.
            List<Vector2> specificCells = new List<Vector2>();

            for (int x = 0; x <= 8; x++)
            {
                for (int y = 2; y <= 6; y+= 2)
                {
                    specificCells.Add(new Vector2(x, y));
                }
            }
            
            AddAction(new TutorialHighlightSpecificCellsAction(specificCells, true));
            // The blocker gets an empty key list here, whereas Level_1's second blocker names
            // GameHud_Targets.
            AddAction(new TutorialBlockerAction(true, new List<UILinkKey>()));
            
            // Show targets explanation
            AddAction(new TutorialShowPopupAction(new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_101_STEP_1", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = true,
                Position = PopupPosition.Top
            }));

            AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>{UILinkKey.TutorialContinueButton}));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_101_IceTutorial));
            
            // Complete tutorial
            AddAction(new TutorialCompleteAction());
            Complete(true);
        }
    }
}
