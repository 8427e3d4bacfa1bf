/*
 * A ScriptableObject asset holding an inspector-edited array that pairs event-name strings with
 * locale-key strings.
 */
using System;
using UnityEngine;

//Файл правил появления нотификаций - содержит перечисление событий, по которым появляется нотификация, настроенной в этом файле
[CreateAssetMenu(menuName = "Data/LocalNotifications", fileName = "SO_LocalNotificationsProperties")]
public class LocalNotificationsProperties : ScriptableObject
{
    [SerializeField] private LocalNotificationLocale[] _notificationsLocales;

    /// <summary>
    /// Returns the serialized array itself, not a copy, so callers can change its entries.
    /// </summary>
    public LocalNotificationLocale[] NotificationsLocales => _notificationsLocales;

    [Serializable]
    public class LocalNotificationLocale
    {
        [SerializeField] private string _eventName;
        
        [SerializeField] private string _localeKey;

        public string EventName => _eventName;

        public string LocaleKey
        {
            // The key is writable at runtime while the event name is read-only; setting it changes
            // the shared asset instance.
            get => _localeKey;
            set => _localeKey = value;
        }
    }
}
