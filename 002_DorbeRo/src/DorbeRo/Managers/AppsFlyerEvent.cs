/*
 * Base class for the platform-specific AppsFlyer classes. It sets the dev key at initialization
 * and sends rich events for retention, purchases, the first two deposits, tutorial completion and
 * level milestones. The KeyAppsFlyer property lazily loads a ScriptableObject from Resources and
 * picks the entry whose buldleId equals the running app's identifier. Subclasses call
 * base.Initialization before their own platform calls, so the key is set first. The event methods
 * rely on EventStatistic for names and PlayerPrefs markers; only RetentionDay changes those
 * markers, through GetRetentionDay.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using CustomDebugLogger;
using DorbeRo.Managers.Analytics;
using UnityEngine.Purchasing;
using UnityEngine;

namespace DorbeRo.Managers
{
    public abstract class AppsFlyerEvent
    {
        /// <summary>
        /// Caches the entry that matches the current bundle identifier after the first lookup.
        /// </summary>
        private KeyItem _keyAppsFlyer;

        protected KeyItem KeyAppsFlyer
        {
            get
            {
                // List.Find returns null when no entry matches, so in that case the cache stays
                // null and the lookup runs again on the next access.
                if (_keyAppsFlyer == null)
                {
                    var keyAppsFlyer = Resources.Load<KeyAppsFlyer>("SO/KeyAppsFlyer");
                    var bundleId = Application.identifier;
                    _keyAppsFlyer = keyAppsFlyer.appsFlyer.Find(x => x.buldleId.Equals(bundleId));
                }
                return _keyAppsFlyer;
            }
        }

        public virtual void Initialization(long dayInstall)
        {
            // The entry's appId is used as the dev key here; AFAndroid also passes it to init.
            AppsFlyer.setAppsFlyerKey(KeyAppsFlyer.appId);
            DebugLogger.D("AppsFlyer - Initialize SDK: " + KeyAppsFlyer.buldleId, LogColor.none, LogTags.Analytics);
        }

        /// <summary>
        /// Sends "day_7_retention" or "day_30_retention" with no extra values. A -1 from
        /// GetRetentionDay, meaning another day or an already-sent day, sends nothing.
        /// </summary>
        public void RetentionDay(long installTimeStamp)
        {
            var day = EventStatistic.GetRetentionDay(AnalyticsType.AppsFlyer, installTimeStamp);
            if (day < 0)
                return;
            var retentionEventString = new StringBuilder();
            retentionEventString.Append("day_");
            retentionEventString.Append(day);
            retentionEventString.Append("_retention");
            DebugLogger.D("AppsFlyer - " + retentionEventString, LogColor.none, LogTags.Analytics);
            AppsFlyer.trackRichEvent(retentionEventString.ToString(), new Dictionary<string, string>());
        }

        /// <summary>
        /// Formats revenue with the invariant culture, so 4.99 is sent as "4.99" even under locales
        /// that use a decimal comma.
        /// </summary>
        public void Payment(string currency, float revenue, string quantity, string idPayment)
        {
            DebugLogger.D("AppsFlyer - af_purchase : currency = " + currency + "; revenue = " + revenue, LogColor.none, LogTags.Analytics);
            var eventValues = new Dictionary<string, string>
            {
                {"af_currency", currency},
                {"af_revenue", revenue.ToString(CultureInfo.InvariantCulture)},
                {"af_quantity", quantity},
                {"af_order_id", idPayment}
            };
            AppsFlyer.trackRichEvent("af_purchase", eventValues);
        }

        /// <summary>
        /// Only purchase numbers 1 and 2 produce an event; currency and revenue are logged but not
        /// sent with it.
        /// </summary>
        public void Deposit(string currency, float revenue, int purchaseSequenceNumber)
        {
            var depositEvent = EventStatistic.GetDepositName(purchaseSequenceNumber);
            if (string.IsNullOrEmpty(depositEvent))
                return;
            DebugLogger.D("AppsFlyer - " + depositEvent +
                "currency = " + currency + "; revenue = " + revenue, LogColor.none, LogTags.Analytics);
            AppsFlyer.trackRichEvent(depositEvent, new Dictionary<string, string>());
        }

        /// <summary>
        /// Fires only for level 7, and not when the stored reached level is already 7 or more.
        /// Nothing is stored here, so repeat calls keep sending until
        /// EventStatistic.SetReachedLevel records 7 or more.
        /// </summary>
        public void CompleteTutorial(int level)
        {
            if (level != 7)
                return;
            var reactedLevel = EventStatistic.GetReactedLevel(AnalyticsType.AppsFlyer);
            if (reactedLevel >= level)
                return;
            DebugLogger.D("AppsFlyer - complete_tutorial", LogColor.none, LogTags.Analytics);
            AppsFlyer.trackRichEvent("complete_tutorial", new Dictionary<string, string>());
        }
        
        /// <summary>
        /// Sends "reached_level_50" or "reached_level_200" only if the stored level is below it;
        /// for example, stored 49 and level 50 sends. Other levels send nothing, and the stored
        /// level is not updated here.
        /// </summary>
        public void ReachedLevel(int level)
        {
            var reactedLevel = EventStatistic.GetReactedLevel(AnalyticsType.AppsFlyer);
            if (reactedLevel >= level)
                return;
            switch (level)
            {
                case 50:
                case 200:
                    AppsFlyer.trackRichEvent("reached_level_" + level, new Dictionary<string, string>());
                    DebugLogger.D("AppsFlyer - reached_level_" + level, LogColor.none, LogTags.Analytics);
                    break;
            }
        }
    }
}
