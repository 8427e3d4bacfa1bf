// Stand-in for Facebook.Unity (Facebook SDK for Unity): logs what it is given and sends nothing; Init completes at once, nobody is ever logged in, Graph calls and dialogs answer with an error.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }

    public class AccessToken
    {
        /// <summary>Nobody logs in here, so there is never a token.</summary>
        public static AccessToken CurrentAccessToken => null;
    }

    internal sealed class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        /// <summary>
        /// Always empty here; the SDK's results carry the raw response text.
        /// </summary>
        public string RawResult { get; set; } = string.Empty;
        public AccessToken AccessToken => null;
        public Texture2D Texture => null;
        public string PostId => null;
        public IEnumerable<string> To => null;
        public override string ToString() => $"{{\"error\":\"{Error}\",\"cancelled\":{Cancelled.ToString().ToLowerInvariant()}}}";
    }

    public static class FB
    {
        private const string NotLoggedIn = "Not logged in: the Facebook stand-in sends nothing.";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => false;

        public static void Init(InitDelegate onInitComplete = null)
        {
            Debug.Log("[Facebook] Init");
            IsInitialized = true;
            // The callback runs before Init returns; the SDK calls it later, once its asynchronous
            // initialization has finished.
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("[Facebook] ActivateApp");

        public static void LogOut() => Debug.Log("[Facebook] LogOut");

        /// <summary>The login dialog is never shown: the answer is a cancelled login.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Debug.Log("[Facebook] LogInWithReadPermissions " + string.Join(",", permissions ?? Enumerable.Empty<string>()));
            callback?.Invoke(new Result { Cancelled = true });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Debug.Log($"[Facebook] API {method} {query}");
            callback?.Invoke(new Result { Error = NotLoggedIn });
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log($"[Facebook] FeedShare to={toId} link={link} name={linkName}");
            callback?.Invoke(new Result { Error = NotLoggedIn });
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Debug.Log($"[Facebook] AppRequest \"{message}\" to={string.Join(",", to ?? Enumerable.Empty<string>())}");
            callback?.Invoke(new Result { Error = NotLoggedIn });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log($"[Facebook] LogAppEvent {logEvent} {valueToSum} {Format(parameters)}");

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) =>
            Debug.Log($"[Facebook] LogPurchase {logPurchase} {currency} {Format(parameters)}");

        private static string Format(Dictionary<string, object> parameters) =>
            parameters == null ? "" : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
    }

    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
        public const string InitiatedCheckout = "fb_mobile_initiated_checkout";
        public const string Rated = "fb_mobile_rate";
        public const string Searched = "fb_mobile_search";
        public const string UnlockedAchievement = "fb_mobile_achievement_unlocked";
        public const string ViewedContent = "fb_mobile_content_view";
    }

    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string ContentType = "fb_content_type";
        public const string Currency = "fb_currency";
        public const string Description = "fb_description";
        public const string Level = "fb_level";
        public const string NumItems = "fb_num_items";
        public const string PaymentInfoAvailable = "fb_payment_info_available";
        public const string Success = "fb_success";
    }
}
