/// <summary>
/// Local notification service: clears notifications, and schedules one with a badge number.
/// </summary>
public interface ILocalNotificationService
{
    string defaultSoundName { get; }

    void ClearLocalNotifications();
    void SheduleLocalNotification(LocalNotificationData data, int badgeNumber);
}
