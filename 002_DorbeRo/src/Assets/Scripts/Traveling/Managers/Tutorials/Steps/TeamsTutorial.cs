/*
 * Builds the team tutorial as an ordered queue of actions: Do calls Validate, which adds every
 * step with AddAction and then calls Complete. The steps wait for the team button in the bottom
 * HUD panel, point an arrow at it, show a popup, wait for a press of that button, open the clans
 * window, show a second popup closed by its continue button, and finally wait for all windows to
 * close. Analytics actions sit between the stages to report how far the player got.
 */
namespace Assets.Scripts.Traveling.Managers.Tutorials.Steps
{
	using System.Collections.Generic;
	using Base.Managers;
	using Injection;
	using MVC.Managers;
	using UnityEngine;
	using DorbeRo.Managers;
	using DorbeRo.Managers.Analytics;
	using DorbeRo.Tutorial;
	using DorbeRo.UI.Tutorial;

	public class TeamsTutorial : ActionBase
	{
		/// <summary>
		/// Injected before Do runs; Validate reads it to localize both popups, so a missing
		/// injection fails while the queue is being built.
		/// </summary>
		[Inject]
		private ITBLocalizationManager _tbLocalizationManager;

		/// <summary>
		/// Each call queues the whole sequence again and returns false.
		/// </summary>
		public override bool Do()
		{
			Validate();

			return false;
		}

		public TeamsTutorial()
		{
		}

		private void Validate()
		{
			AddAction(new TutorialWaitForExistKey(UILinkKey.BaseHudBottomPanel_Team));
			// The team button is disabled while the first popup shows and is only re-enabled just
			// before the click on it is awaited.
			AddAction(new TutorialEnableButtonAction(false, new List<UILinkKey>() {UILinkKey.BaseHudBottomPanel_Team}));
			AddAction(new TutorialBlockerAction(true, new List<UILinkKey>() {UILinkKey.BaseHudBottomPanel_Team}, 0.4f));
			AddAction(new TutorialArrowAction(new Vector2(160, 11), new Vector3(0, 0, 90), new List<UILinkKey>() {UILinkKey.BaseHudBottomPanel_Team}));
			AddAction(new TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial.TeamTutorial_1));
			// ButtonEnabled is false here, so this popup is left by pressing the team button
			// rather than its own button.
			AddAction(new TutorialShowPopupAction(new TutorialPopupEntity()
			{
				Text = "<size=300> <sprite=9></size> \n \n " +
				       _tbLocalizationManager.Localize("META_TUTORIAL_TEAM_1_1", LocalesCategory.Tutorial) +
				       " \n \n \n<align=\"left\"><line-height=95%><sprite=11> " +
				       _tbLocalizationManager.Localize("META_TUTORIAL_TEAM_1_2", LocalesCategory.Tutorial) +
				       " <line-height=150%> \n<line-height=95%><sprite=12> " +
				       _tbLocalizationManager.Localize("META_TUTORIAL_TEAM_1_3", LocalesCategory.Tutorial) +
				       " <line-height=150%> \n<line-height=95%><sprite=10> " +
				       _tbLocalizationManager.Localize("META_TUTORIAL_TEAM_1_4", LocalesCategory.Tutorial) +
				       " <line-height=150%> \n",
				ButtonText = _tbLocalizationManager.Localize("Continue"),
				ButtonEnabled = false,
				Position = PopupPosition.Center,
				Type = PopupType.Big
			}));
			AddAction(new TutorialEnableButtonAction(true,new List<UILinkKey>() {UILinkKey.BaseHudBottomPanel_Team}));
			AddAction(new TutorialWaitForAnyObjectsButtonClickAction(new List<UILinkKey>(){UILinkKey.BaseHudBottomPanel_Team}));
			AddAction(new TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial.TeamTutorial_1_2));
			AddAction(new TutorialCleanupAction());
			AddAction(new TutorialBlockerAction(true,new List<UILinkKey>() {UILinkKey.BaseHudBottomPanel_Team},0.01f));
			AddAction(new TutorialOpenWindowAction(WindowId.CLANS));
			AddAction(new TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial.TeamTutorial_2));
			AddAction(new TutorialShowPopupAction(new TutorialPopupEntity()
			{
				Text = _tbLocalizationManager.Localize("META_TUTORIAL_TEAM_2",LocalesCategory.Tutorial), 
				ButtonText = _tbLocalizationManager.Localize("Continue"),
				ButtonEnabled = true,
				Position = PopupPosition.Center,
				Type = PopupType.Big
			}));		
			AddAction(new TutorialBlockerAction(true,new List<UILinkKey>() {UILinkKey.BaseHudLeftPanel_PostCards},0.01f));
			// The second popup enables its button, so this click on TutorialContinueButton is what
			// moves the tutorial on.
			AddAction(new TutorialWaitForTargetClickAction(new List<UILinkKey>() {UILinkKey.TutorialContinueButton}));
			AddAction(new TryReportMapTutorialAnalyticsAction(AnalyticsTutorialState.MapTutorial.TeamTutorial_2_1));
			AddAction(new TutorialCleanupAction());
			AddAction(new TutorialBlockerAction(false,new List<UILinkKey>() {UILinkKey.BaseHudBottomPanel_Team},-1));
			AddAction(new TutorialDIsableBack(false));
			AddAction(new TutorialWaitForAllWindowsClose());
			Complete();
		}
	}
}
