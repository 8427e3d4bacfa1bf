/*
 * Teaches a move on two neighbouring board cells, (4,4) and (5,4). Validate highlights them, turns
 * the blocker on, points at the first cell and shows a top popup with its button off. It then
 * enables just those cells and waits for the move made on them before reporting analytics and
 * completing.
 */
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Traveling.Managers.Tutorials.Steps.Game
{
	public class Level_5_Tutorial : TutorialAction
	{
	        
#pragma warning disable 0649
		[Injection.Inject]
		ITBLocalizationManager _tbLocalizationManager;
#pragma warning restore 0649

        public Level_5_Tutorial()
		{
			
		}

		public override bool Do()
		{
			Validate();
            
			return false;
		}

		void Validate()
		{
		    // List order matters: cells[0], which is (4,4), is the cell the pointer is placed on.
		    var cells = new System.Collections.Generic.List<Vector2>
		    {
		        new Vector2( 4,4 ),
                new Vector2( 5,4 ),
		    };
		    
		    
		    AddAction(new TutorialHighlightSpecificCellsAction(cells,true));
		    
		    
		    AddAction(new TutorialBlockerAction(true));
		    
		    AddAction(new TutorialPointAction(Vector2.zero,Vector3.zero,cells[0]));
		    
		    
		    AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
		    {
		        Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_5_STEP_1", LocalesCategory.Tutorial),
		        ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
		        ButtonEnabled = false,
		        Position = PopupPosition.Top,
		        Type = PopupType.Small
		    } ));
		    
		    // Only these two cells are enabled, and the wait listens for a move on the same list,
		    // so the popup's disabled button is not the way forward.
		    AddAction(new TutorialEnableSpecificCellsAction(cells,true));
		    AddAction(new TutorialWaitForStep(cells));
		    AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_5_MixPowerUpsTutorial));
		    AddAction(new TutorialCompleteAction());
		    
		    
		    Complete(true);
		}
	}
}
