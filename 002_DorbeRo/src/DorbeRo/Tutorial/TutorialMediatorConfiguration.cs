/*
 * Registers the tutorial UI mediators with a mediator context and can remove them again. Config
 * maps each mediator as a singleton whose view comes from a prefab path through a
 * NotificationPrefabProvider. Map records each mediator type so UnloadAll can unmap exactly the
 * types it added.
 */
namespace DorbeRo.Tutorial
{
	using System;
	using System.Collections.Generic;
	using MVC.Configurations;
	using MVC.Mediator;
	using MVC.Notification;
	using MVC.UI.Notification;
	using UnityEngine;

	public class TutorialMediatorConfiguration : IConfigurable
	{
		private readonly List<IMediatorProvider> _providers;
		private readonly HashSet<Type> _mediatorTypes = new HashSet<Type>();
		private readonly IMediatorContext _context;

		public TutorialMediatorConfiguration(IMediatorContext context)
		{
			_context = context;
			_providers = new List<IMediatorProvider>();
		}

		/// <summary>
		/// The context argument is ignored; mapping goes through the context given to the
		/// constructor.
		/// </summary>
		public void Config(Context.IContext context)
		{
			Map<DorbeRo.UI.Tutorial.TutorialBlockMediator, DorbeRo.UI.Tutorial.TutorialBlockView>("TUTORIALBLOCKER", true);
			Map<DorbeRo.UI.Tutorial.TutorialElementsMediator, DorbeRo.UI.Tutorial.TutorialElementsView>("TUTORIALELEMENTSVIEW", true);
			Map<DorbeRo.UI.Tutorial.TutorialArrowMediator, DorbeRo.UI.Tutorial.TutorialArrowView>("TUTORIALARROWVIEW", true);
            Map<DorbeRo.UI.Tutorial.TutorialSlideArrowMediator, DorbeRo.UI.Tutorial.TutorialSlideArrowView>("TUTORIALSLIDEARROWVIEW", true);
            Map<DorbeRo.UI.Tutorial.TutorialPopupMediator, DorbeRo.UI.Tutorial.TutorialPopupView>("TUTORIAL - POPUP", true);
		}

		public void Map<INotificationMediator, TTarget>(string prefabPath, Boolean immediately = false)
			where INotificationMediator : class, IMediator<TTarget> where TTarget : MonoBehaviour
		{
			var provider = new NotificationPrefabProvider<TTarget>(prefabPath);
			_providers.Add(provider);
			// The set keeps one entry per mediator type, so a type mapped twice is unmapped only
			// once.
			_mediatorTypes.Add(typeof(INotificationMediator));
			_context.Map<INotificationMediator>()
				.AsSingleton()
				.Target<TTarget>(provider);
		}

		public void UnloadAll()
		{
			foreach (Type mediatorType in _mediatorTypes)
			{
				_context.Unmap(mediatorType);
			}
			// Empties the lists after unmapping so nothing stays registered here.
			_mediatorTypes.Clear();
			_providers.Clear();
		}
	}
}
