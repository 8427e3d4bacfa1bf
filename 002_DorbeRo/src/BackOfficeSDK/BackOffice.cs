/*
 * Forwards game events from Unity to the static methods of one Android Java class, using
 * AndroidJavaClass.CallStatic. AppOpen must run first: it creates and caches the Java class handle
 * and reports the app open with the app id, an optional game user id and a GPU description.
 * Purchase, SendEvent and the GameUserId, TrackerId, PushToken and Referrer setters check that
 * cached handle; if AppOpen has not run, they log a message and send nothing. LevelAttempt and
 * ProductMovement convert their info objects to CustomParams and send them through SendEvent under
 * fixed event names.
 */
using UnityEngine;

namespace BackOfficeSDK
{
    public sealed class BackOffice
    {
        /// <summary>
        /// Fully qualified name of the Java class that receives every call; AppOpen and LogEnable
        /// both build handles from it.
        /// </summary>
        private static string AndroidClassPath = "com.playwar.backoffice.unity.BackOfficeUnity";

        /// <summary>
        /// Null until AppOpen assigns it, and the null checks in the senders rely on that to
        /// enforce the "AppOpen first" order.
        /// </summary>
        private static AndroidJavaClass _cacheJavaClass;

        /// <summary>
        /// Same as the two-argument overload, with a null game user id passed through to Java.
        /// </summary>
        public static void AppOpen(string appId)
        {
            AppOpen(appId, null);
        }

        public static void AppOpen(string appId, string gameUserId)
        {
            // A new handle is created on each call and replaces the cached one, so calling AppOpen
            // again is allowed.
            _cacheJavaClass = new AndroidJavaClass(AndroidClassPath);

            // Vendor and device name are joined by one space; for example, "ARM" and "Mali-G78"
            // give "ARM Mali-G78".
            string deviceInfo = SystemInfo.graphicsDeviceVendor + " " + SystemInfo.graphicsDeviceName;

            _cacheJavaClass.CallStatic("appOpen", appId, gameUserId, deviceInfo);
        }

        /// <summary>
        /// 平台消費成功事件
        /// </summary>
        /// <param name="price">價格</param>
        /// <param name="currency">幣種</param>
        /// <param name="productId">道具ID</param>
        /// <param name="transactionId">商店交易ID</param>
        public static void Purchase(double price, string currency, string productId, string transactionId = null)
        {
            if (_cacheJavaClass == null)
            {
                Debug.Log("[BackOffice][Purchase] Error: before sending an event, you need to call the method \"AppOpen\"");
                return;
            }
            // A missing transaction id is sent to Java as an empty string, not null.
            transactionId = transactionId == null ? string.Empty : transactionId;
            _cacheJavaClass.CallStatic("purchase", price, currency, productId, transactionId);
        }

        /// <summary>
        /// Set game user id.
        /// </summary>
        /// <value>The game user identifier.</value>
        public static string GameUserId
        {
            set
            {
                if (_cacheJavaClass == null)
                {
                    Debug.Log("[BackOffice][GameUserId] Error: before sending an event, you need to call the method \"AppOpen\"");
                    return;
                }
                _cacheJavaClass.CallStatic("setGameUserId", value);
            }
        }

        /// <summary>
        /// Set tracker id.
        /// </summary>
        /// <value>The tracker identifier.</value>
        public static string TrackerId
        {
            set
            {
                if (_cacheJavaClass == null)
                {
                    Debug.Log("[BackOffice][TrackerId] Error: before sending an event, you need to call the method \"AppOpen\"");
                    return;
                }
                _cacheJavaClass.CallStatic("setTrackerId", value);
            }
        }

        /// <summary>
        /// Set push token.
        /// </summary>
        /// <value>The push token.</value>
        public static string PushToken
        {
            set
            {
                if (_cacheJavaClass == null)
                {
                    Debug.Log("[BackOffice][PushToken] Error: before sending an event, you need to call the method \"AppOpen\"");
                    return;
                }
                _cacheJavaClass.CallStatic("setPushToken", value);
            }
        }

        /// <summary>
        /// Set referrer.
        /// </summary>
        /// <value>The referrer.</value>
        public static string Referrer
        {
            set
            {
                if (_cacheJavaClass == null)
                {
                    Debug.Log("[BackOffice][Referrer] Error: before sending an event, you need to call the method \"AppOpen\"");
                    return;
                }
                _cacheJavaClass.CallStatic("setReferrer", value);
            }
        }

        /// <summary>
        /// Set client version.
        /// </summary>
        /// <value>The client version.</value>
        public static string ClientVersion
        {
            set
            {
                return;
            }
        }

        /// <summary>
        /// Set log enable.
        /// </summary>
        /// <value><c>true</c> if log enable; otherwise, <c>false</c>.</value>
        public static bool LogEnable
        {
            set
            {
                // Unlike the other setters, this works before AppOpen: it falls back to a
                // temporary handle that is used once and not cached, so logging can be switched on
                // before startup.
                if (_cacheJavaClass != null)
                {
                    _cacheJavaClass.CallStatic("setLogEnable", value);
                }
                else
                {
                    AndroidJavaClass androidJavaClass = new AndroidJavaClass(AndroidClassPath);
                    androidJavaClass.CallStatic("setLogEnable", value);
                }
            }
        }

        /// <summary>
        /// Sends a custom event (Only used to send a user-defined event).
        /// </summary>
        /// <param name="eventName">Event token. (only letters, numbers and underscores)</param>
        /// <param name="param">Event param.</param>
        public static void SendEvent(string eventName, CustomParams param = null)
        {
            if (_cacheJavaClass == null)
            {
                Debug.Log("[BackOffice][SendEvent] Error: before sending an event, you need to call the method \"AppOpen\"");
                return;
            }
            // With params, the three typed maps from CustomParams go to Java as separate
            // arguments; without params, all three are passed as null.
            if (param != null)
            {
                _cacheJavaClass.CallStatic("sendEvent", eventName, param.DoubleMap(), param.LongMap(), param.StringMap());
            }
            else
            {
                _cacheJavaClass.CallStatic("sendEvent", eventName, null, null, null);
            }
        }

        /// <summary>
        /// 内建关卡事件
        /// </summary>
        /// <param name="levelAttemptInfo">内建关卡事件详细信息</param>
        public static void LevelAttempt(LevelAttemptInfo levelAttemptInfo)
        {
            // levelAttemptInfo must not be null, because toCustomParams is called on it directly
            // before SendEvent runs its own checks.
            SendEvent("EventsLevelAttempts", levelAttemptInfo.toCustomParams());
        }

        /// <summary>
        /// 货品交易事件
        /// </summary>
        /// <param name="productMovementInfo">货品交易详细信息</param>
        public static void ProductMovement(ProductMovementInfo productMovementInfo)
        {
            // Same path as LevelAttempt, under the fixed event name "EventsProductMovement"; a
            // null productMovementInfo throws before anything is sent.
            SendEvent("EventsProductMovement", productMovementInfo.toCustomParams());
        }
    }
}
