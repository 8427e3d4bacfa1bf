/*
 * Introduces the star chest button on the right HUD panel with the same setup as
 * StarChestOpenTutorial: wait for the button, disable it, block around it and point at it, then
 * show the first star chest popup. Here the popup's own button is enabled, the chest is re-enabled
 * too, and the click wait accepts either target. The player can therefore move on without opening
 * the chest. Analytics for the first star chest step and cleanup follow, then the blocker is
 * lifted and Complete(true) is called, with no wait for any window.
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
    public class StarChestTutorial : MVC.Managers.ActionBase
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
            AddAction(new TutorialWaitForExistKey(UILinkKey.BaseHudRightPanel_StarChest));
            AddAction(new TutorialEnableButtonAction(false, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest} ));
            AddAction(new TutorialBlockerAction(true, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest}));
            AddAction(new TutorialArrowAction(
                new UnityEngine.Vector2(-160f, 11f), 
                new UnityEngine.Vector3(0f, 0f, -90f),
                new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest}));
            
            AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("META_TUTORIAL_STAR_CHEST_1", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = true,
                Position = PopupPosition.Center,
                Type = PopupType.Small
            } ));
            
            // The chest is re-enabled right after the popup step, so both targets of the next wait
            // can be tapped.
            AddAction(new TutorialEnableButtonAction(true, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudRightPanel_StarChest}));
            // Two keys are listed here: a tap on either the chest or TutorialContinueButton ends
            // the wait.
            AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>{UILinkKey.BaseHudRightPanel_StarChest, UILinkKey.TutorialContinueButton}));
            
            AddAction(new TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial.MapStarChest_1_Tutorial));
            AddAction(new TutorialCleanupAction());
            
            AddAction(new TutorialBlockerAction(false, new System.Collections.Generic.List<UILinkKey>{UILinkKey.BaseHudRightPanel_StarChest}));
            
            Complete(true);
        }
    }
}
