/*
 * Stores per-analytics-type markers in PlayerPrefs under a fixed prefix plus the AnalyticsType
 * name, so one type's markers never collide with another's. GetRetentionDay both checks and
 * records, which makes a day-7 or day-30 retention value come out at most once per type and day.
 * The Set methods overwrite markers directly, and GetReactedLevel reads one back with 0 as its
 * default. GetDepositName turns a purchase sequence number into an event name.
 */
using BackOfficeSDK;
using CustomDebugLogger;
using DorbeRo.Settings;
using UnityEngine.Purchasing;
using UnityEngine;
using DorbeRo.Traveling.Managers.Player;
using DorbeRo.Utils.Time;

namespace DorbeRo.Managers.Analytics
{
    public static class EventStatistic
    {
        private const string DayRetention = "DayRetention";
        private const string ReachedLevel = "ReachedLevel";


        /// <summary>
        /// Returns 7 or 30 only on the first call of that day count for the given type, and -1
        /// otherwise. For example, an install at 15:00 on day D and a call at 09:00 on D+7 give
        /// 7.375 days, which the int cast turns into 7.
        /// </summary>
        public static int GetRetentionDay(AnalyticsType type, long installTimeStamp)
        {
            DebugLogger.D("RETENTION DAY REQUESTED : " + installTimeStamp);
            var installDateTime = installTimeStamp.UnixTimeStampToDateTimeSeconds();
            // Drops the time of day, so days are counted from midnight of the install date rather
            // than from the install moment.
            installDateTime = new System.DateTime(installDateTime.Year, installDateTime.Month, installDateTime.Day);
            var differenceDay = (int) (System.DateTime.UtcNow - installDateTime).TotalDays;
            if (differenceDay != 7 && differenceDay != 30)
                return -1;
            // For AnalyticsType.AppsFlyer the key becomes "DayRetentionAppsFlyer"; each type gets
            // its own key.
            var key = DayRetention + type;
            var prevDay = PlayerPrefs.GetInt(key, -1);
            // A second call on the same day returns -1. A call on day 30 after a stored 7 differs
            // from the stored value, so it proceeds and overwrites it.
            if (prevDay == differenceDay)
                return -1;
            PlayerPrefs.SetInt(key, differenceDay);
            return differenceDay;
        }

        public static int GetReactedLevel(AnalyticsType type)
        {
            var key = ReachedLevel + type;
            // Returns 0 when the key was never set, so every level above 0 counts as not yet
            // reached.
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : 0;
        }

        public static string GetDepositName(int purchaseSequenceNumber)
        {
            // Only the first two purchases have event names. Any other number returns an empty
            // string, which AppsFlyerEvent.Deposit treats as "send nothing".
            switch (purchaseSequenceNumber)
            {
                case 1:
                    return "1_st_deposit";
                case 2:
                    return "2_nd deposit";
                default:
                    return string.Empty;
            }
        }

        public static void SetRetentionDay(AnalyticsType type, int differenceDay)
        {
            var key = DayRetention + type;
            // Writes without any check, which can also reset the value GetRetentionDay compares
            // against.
            PlayerPrefs.SetInt(key, differenceDay);
        }

        public static void SetReachedLevel(AnalyticsType type, int level)
        {
            var key = ReachedLevel + type;
            // Overwrites the stored level even with a lower one. AppsFlyerEvent compares against
            // this value but never writes it.
            PlayerPrefs.SetInt(key, level);
        }
    }
}
