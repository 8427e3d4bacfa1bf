/*
 * Teaches the hammer in two parts. First, all cells are disabled, and the hammer button is
 * disabled, blocked around and pointed at; after a popup with its button off, the hammer is
 * re-enabled and the steps wait for a tap on it. Then cell (4,8) is highlighted and pointed at
 * under a second popup, and only that cell is enabled while the steps wait for the move on it.
 * Each part reports its own analytics event and runs cleanup. The list ends by waiting for the
 * ability to finish before TutorialCompleteAction.
 */
using Base.Managers;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Traveling.Managers.Tutorials.Steps.Game
{
	public class Level_7_Tutorial : TutorialAction
	{
	        
#pragma warning disable 0649
		[Injection.Inject]
		ITBLocalizationManager _tbLocalizationManager;
#pragma warning restore 0649

        public Level_7_Tutorial()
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
		    // This is the single target cell for the second part, reused by the highlight,
		    // pointer, enable and wait steps.
		    var cells = new System.Collections.Generic.List<Vector2>
		    {
		        new Vector2( 4,8 )
		    };
		    
		    // Cells are disabled first, and the enable step that follows gets an empty list, so no
		    // cell is named for input while the hammer is being selected.
		    AddAction(new TutorialDisableCellsAction() );
		    AddAction(new TutorialEnableSpecificCellsAction(new System.Collections.Generic.List<Vector2>(), true));
		    AddAction(new TutorialEnableButtonAction(false, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.GameHud_Hammer}));
		    AddAction(new TutorialBlockerAction(true, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.GameHud_Hammer}));
		    AddAction(new TutorialArrowAction(
		        new Vector2(0,120),
		        new Vector3(0,0,-180),
		        new System.Collections.Generic.List<UILinkKey>(){UILinkKey.GameHud_Hammer}));
		    
		    
		    AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_7_STEP_1", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = false,
                Position = PopupPosition.Center,
                Type = PopupType.Small
            } ));
            
		    // The hammer is re-enabled only after the popup step, so the tap on it is what ends
		    // the first part.
		    AddAction(new TutorialEnableButtonAction(true, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.GameHud_Hammer}));
		    AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>{UILinkKey.GameHud_Hammer}));
		    
		    
		    AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_7_TapToSelectHammerTutorial));
		    // This cleanup sits between the two parts, after the hammer tap and before the cell
		    // highlight.
		    AddAction(new TutorialCleanupAction());
		    
		    AddAction(new TutorialHighlightSpecificCellsAction(cells,true));
		    
		    
		    AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("TUTORIAL_LEVEL_8_STEP_2", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = false,
                Position = PopupPosition.Center,
                Type = PopupType.Small
            } ));
            
		    // The pointer takes cells[0], which is (4,8), with zero offset and rotation.
		    AddAction(new TutorialPointAction(Vector2.zero,Vector3.zero,cells[ 0 ]));
		    
            AddAction(new TutorialEnableSpecificCellsAction(cells,true));
            AddAction(new TutorialWaitForStep(cells));
            
		    AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial.Level_7_TapToRemoveCubeTutorial));
            AddAction(new TutorialCleanupAction());
            
            
            // The wait for the ability to end is added after the second cleanup, so
            // TutorialCompleteAction runs only once the hammer has finished.
            AddAction(new TutorialWaitForAbilityEnd());
            AddAction(new TutorialCompleteAction());
		    Complete(true);
		}
	}
}
