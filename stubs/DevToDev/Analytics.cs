// Stand-in for DevToDev (DevToDev analytics SDK): logs every event it is given (Debug.Log) and sends nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    /// <summary>How a currency was got. The game names the bought kind both Purchase and Purchased (two SDK versions); both mean the same.</summary>
    public enum AccrualType { Earned, Purchased, Purchase = Purchased }

    public enum ReferralProperty { Source, Medium, Content, Campaign, Term }

    public enum SocialNetwork { Facebook, Twitter, Vk, GooglePlus }

    public enum ReceiptVerificationStatus { ReceiptValid, ReceiptNotValid, ReceiptServerError, ReceiptSandbox, ReceiptInternalError }

    /// <summary>The parameters of a custom event.</summary>
    public class CustomEventParams
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void AddParam(string key, int value) => _values[key] = value;
        public void AddParam(string key, long value) => _values[key] = value;
        public void AddParam(string key, double value) => _values[key] = value;
        public void AddParam(string key, string value) => _values[key] = value;

        public override string ToString() => Analytics.Format(_values);
    }

    /// <summary>The parameters of a progression (level) event.</summary>
    public class LocationEventParams
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void SetSuccessfulCompletion(bool value) => _values["success"] = value;
        public void SetDuration(long seconds) => _values["duration"] = seconds;
        public void SetSpent(Dictionary<string, int> spent) => _values["spent"] = Analytics.Format(spent.ToDictionary(p => p.Key, p => (object)p.Value));
        public void SetEarned(Dictionary<string, int> earned) => _values["earned"] = Analytics.Format(earned.ToDictionary(p => p.Key, p => (object)p.Value));

        public override string ToString() => Analytics.Format(_values);
    }

    public class ActiveUser
    {
        public void SetUserData(string key, string value) => Analytics.Log($"SetUserData {key}={value}");
        public void SetUserData(string key, int value) => Analytics.Log($"SetUserData {key}={value}");
        public void SetUserData(string key, bool value) => Analytics.Log($"SetUserData {key}={value}");
    }

    public static class Analytics
    {
        private static string _userId;

        public static ActiveUser ActiveUser { get; } = new ActiveUser();

        public static string UserId
        {
            get => _userId;
            set { _userId = value; Log("UserId=" + value); }
        }

        /// <summary>The SDK's own console log; the stand-in logs what it is given either way.</summary>
        public static void SetActiveLog(bool isActive) => Log("SetActiveLog " + isActive);
        /// <summary>
        /// The secret key is ignored here and no session with the DevToDev service is opened,
        /// unlike the SDK, which uses both keys to send events.
        /// </summary>
        public static void Initialize(string appId, string secretKey) => Log("Initialize " + appId);
        public static void StartSession() => Log("StartSession");
        public static void EndSession() => Log("EndSession");
        public static void CurrentLevel(int level) => Log("CurrentLevel " + level);
        public static void LevelUp(int level, Dictionary<string, int> resources) =>
            Log($"LevelUp {level} {Format(resources?.ToDictionary(p => p.Key, p => (object)p.Value))}");
        public static void Tutorial(int step) => Log("Tutorial " + step);
        public static void CustomEvent(string eventName, CustomEventParams eventParams) => Log($"CustomEvent {eventName} {eventParams}");
        public static void CurrencyAccrual(double amount, string currencyName, AccrualType accrualType) =>
            Log($"CurrencyAccrual {amount} {currencyName} {accrualType}");
        public static void Referral(Dictionary<ReferralProperty, string> referral) =>
            Log("Referral " + Format(referral?.ToDictionary(p => p.Key.ToString(), p => (object)p.Value)));
        public static void RealPayment(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode) =>
            Log($"RealPayment {paymentId} {inAppPrice} {inAppName} {inAppCurrencyISOCode}");
        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency) =>
            Log($"InAppPurchase {purchaseId} {purchaseType} {purchaseAmount} {purchasePrice} {purchaseCurrency}");
        public static void SocialNetworkConnect(SocialNetwork socialNetwork) => Log("SocialNetworkConnect " + socialNetwork);
        public static void StartProgressionEvent(string locationName, LocationEventParams eventParams) => Log($"StartProgressionEvent {locationName} {eventParams}");
        public static void EndProgressionEvent(string locationName, LocationEventParams eventParams) => Log($"EndProgressionEvent {locationName} {eventParams}");

        internal static void Log(string message) => Debug.Log("[DevToDev] " + message);

        internal static string Format(Dictionary<string, object> values) =>
            values == null ? "{}" : "{" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}
