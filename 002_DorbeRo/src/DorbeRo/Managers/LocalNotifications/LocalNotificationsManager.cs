/*
 * Schedules the game's local notifications while the app is in the background and cancels them
 * when it returns to the foreground. Init runs only at the required player level. It subscribes to
 * focus changes, creates the Android service, builds the event-to-locale table and builds the
 * notification list, whose texts are localized through that table. On focus loss, each candidate
 * is checked against live game state (lives, unlimited lives, star chest) to decide whether it
 * applies and to set its delay. Accepted notifications then get a fire time, which is moved into
 * the 10:00–21:59 window where the key allows it. They are sorted by that time and handed to the
 * service with increasing badge numbers.
 */
using Injection;
using System;
using System.Collections.Generic;
using System.Linq;
using Traveling.Managers.Map;
using UnityEngine;
using CustomDebugLogger;
using MVC.Applications;
using DorbeRo.Utils;

namespace DorbeRo.Managers.LocalNotifications
{
    public class LocalNotificationsManager : IInitializeManager
    {
        /// <summary>
        /// Players below this level get no notifications; Init and RegisterAppFocus both return
        /// early.
        /// </summary>
        private const int LEVEL_TO_ENABLE_NOTIFICATIONS = 1;

        /// <summary>
        /// Hour used when a movable notification shares its day with a daily bonus notification.
        /// </summary>
        private const int EVENING_HOUR = 20;
        private const int DAILY_BONUS_EVENING_HOUR = 19;
        /// <summary>
        /// Hours MIN through MAX, inclusive, form the allowed window; with these values 10:00 to
        /// 21:59 counts as in range.
        /// </summary>
        private const int MAX_NOTIFICATION_HOUR = 21;
        private const int MIN_NOTIFICATION_HOUR = 10;
        private const string REMIND_INDEX_KEY = "_remindIndex";
        private const string NOTIFICATION_POP_UP_LAST_SHOW_TIME = "_lastShowTimeNOtificationPopUp";
        private const string SYSTEM_POP_UP_SHOWN_KEY = "_systemPopUpShown";

        //event keys
        private const string LIVES_REFILLED_KEY = "_livesRefilled";
        /// <summary>
        /// Each key below matches one notification entry and, where localized, one entry in the
        /// locale table.
        /// </summary>
        private const string FIRST_LIFE_RESTORED_KEY = "_firstLifeRestored";
        private const string STAR_CHEST_KEY = "_starChest";
        private const string UNLIMITED_LIVES = "_unlimitedLives";
        private const string DAILY_BONUS_KEY = "_dailyBonus";
        private const string DAILY_BONUS_EVENING_KEY = "_dailyBonusEvening";
        private const string ABSENT_3h_KEY = "_absent3h";
        private const string ABSENT_7d_KEY = "_absent7d";
        private const string ABSENT_8d_KEY = "_absent8d";
        private const string ABSENT_9d_KEY = "_absent9d";
        private const string ABSENT_10d_KEY = "_absent10d";
        private const string ABSENT_11d_KEY = "_absent11d";
        private const string ABSENT_12d_KEY = "_absent12d";
        private const string ABSENT_13d_KEY = "_absent13d";
        private const string ABSENT_14d_KEY = "_absent14d";

        /// <summary>
        /// Built in code by SetNotificationProperties; it must exist before InitializeData because
        /// GetLocale reads it.
        /// </summary>
        private LocalNotificationsProperties _properties;

        /// <summary>
        /// Template entries created once per Init. SetNotifications passes these same objects on,
        /// so delays and fire times written during one focus loss stay on them for the next.
        /// </summary>
        private LocalNotificationData[] _notifications;
        private ILocalNotificationService _localNotificationService;

        [Inject]
        private ISettings _settings;
        [Inject]
        private IMapManager _mapManager;
        [Inject]
        private IApplication _application;
        [Inject]
        private ILivesManager _livesManager;
        [Inject]
        private IPlayerManager _playerManager;
        [Inject]
        private ILocalDataManager _localDataManager;
        [Inject]
        private IStarChestManager _starChestManager;
        [Inject]
        private ITBLocalizationManager _tbLocalizationManager;
        [Inject]
        private IWheelOfFortuneManager _wheelOfFortuneManager;

        private bool IsNotificationEnabled
        {
            get
            {
                return _settings.Notifications;
            }
        }

        /// <summary>
        /// Steps run in this order. Properties precede data because localization looks up the
        /// table. The service is created before the first ClearNotifications call and before focus
        /// events can schedule anything. Any notifications left pending from an earlier session are
        /// cleared last.
        /// </summary>
        public void Init()
        {
            if (!IsPushEnabledByLevel())
                return;

            _application.FOCUS += RegisterAppFocus;
            _localNotificationService = new AndroidLocalNotificationService();
            SetNotificationProperties();
            InitializeData();
            ClearNotifications();
        }

        /// <summary>
        /// Maps each event key to a localization key. GetLocale searches this array by event name.
        /// </summary>
        public void SetNotificationProperties()
        {
            _properties = new LocalNotificationsProperties();
            _properties.NotificationsLocales = new LocalNotificationsProperties.LocalNotificationLocale[] {
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = LIVES_REFILLED_KEY,
                    _localeKey = "PUSH_NOTIFICATION_ALL_LIVES_REFILLED"
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = DAILY_BONUS_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_DAILY_BONUS")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_3h_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_0_HOUR_3")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_7d_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_7")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_8d_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_8")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_9d_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_9")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_10d_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_10")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_11d_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_11")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_12d_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_12")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_13d_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_13")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = ABSENT_14d_KEY,
                    _localeKey = ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_14")
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = FIRST_LIFE_RESTORED_KEY,
                    _localeKey = "PUSH_NOTIFICATION_FIRST_LIFE_RESTORED"
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = STAR_CHEST_KEY,
                    _localeKey = "PUSH_NOTIFICATION_STAR_CHEST"
                },
                new LocalNotificationsProperties.LocalNotificationLocale() {
                    _eventName = UNLIMITED_LIVES,
                    _localeKey = "PUSH_NOTIFICATION_UNLIMITED_LIVES"
                }
            };
        }

        /// <summary>
        /// Losing focus with notifications enabled schedules the current set. Regaining focus
        /// cancels everything pending. Losing focus with notifications disabled does nothing. The
        /// service null check covers a focus event that arrives before Init has created the
        /// service.
        /// </summary>
        public void RegisterAppFocus(bool hasFocus)
        {
            if (!IsPushEnabledByLevel())
                return;

            if (_localNotificationService == null)
            {
                return;
            }

            if (!hasFocus && IsNotificationEnabled)
                SetNotifications();
            else if (hasFocus)
                ClearNotifications();
        }

        /// <summary>
        /// Ids start from the static counter and the counter is advanced past them. For example,
        /// the first call assigns ids 0–12 to the 13 entries, and a second call assigns 13–25.
        /// Entries without an explicit span start with a zero delay, which NeedToAddNotification
        /// replaces from game state. The star chest text is left empty here because it is localized
        /// again whenever it is checked.
        /// </summary>
        private void InitializeData()
        {
            int index = _notificationIndex;

            _notifications = new LocalNotificationData[] {
               new LocalNotificationData(index++, LIVES_REFILLED_KEY, GetLocale(LIVES_REFILLED_KEY)),
               new LocalNotificationData(index++, FIRST_LIFE_RESTORED_KEY, GetLocale(FIRST_LIFE_RESTORED_KEY)),
               new LocalNotificationData(index++, UNLIMITED_LIVES, GetLocale(UNLIMITED_LIVES)),
               new LocalNotificationData(index++, STAR_CHEST_KEY, String.Empty, new TimeSpan(1, 0, 0, 0)),
               new LocalNotificationData(index++, ABSENT_3h_KEY, GetLocale(ABSENT_3h_KEY), new TimeSpan(3, 0, 0)),
               new LocalNotificationData(index++, ABSENT_7d_KEY, GetLocale(ABSENT_7d_KEY), new TimeSpan(7, 0, 0, 0)),
               new LocalNotificationData(index++, ABSENT_8d_KEY, GetLocale(ABSENT_8d_KEY), new TimeSpan(8, 0, 0, 0)),
               new LocalNotificationData(index++, ABSENT_9d_KEY, GetLocale(ABSENT_9d_KEY), new TimeSpan(9, 0, 0, 0)),
               new LocalNotificationData(index++, ABSENT_10d_KEY, GetLocale(ABSENT_10d_KEY), new TimeSpan(10, 0, 0, 0)),
               new LocalNotificationData(index++, ABSENT_11d_KEY, GetLocale(ABSENT_11d_KEY), new TimeSpan(11, 0, 0, 0)),
               new LocalNotificationData(index++, ABSENT_12d_KEY, GetLocale(ABSENT_12d_KEY), new TimeSpan(12, 0, 0, 0)),
               new LocalNotificationData(index++, ABSENT_13d_KEY, GetLocale(ABSENT_13d_KEY), new TimeSpan(13, 0, 0, 0)),
               new LocalNotificationData(index++, ABSENT_14d_KEY, GetLocale(ABSENT_14d_KEY), new TimeSpan(14, 0, 0, 0))
           };

            _notificationIndex = index;
        }

        public void ClearNotifications()
        {
            _localNotificationService.ClearLocalNotifications();
        }

        /// <summary>
        /// Runs through the templates in array order. The order matters because AddToNotifications
        /// looks only at entries already added when it adjusts for a daily bonus.
        /// </summary>
        private void SetNotifications()
        {
            List<LocalNotificationData> newNotifications = new List<LocalNotificationData>();

            for (int i = 0; i < _notifications.Length; i++)
            {
                LocalNotificationData notification = _notifications[i];

                if (!NeedToAddNotification(ref notification))
                    continue;

                AddToNotifications(notification, ref newNotifications);
            }
            ScheduleNotifications(newNotifications);
        }

        /// <summary>
        /// Computes the fire time. If a daily bonus entry is already queued, a movable notification
        /// falling on the same calendar day is shifted to 20:00. For example, with the bonus at
        /// 10:00 on the 5th, an absence notice computed for 15:30 on the 5th becomes 20:00 on the
        /// 5th. The daily-bonus-evening entry is added and then removed. It is re-added only when a
        /// free wheel spin is available, with its time set to 19:00 on the day before its computed
        /// date.
        /// </summary>
        private void AddToNotifications(LocalNotificationData notificationToAdd, ref List<LocalNotificationData> notificationDatas)
        {
            int dailyBonusIndex = notificationDatas.FindIndex(data => data.key.Equals(DAILY_BONUS_KEY));
            notificationToAdd.fireTime = GetDateTime(notificationToAdd, dailyBonusIndex >= 0);
            if (dailyBonusIndex >= 0 && CanChangeFireTime(notificationToAdd.key) && notificationToAdd.fireTime.Day == notificationDatas[dailyBonusIndex].fireTime.Day && notificationToAdd.fireTime.Hour != EVENING_HOUR)
            {
                notificationToAdd.fireTime = new DateTime(notificationToAdd.fireTime.Year, notificationToAdd.fireTime.Month, notificationToAdd.fireTime.Day, EVENING_HOUR, 0, 0);
            }
            notificationDatas.Add(notificationToAdd);

            if (notificationToAdd.key.Equals(DAILY_BONUS_EVENING_KEY))
            {
                if (notificationDatas.Contains(notificationToAdd))
                {
                    notificationDatas.Remove(notificationToAdd);
                }
                notificationToAdd.fireTime = new DateTime(notificationToAdd.fireTime.Year, notificationToAdd.fireTime.Month, notificationToAdd.fireTime.Day - 1, DAILY_BONUS_EVENING_HOUR, 0, 0);
                if (_wheelOfFortuneManager.IsFreeSpinAvailable)
                {
                    notificationDatas.Add(notificationToAdd);
                }
            }
        }

        /// <summary>
        /// Returns false to skip a notification. As side effects, it writes a new delay (and for
        /// the star chest a new text) into the entry based on current game state. Keys not matched
        /// here keep their preset delay and are always accepted.
        /// </summary>
        private bool NeedToAddNotification(ref LocalNotificationData notificationData)
        {
            if (notificationData.key.Equals(LIVES_REFILLED_KEY))
            {
                if (_livesManager.LivesCount == _livesManager.MaxLivesCount)
                {
                    return false;
                }
                else
                {
                    // The first missing life arrives when the regeneration timer ends. Each
                    // further missing life adds one regeneration period. For example, with a
                    // maximum of 5 and 2 lives held, the delay is the timer plus 2 periods.
                    if (_livesManager.GetReceiveNewLifeTimeLeft().TotalSeconds > 0)
                        notificationData.secondsSpan = _livesManager.GetReceiveNewLifeTimeLeft();

                    int maxLivesCountCurrent = Mathf.Clamp(_livesManager.MaxLivesCount - (_livesManager.LivesCount + 1), 0, _livesManager.MaxLivesCount);

                    for (int i = 0; i < maxLivesCountCurrent; i++)
                    {
                        notificationData.secondsSpan += _localDataManager.Config.singleLifeTimeRegeneration;
                    }
                }
            }
            else
                if (notificationData.key.Equals(FIRST_LIFE_RESTORED_KEY))
            {
                if (_livesManager.LivesCount < _livesManager.MaxLivesCount && !_livesManager.IsUnlimitedLives)
                {
                    // The delay runs from now (UTC) until the next life arrives, as the lives
                    // manager reports it.
                    notificationData.secondsSpan = (_livesManager.NewLifeReceiveTime).Subtract(TimeHelper.UtcNow());
                }
                else
                {
                    return false;
                }
            }
            else
            if (notificationData.key.Equals(UNLIMITED_LIVES))
            {
                TimeSpan unlimTime = _livesManager.GetUnlimLivesTimeLeft();
                // Fires one hour before unlimited lives run out. The check reads the Hours
                // component of the remaining span, not its total hours.
                if (_livesManager.IsUnlimitedLives && unlimTime.Hours >= 1)
                {
                    notificationData.secondsSpan = unlimTime - new TimeSpan(1, 0, 0);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            if (notificationData.key.Equals(STAR_CHEST_KEY))
            {
                // Text is localized again on each check so the star count placeholder reflects
                // current progress.
                notificationData.contentText = GetLocale(STAR_CHEST_KEY);
                int starsLeft = _starChestManager.NeedStars - _starChestManager.TotalStars;
                // Only a chest that is 1 to 5 stars away gets a notification.
                if (starsLeft < 1 || starsLeft > 5)
                {
                    return false;
                }
            }
            else if (notificationData.key.Equals(DAILY_BONUS_KEY) || notificationData.key.Equals(DAILY_BONUS_EVENING_KEY))
            {
                // Aims for tomorrow at 10:00 local time. Later hours are pulled back by the excess
                // hours and the current UTC minute and second. Earlier hours are pushed forward to
                // 10. The delay is then measured from now.
                DateTime fireTimeDaily = TimeHelper.Now().Add(new TimeSpan(1, 0, 0, 0));

                if (fireTimeDaily.Hour > MIN_NOTIFICATION_HOUR)
                {
                    fireTimeDaily = fireTimeDaily.Subtract(new TimeSpan(0, fireTimeDaily.Hour - MIN_NOTIFICATION_HOUR, System.DateTime.UtcNow.Minute, System.DateTime.UtcNow.Second));
                }

                else if (fireTimeDaily.Hour < MIN_NOTIFICATION_HOUR)
                {
                    fireTimeDaily = fireTimeDaily.Add(new TimeSpan(0, MIN_NOTIFICATION_HOUR - fireTimeDaily.Hour, 0, 0));
                }

                notificationData.secondsSpan = fireTimeDaily.Subtract(TimeHelper.Now());
            }
            return true;
        }

        /// <summary>
        /// Sorting by fire time gives the earliest notification badge 1, the next badge 2, and so
        /// on.
        /// </summary>
        private void ScheduleNotifications(List<LocalNotificationData> notificationDatas)
        {
            notificationDatas = notificationDatas.OrderBy(push => push.fireTime).ToList();
            for (int i = 0; i < notificationDatas.Count; i++)
            {
                _localNotificationService.SheduleLocalNotification(notificationDatas[i], i + 1);
            }
        }

        /// <summary>
        /// Starts from now plus the delay. Fixed-time keys, and times already inside the window,
        /// are returned unchanged. Otherwise the time moves to the window's start: 10:00, or 20:00
        /// for a non-morning key when a daily bonus is queued. A time past 21:59 moves to the next
        /// day; an early-morning time stays on its day. For example, 23:40 on the 3rd becomes 10:00
        /// on the 4th, and 06:00 on the 3rd becomes 10:00 on the 3rd.
        /// </summary>
        private DateTime GetDateTime(LocalNotificationData data, bool dailyBonusExist)
        {
            DateTime fireTime = TimeHelper.Now().Add(data.secondsSpan);

            if (!CanChangeFireTime(data.key) || IsDailyTimeRange(fireTime))
            {
                return fireTime;
            }

            // Exceeds the month length only when a late-evening time falls on the month's last
            // day. That case is handled by the rollover branch below.
            int totalDaysInMonth = fireTime.Day + (fireTime.Hour > MAX_NOTIFICATION_HOUR ? 1 : 0);

            if (totalDaysInMonth > DateTime.DaysInMonth(fireTime.Year, fireTime.Month))
            {
                // The rollover goes to day 1 of the next month, and December moves to January of
                // the next year. For example, 23:00 on 31 December becomes 10:00 on 1 January.
                return new DateTime(fireTime.Month < 12 ? fireTime.Year : fireTime.Year + 1, fireTime.Month < 12 ? fireTime.Month + 1 : 1, fireTime.Hour > MAX_NOTIFICATION_HOUR ? 1 : fireTime.Day, MorningNotification(data.key) || !dailyBonusExist ? MIN_NOTIFICATION_HOUR : EVENING_HOUR, 0, 0);
            }

            return new DateTime(fireTime.Year, fireTime.Month, fireTime.Day + (fireTime.Hour > MAX_NOTIFICATION_HOUR ? 1 : 0), MorningNotification(data.key) || !dailyBonusExist ? MIN_NOTIFICATION_HOUR : EVENING_HOUR, 0, 0);
        }

        /// <summary>
        /// Lives, first-life, star chest and unlimited-lives notifications depend on exact game
        /// timers, so their fire times are never moved.
        /// </summary>
        private bool CanChangeFireTime(string key)
        {
            if (key.Equals(LIVES_REFILLED_KEY) || key.Equals(FIRST_LIFE_RESTORED_KEY) || key.Equals(STAR_CHEST_KEY) || key.Equals(UNLIMITED_LIVES))
                return false;
            return true;
        }

        private bool MorningNotification(string key)
        {
            return key.Equals(DAILY_BONUS_KEY);
        }


        public bool IsDailyTimeRange(DateTime fireTime)
        {
            return fireTime.Hour >= MIN_NOTIFICATION_HOUR && fireTime.Hour <= MAX_NOTIFICATION_HOUR;
        }

        /// <summary>
        /// SingleOrDefault returns null when no entry matches and throws when two entries share an
        /// event name. A missing entry is logged and yields empty text.
        /// </summary>
        private string GetLocale(string eventName)
        {
            LocalNotificationsProperties.LocalNotificationLocale localeProperty = _properties.NotificationsLocales.SingleOrDefault(p => p.EventName == eventName);

            if (localeProperty == null)
            {
                DebugLogger.E("Cannot find locale properties for event: " + eventName, LogColor.orange, LogTags.NOTIFICATIONS_MANAGER);
                return String.Empty;
            }
            string contentText = _tbLocalizationManager.Localize(localeProperty.LocaleKey, LocalesCategory.PushNotifications);
            return CustomReplace(contentText, localeProperty.LocaleKey);
        }

        private bool IsPushEnabledByLevel()
        {
            return _playerManager.Level >= LEVEL_TO_ENABLE_NOTIFICATIONS;
        }


        /// <summary>
        /// Fills placeholders that only some texts contain: the furthest opened episode id for the
        /// seven-day absence text, and the number of stars still needed for the star chest text.
        /// </summary>
        private string CustomReplace(string str, string localeKey)
        {
            switch (localeKey)
            {
                case ("PUSH_NOTIFICATION_NON_ACTIVE_DAY_7"):
                    return str.Replace("{locationName}", _mapManager.MaxOpenedEpisode.Id);
                case ("PUSH_NOTIFICATION_STAR_CHEST"):
                    return str.Replace("{starsCount}", (_starChestManager.NeedStars - _starChestManager.TotalStars).ToString());
                default:
                    return str;
            }
        }

        /// <summary>
        /// Static, so ids keep increasing across manager instances and repeated Init calls instead
        /// of restarting at zero.
        /// </summary>
        static int _notificationIndex = 0;
    }
}
