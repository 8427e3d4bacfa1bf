/*
 * Controls the level quit popup. On Mediate it subscribes to the view's close, play and quit
 * signals and loads the popup body prefab asynchronously. Only once loading completes does it
 * install the body, spawn the idle character inside it and set the localized texts. Both buttons
 * close the window, quit also exits the application, and UnMediate removes the signal handlers.
 */
using Base.Managers;
using Injection;
using Traveling;
using Traveling.UI.Windows;
using UnityEngine;
using DorbeRo.Common;
using DorbeRo.ContainerScripts.Helpers;
using DorbeRo.Managers;
using DorbeRo.Utils;

namespace DorbeRo.UI.Windows
{
	public class QuitWindowMediator : BaseWindowMediator<QuitWindowView, WindowData>
	{
		[Inject] private ITBLocalizationManager  _tbLocalizationManager;
		[Inject] private ILoadPrefabHelpManager  _loadPrefabHelpManager;
		[Inject] private ICharacterManager       _characterManager;

		private LevelTargetsMediator _levelTargetsMediator;


		public override void Mediate(object value)
		{
			base.Mediate(value);
			
			Target.CloseClickedSignal += CloseByIconClick;
			Target.PlayClickedSignal += OnPlayClick;
			Target.QuitClickedSignal += OnQuitClick;
			
			_loadPrefabHelpManager
				.LoadPrefab("LEVELQUIT - POPUP", BodyLoadComplete);
		}

		public override void HideEnd()
		{
			base.HideEnd();
			
			_characterManager.Despawn();
		}

		private void BodyLoadComplete(MVC.Unity.PrefabResult result)
		{
			_loadPrefabHelpManager.InitView<LevelQuitBodyView>(result,
				Target.AddBody,
				Target.SetBody);
			
			
			
			// Runs after InitView so GetCharacterContainer can read the body; before SetBody has
			// run the view has no body to return a container from.
			_characterManager.Spawn(new Vector3(0, -380, 0), Target.GetCharacterContainer(), 1);
			_characterManager.PlayAnimation(CharacterAnimationType.Idle);
			
			// Texts are set here rather than in Mediate because the view's text setters do nothing
			// until a body exists.
			UpdateLocales();
		}

		private void OnPlayClick()
		{
			CloseByIconClick();
		}
		
		private void OnQuitClick()
		{
			CloseByIconClick();
			Application.Quit();
		}

		protected override void UpdateLocales()
		{
			Target.SetQuitText(_tbLocalizationManager.Localize("LevelExitPopUpButtonQuit"));
			Target.SetPlayText(_tbLocalizationManager.Localize("LevelExitPopUpButtonPlayOn"));
			Target.SetBodyText(_tbLocalizationManager.Localize("LevelExitPopUpMessage"));
		}
		
		public override void UnMediate()
		{
			base.UnMediate();
			
			Target.CloseClickedSignal -= CloseByIconClick;
			Target.PlayClickedSignal -= OnPlayClick;
			Target.QuitClickedSignal -= OnQuitClick;

			if (_levelTargetsMediator != null)
			{
				_levelTargetsMediator.UnMediate();
			}
		}

	}
}
