/*
 * Leads the player to open the star chest from the right HUD panel. Validate waits for the chest
 * button, disables it, blocks around it and points an arrow at it from the left, then shows a
 * popup with its button off. The chest is then re-enabled, and the steps wait for a press on it.
 * After the analytics report for the second star chest step and cleanup, the blocker is lifted.
 * The sequence then waits for the achieve-reward window to close before Complete(true).
 */
using System.Collections.Generic;
using Base.Managers;
using Traveling.Managers.Tutorials;
using UnityEngine;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Assets.Scripts.Traveling.Managers.Tutorials.Steps
{
    public class StarChestOpenTutorial : MVC.Managers.ActionBase
    {
        
#pragma warning disable 0649
        [Injection.Inject]
        ITBLocalizationManager _tbLocalizationManager;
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
            AddAction(new TutorialWaitForExistKey(UILinkKey.BaseHudRightPanel_StarChest));
            AddAction(new TutorialEnableButtonAction(false, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest} ));
            AddAction(new TutorialBlockerAction(true, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest}));
            // The offset (-160, 11) and -90 degree z rotation are the postcard arrow's (160, 11)
            // and 90 with the signs flipped, which puts the arrow on the other side for a
            // right-panel button.
            AddAction(new TutorialArrowAction(
                new UnityEngine.Vector2(-160f, 11f), 
                new UnityEngine.Vector3(0f, 0f, -90f),
                new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest}));
            
            AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("META_TUTORIAL_STAR_CHEST_2", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = false,
                Position = PopupPosition.Center,
                Type = PopupType.Small
            } ));
            
            AddAction(new TutorialEnableButtonAction(true, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest}));
            // This wait uses TutorialWaitForAnyObjectsButtonClickAction and lists only the chest,
            // so the popup cannot be dismissed in place of opening it.
            AddAction(new TutorialWaitForAnyObjectsButtonClickAction(new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest}));
            
            AddAction(new TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial.MapStarChest_2_Tutorial));
            AddAction(new TutorialCleanupAction());
            
            AddAction(new TutorialBlockerAction(false, new System.Collections.Generic.List<UILinkKey>{UILinkKey.BaseHudRightPanel_StarChest}));
            
            // The last wait holds the sequence until the ACHIEVE_REWARD window closes; it is the
            // one step here that depends on a window.
            AddAction(new TutorialWaitForWindowClose(WindowId.ACHIEVE_REWARD));
            
            
            Complete(true);
        }
    }
}
