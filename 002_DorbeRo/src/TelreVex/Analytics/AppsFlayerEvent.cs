using System.Globalization;
using System.Text;
using System.Collections.Generic;
using CustomDebugLogger;
using UnityEngine;

namespace TelreVex.Analytics
{
    public abstract class AppsFlayerEvent
    {
        private KeyItem _keyAppsFlyer;

        protected KeyItem KeyAppsFlyer
        {
            get
            {
                if (_keyAppsFlyer == null)
                {
                    var keyAppsFlyer = Resources.Load<KeyAppsFlyer>(nameof(KeyAppsFlyer));
                    string bundleId = string.Empty;
                    
#if UNITY_EDITOR
                    bundleId = "com.android.vending";
#else
                    bundleId = Application.identifier;
#endif
                    _keyAppsFlyer = keyAppsFlyer.appsFlyer.Find(x => x.buldleId.Equals(bundleId));
                }

                return _keyAppsFlyer;
            }
        }

        public virtual void Initialization()
        {
            AppsFlyer.setAppsFlyerKey(this.KeyAppsFlyer.appId);
            DebugLogger.D("AppsFlyer - Initialize SDK");

            RetentionDay();
        }
        
        public void RetentionDay()
        {
            int retentionDay = EventStatistic.GetRetentionDay();
            
            if (retentionDay >= 0)
            {
                var sendData = new StringBuilder();
                sendData.Append("day_");
                sendData.Append(retentionDay);
                sendData.Append("_retention");
                
                DebugLogger.D($"AppsFlyer - {sendData}");
                
                AppsFlyer.trackRichEvent(sendData.ToString(), new Dictionary<string, string>());
            }
        }
        public void SessionsInstal()
        {
            int sessionsInstal = EventStatistic.GetSessionsInstal();
            if (sessionsInstal == 1)
            {
                DebugLogger.D("AppsFlyer - 2_sessions_on_install_day");

                AppsFlyer.trackRichEvent("2_sessions_on_install_day", new Dictionary<string, string>());
            }
            
        }
        public void Payment(string currency, float revenue, string quantity, string idPayment)
        {
            DebugLogger.D("AppsFlyer - af_purchase : currency = " + currency + "; revenue = " + revenue);
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_currency", currency);
            eventValues.Add("af_revenue", revenue.ToString(CultureInfo.InvariantCulture));
            eventValues.Add("af_quantity", quantity);
            eventValues.Add("af_order_id", idPayment);
            
            AppsFlyer.trackRichEvent("af_purchase", eventValues);
        }

        public void Deposit(string currency, float revenue)
        {
            string sendData = EventStatistic.GetDepositName();

            if (!string.IsNullOrEmpty(sendData))
            {                
                DebugLogger.D("AppsFlyer - " + sendData + "currency = " + currency + "; revenue = " + revenue);

                AppsFlyer.trackRichEvent(sendData, new Dictionary<string, string>());
            }
        }

        public void CompleteTutorial(int level)
        {
            if (level != 7) return;
            
            int returnLevel = EventStatistic.GetReactedLevel();
            
            if (returnLevel >= level)
                return;

            DebugLogger.D($"AppsFlyer - complete_tutorial");

            AppsFlyer.trackRichEvent("complete_tutorial", new Dictionary<string, string>());
        }

        public void ReachedLevel()
        {
            int currentLevel = MatchManager.Instance.getLevel + 1;

            int returnLevel = EventStatistic.GetReactedLevel();

            if (returnLevel >= currentLevel)
                return;

            switch (currentLevel)
            {
                case 50:
                case 200:
                    AppsFlyer.trackRichEvent("reached_level_" + currentLevel, new Dictionary<string, string>());
                    DebugLogger.D("AppsFlyer - reached_level_" + currentLevel);
                    break;
            }
        }
    }
}
