/*
 * Declares a contract that exposes a default sound name, clears local notifications, and schedules
 * one from data plus a badge number.
 */
namespace DorbeRo.Managers.LocalNotifications {
	public interface ILocalNotificationService {
		string defaultSoundName { get; }
		void ClearLocalNotifications();
		void SheduleLocalNotification(LocalNotificationData data, int badgeNumber);
	}
}
