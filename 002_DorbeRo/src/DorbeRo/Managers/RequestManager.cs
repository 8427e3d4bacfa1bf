using System;
using Injection;
using Newtonsoft.Json;
using DorbeRo.DTO;
using DorbeRo.Enums.Network;

namespace DorbeRo.Managers
{
    /// <summary>
    /// Sends a typed request through the network manager and answers with the typed response, or
    /// fails on a protocol error, an empty body or an error status.
    /// </summary>
    public class RequestManager : IRequestManager
    {
        [Inject] private INetworkManager _networkManager;

        /// <summary>
        /// The empty delegate lets the event be raised with no subscribers.
        /// </summary>
        public event Action<string> OnRequestErrorEvent = delegate { };

        public void HandleRequest<TRequestDataType, TResponseDataType>(string url, string requestType,
            TRequestDataType request, Action<ResponseDTOBase> success, Action fail)
        {
            _networkManager.SendRequest(url, RequestHeadersDirector.CreateDefaultHeaders(), requestType,
                JsonConvert.SerializeObject(request), response =>
                {
                    // A status of 300 or more, an empty body, or a body that is not a
                    // ResponseDTOBase gives a null result, which is handled as Error.
                    var result = response.StatusCode < 300 && !string.IsNullOrEmpty(response.Json)
                        ? JsonConvert.DeserializeObject(response.Json, typeof(TResponseDataType)) as ResponseDTOBase
                        : null;
                    var status = result == null ? RequestStatus.Error : (RequestStatus) result.Status;
                    // Conflict and Exist are failures too; every other status goes to success.
                    if (status == RequestStatus.Error || status == RequestStatus.Conflict || status == RequestStatus.Exist)
                    {
                        // Subscribers get the raw body, which can be null or empty.
                        OnRequestErrorEvent(response.Json);
                        if (fail != null) fail();
                        return;
                    }

                    if (success != null) success(result);
                });
        }
    }
}
