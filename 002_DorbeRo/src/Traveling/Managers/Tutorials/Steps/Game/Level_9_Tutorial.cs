/*
 * Highlights rows 0 to 4 across a nine-column board and shows a big bottom popup about them; the
 * player only taps continue. Validate turns the blocker on, waits for TutorialContinueButton,
 * reports analytics and completes.
 */
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Traveling.Managers.Tutorials.Steps.Game
{
	public class Level_9_Tutorial : TutorialAction
	{
	        
#pragma warning disable 0649
		[Injection.Inject]
		ITBLocalizationManager _tbLocalizationManager;
#pragma warning restore 0649

        public Level_9_Tutorial()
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

		    // The list is filled column by column: x runs from 0 to 8, and for each x, y runs from
		    // 0 to 4. That gives 9 times 5 = 45 cells, with (0,0) through (0,4) before (1,0).
		    for ( var x = 0; x <= 8; x++ )
		    {
		        for ( var y = 0; y <= 4; y++ )
		            cells.Add( new Vector2( x,y ) );
		    }
		    
		    
		    AddAction(new TutorialHighlightSpecificCellsAction(cells,true));
		    
		    
		    AddAction(new TutorialBlockerAction(true));
		    
		    
		    AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
		    {
		        Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_6_STEP_1", LocalesCategory.Tutorial),
		        ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
		        ButtonEnabled = true,
		        Position = PopupPosition.Bottom,
		        Type = PopupType.Big
		    } ));
		    
		    AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>(){UILinkKey.TutorialContinueButton}));
		    AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_9_CollectSouvenirBallsTutorial));
		    AddAction(new TutorialCompleteAction());
		    
		    
		    Complete(true);
		}
		
	}
}
