/*
 * Runs the postcard guide on the map screen as one fixed sequence of tutorial steps, which Do
 * builds by calling Validate. The steps wait for the left-panel postcard button, lock it, block
 * around it and point at it. A first popup is shown with its own button off, and then only the
 * postcard button can move things on. Next the postcard storage window is opened and a second
 * popup waits for its continue button. Analytics and cleanup run before the blocker and the back
 * lock are lifted, and the last step waits for every window to close.
 */
using Base.Managers;
using Traveling.Managers.Tutorials;
using DorbeRo.Managers;
using DorbeRo.Managers.Analytics;
using DorbeRo.Tutorial;
using DorbeRo.UI.Tutorial;

namespace Assets.Scripts.Traveling.Managers.Tutorials.Steps
{
    public class PostcardsTutorial : MVC.Managers.ActionBase
    {
        
#pragma warning disable 0649
        [Injection.Inject]
        ITBLocalizationManager _tbLocalizationManager;

        [Injection.Inject]
        ITutorialCleanupManager _cleanup;
#pragma warning restore 0649

        /// <summary>
        /// Builds the whole step list through Validate and returns false; Validate itself calls
        /// Complete(true) after the last step is added.
        /// </summary>
        public override bool Do()
        {
            Validate();
            
            return false;
        }

        /// <summary>
        /// Each AddAction call appends one step, so the order of the calls is the order of the
        /// steps, and Complete(true) comes only after all of them.
        /// </summary>
        private void Validate()
        {
            AddAction(new TutorialWaitForExistKey(UILinkKey.BaseHudLeftPanel_PostCards));
            // The postcard button is switched off before the first popup and switched back on
            // after it, so the popup text appears before the tap can count.
            AddAction(new TutorialEnableButtonAction(false, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudLeftPanel_PostCards} ));
            AddAction(new TutorialBlockerAction(true, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudLeftPanel_PostCards}));
            AddAction(new TutorialArrowAction(
                new UnityEngine.Vector2(160f, 11f), 
                new UnityEngine.Vector3(0f, 0f, 90f),
                new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudLeftPanel_PostCards}));
            
            // ButtonEnabled is false because the way forward here is the postcard button itself,
            // not the popup button.
            AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("META_TUTORIAL_POSTCARD_1", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = false,
                Position = PopupPosition.Center,
                Type = PopupType.Small
            } ));
            
            AddAction(new TutorialEnableButtonAction(true, new System.Collections.Generic.List<UILinkKey>(){UILinkKey.BaseHudLeftPanel_PostCards}));
            AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>{UILinkKey.BaseHudLeftPanel_PostCards}));
            AddAction(new TutorialCleanupAction());
            
            
            // The storage window is opened by a tutorial step after cleanup, rather than left to
            // the tap on the postcard button.
            AddAction(new TutorialOpenWindowAction(WindowId.POSTCARD_STORAGE));
            
            
            AddAction(new TutorialShowPopupAction( new TutorialPopupEntity
            {
                Text = _tbLocalizationManager.Localize("META_TUTORIAL_POSTCARD_2", LocalesCategory.Tutorial),
                ButtonText = _tbLocalizationManager.Localize("Continue", LocalesCategory.Default),
                ButtonEnabled = true,
                Position = PopupPosition.Center,
                Type = PopupType.Small
            } ));
            
            
            // The blocker is set again around the postcard button with an extra 0.01f argument,
            // and the wait after it listens only to TutorialContinueButton of the second popup.
            AddAction(new TutorialBlockerAction(true, new System.Collections.Generic.List<UILinkKey>{UILinkKey.BaseHudLeftPanel_PostCards}, 0.01f));
            AddAction(new TutorialWaitForTargetClickAction(new System.Collections.Generic.List<UILinkKey>{UILinkKey.TutorialContinueButton}));

            AddAction(new TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial.MapPostcardTutorial));
            AddAction(new TutorialCleanupAction());
            
            
            // The blocker and the back lock are released only after the analytics report and
            // cleanup, so the player stays fenced in until the guide is done.
            AddAction(new TutorialBlockerAction(false, new System.Collections.Generic.List<UILinkKey>{UILinkKey.BaseHudLeftPanel_PostCards}));
            AddAction(new TutorialDIsableBack(false ));
            
            AddAction(new TutorialWaitForAllWindowsClose());
            
            
            Complete(true);
        }
        
    }
}
