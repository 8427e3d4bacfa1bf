/*
 * Highlights a shaped area of the board in rows 3 to 8 and explains it with a top popup; no move
 * is needed. Validate builds the cell list in nested loops, turns the blocker on and waits for
 * TutorialContinueButton before analytics and completion.
 */
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Traveling.Managers.Tutorials.Steps.Game
{
	public class Level_81_Tutorial : TutorialAction
	{
	        
#pragma warning disable 0649
		[Injection.Inject]
		ITBLocalizationManager _tbLocalizationManager;
#pragma warning restore 0649

        public Level_81_Tutorial()
		{
			
		}

		/// <summary>
		/// Builds the step list through Validate and returns false.
		/// </summary>
		public override bool Do()
		{
			Validate();
            
			return false;
		}

		void Validate()
		{
		    var cells = new System.Collections.Generic.List<Vector2>();
		    
		    // The jumps inside the loop cut out the top corners. For y = 3, after (0,3) x becomes
		    // 7 and then 8, so the row gets only (0,3) and (8,3). For y = 4, after (1,4) x becomes
		    // 6 and then 7, so the row gets x = 0, 1, 7 and 8. Rows 5 to 8 keep all nine columns,
		    // giving 2 + 4 + 36 = 42 cells.
		    for ( var y = 3; y <= 8; y++ )
		    {
		        for (int x = 0; x <= 8; x++)
		        {
		            cells.Add( new Vector2( x, y ) );
		            
		            if( y == 3 )
		                x += 7;
		            else if( y == 4 && x == 1 )
		                x += 5;
		        }
		    }
		    
		    AddAction(new TutorialHighlightSpecificCellsAction(cells,true));
		    
		    AddAction(new TutorialBlockerAction(true));
		    
		    
		    AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
		    {
		        Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_81_STEP_1", LocalesCategory.Tutorial),
		        ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
		        ButtonEnabled = true,
		        Position = PopupPosition.Top
		    } ));
		    
		    AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>(){UILinkKey.TutorialContinueButton}));
		    AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_81_ChocolateTutorial));
		    AddAction(new TutorialCompleteAction());
		    
		    
		    Complete(true);
		}
		
	}
}
