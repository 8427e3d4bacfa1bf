/*
 * Sends a typed request to a URL, handing a ResponseDTOBase to success or calling fail, and
 * publishes error text through an event.
 */
using System;
using Traveling.Network;
using DorbeRo.DTO;

namespace DorbeRo.Managers
{
    public interface IRequestManager
    {
        event Action<string> OnRequestErrorEvent;
        void HandleRequest<TRequestDataType, TResponseDataType>(string url, string requestType,
            TRequestDataType request, Action<ResponseDTOBase> success, Action fail);
    }
}
