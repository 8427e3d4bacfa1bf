/*
 * Builds a two-phase tutorial for one level. In the first, seven cells are highlighted, a blocker
 * goes up, a pointer marks (4,5), a small popup without an active button appears, the cells are
 * enabled, and the sequence waits for a move among them. In the second, the RadialBomb power-up is
 * highlighted, a blocker is re-added, a pointer finds a cell holding that power-up, a big popup
 * explains it, and the sequence waits until a RadialBomb is used. An analytics state is reported
 * after each wait, and TutorialCompleteAction ends it.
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
    /// Derives from MVC.Managers.ActionBase directly; within this namespace block the PowerUp alias
    /// binds the name to Match2.PowerUp ahead of any same-named type from the usings.
    /// </summary>
    public class Level_3_Tutorial : MVC.Managers.ActionBase
    {
        [Injection.Inject]
        private ITBLocalizationManager _tbLocalizationManager;
        
        public Level_3_Tutorial() : base() { }

        public override bool Do()
        {
            Validate();
            return false;
        }

        private void Validate()
        {
            // (5,3) plus the 3-by-2 block x 3 to 5, y 4 to 5; the pointer target (4,5) is one of
            // them.
            var cells = new List<Vector2>
                {new Vector2(5, 3), new Vector2(3, 4), new Vector2(4, 4), new Vector2(5, 4), new Vector2(3, 5), new Vector2(4,5), new Vector2(5,5)};

            AddAction(new TutorialHighlightSpecificCellsAction(cells));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));
            
            AddAction(new TutorialPointAction(new Vector2(), Vector3.zero, new Vector2(4,5)));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_3_STEP_1", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = false,
                    Position = PopupPosition.Top,
                    Type = PopupType.Small
                }));
            
            AddAction(new TutorialEnableSpecificCellsAction(cells));
            AddAction(new TutorialWaitForStep(cells));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                    .Level_3_BombCreationTutorial));

            AddAction(new TutorialHighlightPowerUpAction(PowerUp.RadialBomb));

            AddAction(new TutorialBlockerAction(
                true,
                new List<UILinkKey>()));

            AddAction(new TutorialPointCellOfTypeAction(PowerUp.RadialBomb, new Vector2(), Vector3.zero));

            AddAction(new TutorialShowPopupAction(
                new TutorialPopupEntity
                {
                    Text = this._tbLocalizationManager.Localize("TUTORIAL_LEVEL_3_STEP_2", LocalesCategory.Tutorial),
                    ButtonText = this._tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                    ButtonEnabled = false,
                    Position = PopupPosition.Top,
                    Type = PopupType.Big
                }));
            
            // Enabled just before the wait, after the pointer and popup are queued, mirroring the
            // first phase's enable-then-wait pair.
            AddAction(new TutorialEnablePowerUpsOfTypeAction(PowerUp.RadialBomb));
            AddAction(new TutorialWaitForUsePowerUp(PowerUp.RadialBomb));

            AddAction(new TryReportLevelTutorialAnalyticsAction(AnalyticsTutorialState.LevelTutorial
                .Level_3_UseBombTutorial));

            AddAction(new TutorialCompleteAction());

            Complete(true);
        }
    }
}
