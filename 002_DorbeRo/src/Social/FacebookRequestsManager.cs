/*
 * Wraps the Facebook SDK's app-request calls (send, list received, delete) and reports every
 * outcome through one static event per operation. Each public method starts an asynchronous SDK
 * call whose callback sorts the result into failed, cancelled or succeeded. Raw JSON is
 * deserialized with LocalDataManager into the SendData types, and requestState is then set by
 * hand. Off mobile, sending and listing do nothing, while deleting reports a success at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomDebugLogger;
using Facebook.Unity;
using TelreVex.Wonderland;
using UnityEngine;


namespace Social {
    public static class FacebookRequestsManager {
        #region EventHandlers

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw a null reference.
        /// </summary>
        public static event Action<DeleteRequestData> RequestDeleted = a => { };
        public static event Action<SendRequestData> RequestSended = a => { };
        public static event Action<ReceiveRequestData> RequestReceived = a => { };
        #endregion

        private static string _lastResponse;

        /// <summary>
        /// Sends the request using Facebook request system.
        /// </summary>
        public static void SendRequest(RequestType requestType, IEnumerable<string> to) {
            // Off mobile, nothing is sent and RequestSended is never raised, so callers waiting on
            // that event get no reply.
            if (Application.isMobilePlatform)
                FB.AppRequest(
                       message: requestType.ToString(),
                       to: to,
                       filters: null,
                       excludeIds: null,
                       maxRecipients: null,
                       data: string.Empty,
                       title: string.Empty,
                       callback: HandleSendResult);
        }

        private static void HandleSendResult(IResult result) {
            // A null result, an error, and a result with no error, no cancel and an empty
            // RawResult all end in the same FAILED event with no other data.
            if (result == null) {
                _lastResponse = "Null Response";
                OnRequestSendFailed();
                return;
            }

            if (!string.IsNullOrEmpty(result.Error)) {
                _lastResponse = "Error Response: " + result.Error;
                OnRequestSendFailed();
            } else if (result.Cancelled) {
                _lastResponse = "Cancelled Response: " + result.RawResult;
                // This passes RawResult, and only an exact empty string skips deserialization.
                OnRequestSendCanceled(result.RawResult ?? string.Empty);
            } else if (!string.IsNullOrEmpty(result.RawResult)) {
                _lastResponse = "Success Response: " + result.RawResult;
                // A successful send goes through ToJson so that its "to" field deserializes into a
                // list. The cancel path above passes the raw text instead.
                OnRequestSendSucceeded(result.ToJson());
            } else {
                _lastResponse = "Empty Response";
                OnRequestSendFailed();
            }
        }

        private static void OnRequestSendFailed() {
            var data = new SendRequestData {
                    requestState = RequestState.FAILED
            };
            RequestSended(data);
        }

        private static void OnRequestSendSucceeded(string data) {
            // The requestState is assigned after deserializing, so any state in the JSON is
            // overwritten.
            var formattedData = LocalDataManager.Deserialize<SendRequestData>(data);
            formattedData.requestState = RequestState.SUCCEEDED;

            RequestSended(formattedData);
        }

        private static void OnRequestSendCanceled(string data) {
            // For an empty string, a blank payload is created, so listeners still receive an
            // object with only requestState set.
            var formattedData = data != string.Empty ? LocalDataManager.Deserialize<SendRequestData>(data) : new SendRequestData();
            formattedData.requestState = RequestState.CANCELED;

            RequestSended(formattedData);
        }

        /// <summary>
        /// Changes Raw-Result (from Facebook) into my data format.
        /// </summary>
        private static string ToJson(this IResult resultData) {
            // If a "to" value of digits and commas is found, it is replaced with a JSON array. For
            // example, "to":"12,34" becomes "to":["12","34"].
            var result = resultData.RawResult;
            //replace "to":"userID,userID,userID,userID"
            //       "to":"[\"userID\",\"userID\",\"userID\",\"userID\"]"
            var to = System.Text.RegularExpressions.Regex.IsMatch(result, @"(?<=(""to"":""))([0-9]+,?)+")
             ? System.Text.RegularExpressions.Regex.Match(result, @"(?<=(""to"":""))([0-9]+,?)+").ToString()
             : result;

            // Split always gives at least one element, so even a single id becomes a one-item
            // array.
            var listTo = Newtonsoft.Json.JsonConvert.SerializeObject(to.Split(',').ToList());
            var resultFormatted = result.Replace("\"" + to + "\"", listTo);
            return resultFormatted;
        }

        /// <summary>
        /// [MOBILE ONLY] You need to request 'user_friends' first, using the Login system
        /// If user log out and goes in w/o rerequesting his 'user_friends' nothing would load;
        /// 'user_friends' is for all friends, so FB devs doesn't provide auto-login for saving user friends;
        /// So user needs to relogin and rerequest 'user_friends'.
        /// </summary>
        public static void UpdateReceivedRequests() {
            // Off mobile, this does nothing and RequestReceived is not raised.
            if (Application.isMobilePlatform)
                FB.API("/me/apprequests", HttpMethod.GET, HandleRequestsUpdate);
        }

        private static void HandleRequestsUpdate(IResult result) {
            if (result != null) {
                if (!string.IsNullOrEmpty(result.Error)) {
                    _lastResponse = "Get Friend Request Callback: Error Response:\n" + result.Error;
                    OnRequestReceiveFailed(result.Error);
                } else if (!string.IsNullOrEmpty(result.RawResult)) {
                    _lastResponse = "Get Friend Request Callback: Success Response:\n" + result.RawResult;
                    // The raw Graph response is deserialized directly into ReceiveRequestData, so
                    // its "data" array fills the list of RequestData.
                    OnRequestReceiveSucceeded(result.RawResult);
                }
            } else {
                OnRequestReceiveFailed(string.Empty);
            }
        }

        /// <summary>
        /// The error text in data is not copied into the payload; listeners only see FAILED.
        /// </summary>
        private static void OnRequestReceiveFailed(string data) {
            var builtData = new ReceiveRequestData {
                    requestState = RequestState.FAILED
            };
            RequestReceived(builtData);
        }

        private static void OnRequestReceiveSucceeded(string data) {
            var builtData = LocalDataManager.Deserialize<ReceiveRequestData>(data);
            builtData.requestState = RequestState.SUCCEEDED;

            RequestReceived(builtData);
        }

        /// <summary>
        /// Deletes one request.
        /// To delete many, should run carefully
        /// and in sequence: waiting until every next.
        /// </summary>
        public static void DeleteRequests(string requestId_userId) {
            if (Application.isMobilePlatform)
                FB.API("/" + requestId_userId + "?method=delete", HttpMethod.GET,
                       result => {
                           if (result != null) {
                               if (!string.IsNullOrEmpty(result.Error)) {
                                   _lastResponse = "Delete Request Callback: Error Response:\n" + result.Error;
                                   OnRequestDeleteFailed(result.Error);
                               } else if (!string.IsNullOrEmpty(result.RawResult)) {
                                   _lastResponse = "Delete Request Callback: Success Response:\n" + result.RawResult;
                                   // The id is passed along because the deserialized response is
                                   // not relied on to contain it; it is set again in
                                   // OnRequestDeleteSucceeded.
                                   OnRequestDeleteSucceeded(result.RawResult, requestId_userId);
                               }
                           } else {
                               DebugLogger.D("Delete Request Callback: Response is empty");
                               OnRequestDeleteFailed(string.Empty);
                           }
                       });
            else {
                // Off mobile, no call is made; a SUCCEEDED payload with success = 1 and the given
                // id is raised at once, so callers that chain deletions keep moving.
                var data = new DeleteRequestData {
                        requestState = RequestState.SUCCEEDED,
                        requestId = requestId_userId,
                        result = new Result {
                                success = 1
                        }
                };

                RequestDeleted(data);
            }
        }

        private static void OnRequestDeleteSucceeded(string data, string requestId) {
            var builtData = LocalDataManager.Deserialize<DeleteRequestData>(data);
            builtData.requestState = RequestState.SUCCEEDED;
            builtData.requestId = requestId;

            RequestDeleted(builtData);
        }

        private static void OnRequestDeleteFailed(string data) {
            // Unlike the success path, the failure payload carries no requestId, so a listener
            // cannot tell which deletion failed.
            var builtData = new DeleteRequestData {
                    requestState = RequestState.FAILED
            };

            RequestDeleted(builtData);
        }
    }
}
