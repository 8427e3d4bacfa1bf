/*
 * Points at three cells on row 0 and explains them with a popup; the player only taps continue.
 * Validate highlights the cells, turns the blocker on and puts an arrow on each through
 * TutorialArrowCellsAction. It shows the popup at the bottom and waits for TutorialContinueButton
 * before analytics and completion.
 */
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Traveling.Managers.Tutorials.Steps.Game
{
	public class Level_6_Tutorial : TutorialAction
	{
	        
#pragma warning disable 0649
		[Injection.Inject]
		ITBLocalizationManager _tbLocalizationManager;
#pragma warning restore 0649

        public Level_6_Tutorial()
		{
			
		}

		public override bool Do()
		{
			Validate();
            
			return false;
		}

		void Validate()
		{
		    // All three cells are on row 0, at x = 1, 4 and 7, three columns apart.
		    var cells = new System.Collections.Generic.List<Vector2>
		    {
		        new Vector2( 1,0 ),
                new Vector2( 4,0 ),
                new Vector2( 7,0 ),
		    };
		    
		    
		    AddAction(new TutorialHighlightSpecificCellsAction(cells,true));
		    
		    
		    AddAction(new TutorialBlockerAction(true));
		    
		    
		    // The offset (0, -3) and the -180 degree z rotation are given once with the whole cell
		    // list, and the offset is passed as a Vector3.
		    AddAction(new TutorialArrowCellsAction(
		        new Vector3(0,-3),
		        new Vector3(0,0,-180),
		        cells));

		    AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
		    {
		        Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_15_STEP_1", LocalesCategory.Tutorial),
		        ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
		        ButtonEnabled = true,
		        Position = PopupPosition.Bottom,
		        Type = PopupType.Small
		    } ));
		    
		    AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>(){UILinkKey.TutorialContinueButton}));
		    AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_6_DropdownCactusesTutorial));
		    AddAction(new TutorialCompleteAction());
		    
		    
		    Complete(true);
		}
		
	}
}
