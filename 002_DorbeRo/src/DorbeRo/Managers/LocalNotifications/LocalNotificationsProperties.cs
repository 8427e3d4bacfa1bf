/*
 * Stores pairs that link notification event names to localization keys, and can be created as an
 * asset from the editor's Data menu. The manager also creates one in code and replaces the array
 * through the setter. Each nested entry is serializable, so the array can be edited in the
 * inspector.
 */
using UnityEngine;
using System;

namespace DorbeRo.Managers.LocalNotifications
{
    [CreateAssetMenu(menuName = "Data/LocalNotifications", fileName = "SO_LocalNotificationsProperties")]
    public class LocalNotificationsProperties : ScriptableObject
    {
        [SerializeField]
        private LocalNotificationLocale[] _notificationsLocales;

        public LocalNotificationLocale[] NotificationsLocales
        {
            get
            {
                return _notificationsLocales;
            }
            set
            {
                _notificationsLocales = value;
            }
        }

        [Serializable]
        public class LocalNotificationLocale
        {
            [SerializeField]
            public string _eventName;
            [SerializeField]
            public string _localeKey;

            /// <summary>
            /// Read-only in code; only the serialized field or an object initializer sets it.
            /// </summary>
            public string EventName
            {
                get
                {
                    return _eventName;
                }
            }

            public string LocaleKey
            {
                get
                {
                    return _localeKey;
                }
                set
                {
                    _localeKey = value;
                }
            }
        }
    }
}
