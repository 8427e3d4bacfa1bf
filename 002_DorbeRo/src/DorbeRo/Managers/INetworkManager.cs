/*
 * Network contract: reports internet availability and its changes, and sends requests that answer
 * through an ExtendedResponseData callback.
 */
using System;
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    public interface INetworkManager
    {
        event Action<bool> ON_CHANGE_CONNECTION_STATE;

        bool IsInternetAvailable { get; }

        void SendRequest(
            string url, 
            Dictionary<string, string> headers, 
            string method, 
            string json, 
            Action<ExtendedResponseData> onDoneCallback, 
            bool repeatOnFail = false, 
            bool isProgressRequest = false);

        /// <summary>
        /// Short overload with only a URL and callback; headers, method and body are left to the
        /// implementation.
        /// </summary>
        void SendRequest(
            string url, 
            Action<ExtendedResponseData> onDoneCallback, 
            bool repeatOnFail = false);

    }
}
