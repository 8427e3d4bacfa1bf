/*
 * Keeps small analytics counters in PlayerPrefs: which retention day (7 or 30) is due, how many
 * launches happened on the install day, and the last stored reached level, plus a label for the
 * first two purchases. Each getter reads the same key its setter writes, so a getter's answer
 * changes only after the matching setter stores a new value. The retention check therefore keeps
 * reporting a day until SetRetationDay records it.
 */
using UnityEngine;
using Helpers;

namespace TelreVex.Analytics
{
    public static class EventStatistic
    {
        private const string DAY_RETATION_KEY = "dayRetation";
        private const string LAUNCH_APP_KEY = "launchApp";
        private const string LEVEL_REACHED_KEY = "levelReached";

        public static int GetRetentionDay()
        {
            System.DateTime dateInstal = DateOptions.UnixTimeStampToDateTimeSeconds(PlayerProgressManager.Instance.progress.dayInstal);
            // Counts whole days since install, truncated. Only 7 and 30 can be returned, and only
            // while the stored day is lower: after SetRetationDay(7), day 7 gives -1 but day 30
            // still gives 30. Every other day gives -1.
            int differenceDay = (System.DateTime.UtcNow - dateInstal).Days;

            switch (differenceDay)
            {
                case 7:
                case 30:
                    int retationGotDay = 0;
                    if (PlayerPrefs.HasKey(DAY_RETATION_KEY))
                    {
                        retationGotDay = PlayerPrefs.GetInt(DAY_RETATION_KEY);
                    }

                    if (retationGotDay >= differenceDay)
                    {
                        differenceDay = -1;
                    }
                    break;

                default:
                    differenceDay = -1;
                    break;
            }

            return differenceDay;
        }

        public static void SetRetationDay(int differenceDay)
        {
            PlayerPrefs.SetInt(DAY_RETATION_KEY, differenceDay);
        }
        public static int GetSessionsInstal()
        {
            System.DateTime dateInstal = DateOptions.UnixTimeStampToDateTimeSeconds(PlayerProgressManager.Instance.progress.dayInstal);
            System.DateTime dateNow = System.DateTime.UtcNow;
            int instalSessions = -1;

            // Outside the install calendar day the method returns -1. On that day it returns the
            // stored launch count, first initialising a missing key to 0.
            if ((dateInstal.Day == dateNow.Day) && (dateInstal.Month == dateNow.Month) && (dateInstal.Year == dateNow.Year))
            {
                instalSessions = 0;
                if (PlayerPrefs.HasKey(LAUNCH_APP_KEY))
                {
                    instalSessions = PlayerPrefs.GetInt(LAUNCH_APP_KEY);
                }
                else
                {
                    instalSessions = 0;
                    SetSessionInstal(instalSessions);
                }
            }
            return instalSessions;
        }
        public static void SetSessionInstal(int countLaunchApp)
        {
            PlayerPrefs.SetInt(LAUNCH_APP_KEY, countLaunchApp);
        }

        public static string GetDepositName()
        {
            string deposit = string.Empty;

            // Purchase numbers 1 and 2 map to labels. Every other number, including 5, returns an
            // empty string.
            switch (PlayerProgressManager.Instance.progress.purchaseSequenceNumber)
            {
                case 1:
                    deposit = "1_st_deposit";
                    break;

                case 2:
                    deposit = "2_nd deposit";
                    break;

                case 5:
                    break;
            }
            return deposit;
        }

        public static int GetReactedLevel()
        {
            // Returns 0 when no level has been stored yet.
            int value = 0;
            if (PlayerPrefs.HasKey(LEVEL_REACHED_KEY))
            {
                value = PlayerPrefs.GetInt(LEVEL_REACHED_KEY);
            }
            return value;
        }

        public static void SetReactedLevel(int level)
        {
            PlayerPrefs.SetInt(LEVEL_REACHED_KEY, level);
        }
    }
}
