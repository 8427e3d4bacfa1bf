/*
 * Base for configurations that bind notification mediators to their views: subclasses implement
 * Config and call Map, which hands each binding to the injected NotificationMediatorManager.
 */
using MVC.Configurations;
using MVC.Mediator;
using UnityEngine;

namespace MVC.Notification
{
	public abstract class NotificationMediatorConfigurationBase : IConfigurable
	{
		[Injection.Inject]
		private NotificationMediatorManager _mediatorManager;

		/// <summary>
		/// The type parameter's name hides the interface, so the constraint spells out the full
		/// namespace. With immediately set, the mediator is fetched right after mapping instead of
		/// at its first request.
		/// </summary>
		public void Map<INotificationMediator, TTarget>(string prefabPath, bool immediately = false)
			where INotificationMediator : class, MVC.Notification.INotificationMediator<TTarget> where TTarget : MonoBehaviour
		{
			_mediatorManager.Map<INotificationMediator, TTarget>(prefabPath);

			if (immediately)
			{
				_mediatorManager.Get<INotificationMediator>();
			}
		}

		public void Map<INotificationMediator, TTarget>(IMediatorProvider<TTarget> provider, bool immediately = false)
			where INotificationMediator : class, MVC.Notification.INotificationMediator<TTarget> where TTarget : MonoBehaviour
		{
			_mediatorManager.Map<INotificationMediator, TTarget>(provider);

			if (immediately)
			{
				_mediatorManager.Get<INotificationMediator>();
			}
		}

		public abstract void Config(Context.IContext context);
	}
}
