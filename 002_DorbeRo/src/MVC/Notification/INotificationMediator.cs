using MVC.Mediator;

namespace MVC.Notification
{
	/// <summary>
	/// A notice mediator: NotificationPrefabProvider hands it the notice view it loaded.
	/// </summary>
	public interface INotificationMediator<T> : IMediator<T>
	{
	}
}
