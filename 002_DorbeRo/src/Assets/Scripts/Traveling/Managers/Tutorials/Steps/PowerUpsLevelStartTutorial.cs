/*
 * Guides the first choice of a power-up on the level start screen. Validate waits until the color
 * bomb, rocket and bomb slots all exist, blocks the level start body, points one arrow at all
 * three slots and shows a bottom popup whose own button is off. A tap on any of the three slots
 * moves the steps on. The power-up analytics event and cleanup follow that tap, and the blocker on
 * the three slots is lifted last, just before Complete(true).
 */
using Base.Managers;
using Traveling.Managers.Tutorials;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Assets.Scripts.Traveling.Managers.Tutorials.Steps
{
    public class PowerUpsLevelStartTutorial : MVC.Managers.ActionBase
    {
        
#pragma warning disable 0649
        [Injection.Inject]
        ITBLocalizationManager _tbLocalizationManager;

        [Injection.Inject]
        ITutorialCleanupManager _cleanup;
#pragma warning restore 0649

        /// <summary>
        /// Builds the step list through Validate and returns false.
        /// </summary>
        public override bool Do()
        {
            Validate();
            
            return false;
        }

        private void Validate()
        {
            // The three existence waits are added before any overlay step, one key each, so the
            // overlay is placed only once every slot is present.
            AddAction(new TutorialWaitForExistKey(UILinkKey.LevelStart_ColorBomb));
            AddAction(new TutorialWaitForExistKey(UILinkKey.LevelStart_Rocket));
            AddAction(new TutorialWaitForExistKey(UILinkKey.LevelStart_Bomb));
            AddAction(new TutorialBlockerAction(true, new System.Collections.Generic.List<UILinkKey>{UILinkKey.LevelStart_Body}));
            // A single arrow step takes all three keys, with offset (0, 140) and a -180 degree
            // rotation about z.
            AddAction(new TutorialArrowAction(
                new UnityEngine.Vector2(0f, 140f), 
                new UnityEngine.Vector3(0f, 0f, -180f),
                new System.Collections.Generic.List<UILinkKey>{UILinkKey.LevelStart_ColorBomb, UILinkKey.LevelStart_Rocket, UILinkKey.LevelStart_Bomb}));
            
            AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("META_TUTORIAL_BOOSTERS_1", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = false,
                Position = PopupPosition.Bottom
            } ));
            
            // Any of the three slots in this list ends the wait; the continue button is not
            // listed, which matches ButtonEnabled = false in the popup above.
            AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>(){
                UILinkKey.LevelStart_ColorBomb, UILinkKey.LevelStart_Rocket, UILinkKey.LevelStart_Bomb}));
            
            AddAction(new TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial.MapSelectPowerUpTutorial));
            AddAction(new TutorialCleanupAction());
            
            // The blocker is released with the three slot keys rather than LevelStart_Body, the
            // key it was set with.
            AddAction(new TutorialBlockerAction(false, new System.Collections.Generic.List<UILinkKey>{
                UILinkKey.LevelStart_ColorBomb, UILinkKey.LevelStart_Rocket, UILinkKey.LevelStart_Bomb}));
            
            Complete(true);
        }
    }
}
