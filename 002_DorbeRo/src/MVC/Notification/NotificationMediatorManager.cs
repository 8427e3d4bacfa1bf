/*
 * Binds notification mediator types to views in the injected mediator context as singletons. The
 * view comes either from a NotificationPrefabProvider built from a prefab path or from a provider
 * passed in. The same context resolves the mediators.
 */
using Context;
using MVC.Initializations;
using MVC.Mediator;
using MVC.UI.Notification;
using UnityEngine;

namespace MVC.Notification
{
	public class NotificationMediatorManager : IInitialize
	{
		private readonly IMediatorContext _context;

		public NotificationMediatorManager(IMediatorContext context)
		{
			_context = context;
		}

		public void Map<INotificationMediator, TTarget>(string prefabPath)
			where INotificationMediator : class, MVC.Notification.INotificationMediator<TTarget> where TTarget : MonoBehaviour
		{
			_context.Map<INotificationMediator>().
			         AsSingleton().
			         Target<TTarget>(new NotificationPrefabProvider<TTarget>(prefabPath));
		}

		public void Map<INotificationMediator, TTarget>(IMediatorProvider<TTarget> provider)
			where INotificationMediator : class, MVC.Notification.INotificationMediator<TTarget> where TTarget : MonoBehaviour
		{
			_context.Map<INotificationMediator>().
			         AsSingleton().
			         Target<TTarget>(provider);
		}

		public INotificationMediator Get<INotificationMediator>() where INotificationMediator : class
		{
			// The cast needs the mediator context to also be an IContext; otherwise it throws
			// InvalidCastException.
			return ((IContext) _context).Get<INotificationMediator>();
		}

		/// <summary>
		/// Nothing is held here that needs releasing.
		/// </summary>
		public override void Dispose()
		{
		}
	}
}
