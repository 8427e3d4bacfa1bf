/*
 * Builds a two-phase tutorial for one level around a 3-by-3 block of cells. First the block is
 * highlighted, a blocker goes up, a pointer marks the centre (4,4), a big popup without an active
 * button appears, the block is enabled and the sequence waits for a move there. Then the
 * ColorCompass power-up is highlighted, the blocker is re-added, a pointer finds a cell holding
 * that power-up, another big popup appears, that power-up type is enabled, and the sequence waits
 * for a move among the same nine cells. An analytics state is reported after each wait before
 * TutorialCompleteAction.
 */
using Base.Managers;
using Match2;
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.Extensions;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Nodes;
using DorbeRo.Nodes.Objects;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Traveling.Managers.Tutorials.Steps.Game
{
    using PowerUp = global::Match2.PowerUp;
    /// <summary>
    /// Derives from MVC.Managers.ActionBase directly; the PowerUp alias declared in this namespace
    /// block binds the name to Match2.PowerUp ahead of any same-named type from the usings.
    /// </summary>
    public class Level_4_Tutorial : MVC.Managers.ActionBase
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;
        
        public Level_4_Tutorial() : base() { }

        public override bool Do()
        {
            Validate();
            return false;
        }

        private void Validate()
        {
            // x and y both run 3 to 5, nine positions centred on (4,4), the pointer target.
            var cells = new List<Vector2>
            {
                new Vector2(3, 3), new Vector2(4, 3), new Vector2(5, 3),
                new Vector2(3, 4), new Vector2(4, 4), new Vector2(5, 4),
                new Vector2(3, 5), new Vector2(4, 5), new Vector2(5, 5)
            };

            AddAction(new TutorialHighlightSpecificCellsAction(cells));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));
            
            AddAction(new TutorialPointAction(new Vector2(), Vector3.zero, new Vector2(4,4)));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_4_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = false,
                    Position = PopupPosition.Top,
                    Type = PopupType.Big
                }));
            
            AddAction(new TutorialEnableSpecificCellsAction(cells));

            AddAction(new TutorialWaitForStep(cells));
            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_4_ColorCompassCreationTutorial));

            AddAction(new TutorialHighlightPowerUpAction(PowerUp.ColorCompass));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));

            AddAction(new TutorialPointCellOfTypeAction(PowerUp.ColorCompass, new Vector2(), Vector3.zero));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_4_STEP_2", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = false,
                    Position = PopupPosition.Top,
                    Type = PopupType.Big
                }));
            
            AddAction(new TutorialEnablePowerUpsOfTypeAction(PowerUp.ColorCompass));
            AddAction(new TutorialWaitForStep(cells));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_4_UseColorCompassTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
