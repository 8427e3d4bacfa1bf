/*
 * Explains a board element on level 61 with a highlight and a popup only; no move is needed.
 * Validate highlights sixteen cells, turns the blocker on and shows a bottom popup with its button
 * enabled. It waits for TutorialContinueButton, then reports analytics and completes.
 */
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Traveling.Managers.Tutorials.Steps.Game
{
	public class Level_61_Tutorial : TutorialAction
	{
	        
#pragma warning disable 0649
		[Injection.Inject]
		ITBLocalizationManager _tbLocalizationManager;
#pragma warning restore 0649

        public Level_61_Tutorial()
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
		    // Four 2x2 blocks of 4 cells each, 16 in all: columns 3-4 in rows 2-3, columns 1-2 in
		    // rows 4-5, columns 5-6 in rows 4-5, and columns 3-4 in rows 6-7.
		    var cells = new System.Collections.Generic.List<Vector2>
		    {
		        new Vector2( 3,2 ),
                new Vector2( 4,2 ),
                new Vector2( 3,3 ),
                new Vector2( 4,3 ),
                
                new Vector2( 1,4 ),
                new Vector2( 2,4 ),
                new Vector2( 1,5 ),
                new Vector2( 2,5 ),
                
                new Vector2( 5,4 ),
                new Vector2( 6,4 ),
                new Vector2( 5,5 ),
                new Vector2( 6,5 ),
                
                new Vector2( 3,6 ),
                new Vector2( 4,6 ),
                new Vector2( 3,7 ),
                new Vector2( 4,7 ),
		    };
		    
		    
		    AddAction(new TutorialHighlightSpecificCellsAction(cells,true));
		    
		    
		    AddAction(new TutorialBlockerAction(true));
		    
		    
		    AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
		    {
		        Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_61_STEP_1", LocalesCategory.Tutorial),
		        ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
		        ButtonEnabled = true,
		        Position = PopupPosition.Bottom
		    } ));
		    
		    // Only the continue button ends this wait, since no cell is enabled anywhere in this
		    // step list.
		    AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>(){UILinkKey.TutorialContinueButton}));
		    AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_61_BoxOfSweetsTutorial));
		    AddAction(new TutorialCompleteAction());
		    
		    
		    Complete(true);
		}
		
	}
}
