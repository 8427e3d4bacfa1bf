/*
 * Implements the notification service with empty methods that schedule and clear nothing, and
 * leaves the sound name null.
 */
namespace DorbeRo.Managers.LocalNotifications
{
    public class MockLocalNotificationService : ILocalNotificationService
    {
        public string defaultSoundName { get; private set; }

        public void ClearLocalNotifications()
        {
        }

        public void SheduleLocalNotification(LocalNotificationData data, int badgeNumber)
        {
        }
    }
}
