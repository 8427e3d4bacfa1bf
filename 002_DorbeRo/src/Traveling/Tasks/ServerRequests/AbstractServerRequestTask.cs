/*
 * Base for tasks that send one JSON request to the game server and classify the reply. Execute
 * reads the subclass's Content once, serializes its DTO with Json.NET, and passes it to the
 * network manager with default headers and the retry and progress flags. When the reply arrives,
 * OnDoneCallback stores it, runs either the error hooks or OnSuccessCallback with the deserialized
 * body, and then marks the task complete. Subclasses override Content and whichever virtual hooks
 * they need.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Injection;
using Newtonsoft.Json;
using Traveling.Enumerators;
using Tasks;
using CustomDebugLogger;
using DorbeRo.DTO;
using DorbeRo.Enums.Network;
using DorbeRo.Managers;

namespace Traveling.Tasks.ServerRequests {
    public abstract class AbstractServerRequestTask<TRequestDTO, TResponseDTO> : AsyncTaskBase where TRequestDTO : RequestDTOBase where TResponseDTO : ResponseDTOBase {
        private readonly INetworkManager _networkManager;
        private Stopwatch _watcher;

        protected abstract RequestContent Content { get; }

        protected AbstractServerRequestTask(IInjector injector) {
            _networkManager = injector.Get<INetworkManager>();
            _nextThreadExecute = TaskThreadExecute.Main;
        }

        public ExtendedResponseData ResponseData { get; private set; }
        public bool HasErrors { get; private set; }

        protected override void Execute() {
            _watcher = Stopwatch.StartNew();
            // Content is read once here because subclasses build a new object on each read.
            var componentContent = Content;
            
            base.Execute();
            _networkManager.SendRequest(componentContent.URI,
                                        RequestHeadersDirector.CreateDefaultHeaders(),
                                        componentContent.requestType,
                                        SerializeRequest(componentContent.requestDTO),
                                        OnDoneCallback,
                                        componentContent.repeatOnFail,
                                        componentContent.isProgressRequest);
        }

        private void OnDoneCallback(ExtendedResponseData responseData) {
            ResponseData = responseData;
            if (IsError()) {
                OnErrorCallback();
            } else {
                // The body is deserialized again here, after IsTypedError has already parsed it
                // during classification.
                OnSuccessCallback(DeserializeResponse(ResponseData.Json));
            }
            _watcher.Stop();
            IsCompleted = true;
        }

        private bool IsError() {
            // Status codes of 300 and above are errors without looking at the body; below that, an
            // empty body or a typed error status counts. E.g. 200 with Status Conflict is an
            // error, and 500 is a protocol error.
            return IsProtocolError() || IsServerSideError();
        }

        protected virtual void OnErrorCallback() {
            // HasErrors is set only here, so an override must call the base method to keep it.
            HasErrors = true;

            if (IsProtocolError()) {
                OnProtocolErrorCallback();
                return;
            }

            if (IsServerSideError()) {
                OnServerSideErrorCallback();
                return;
            }

            OnUnknownErrorCallback();
        }

        private bool IsProtocolError() {
            return ResponseData.StatusCode >= 300;
        }

        protected virtual void OnProtocolErrorCallback() {
            // Only 408 is routed further, to the connection hook; other protocol codes have no
            // default handling.
            if (ResponseData.StatusCode == 408) {
                OnConnectionErrorCallback();
                return;
            }
        }

        protected virtual void OnConnectionErrorCallback() {
        }

        private bool IsServerSideError() {
            return IsTypedError() || IsEmptyResponseError();
        }

        protected virtual void OnServerSideErrorCallback() {
            // The empty body is checked first, so an empty reply reaches only the empty-string
            // hook.
            if (string.IsNullOrEmpty(ResponseData.Json)) {
                OnServerSideEmptyStringErrorCallback();
                return;
            }

            if (IsTypedError()) {
                OnServerSideTypedErrorCallback();
            }
        }

        private bool IsEmptyResponseError() {
            return string.IsNullOrEmpty(ResponseData.Json);
        }

        protected virtual void OnServerSideEmptyStringErrorCallback() {
        }

        private bool IsTypedError() {
            var error = false;
            try {
                TResponseDTO responseDTO = DeserializeResponse(ResponseData.Json);
                // Error, Conflict and Exist in the parsed Status field mark a typed error; any
                // other status counts as success.
                error = new[] {
                     RequestStatus.Error,
                     RequestStatus.Conflict,
                     RequestStatus.Exist
                }.Contains((RequestStatus) responseDTO.Status);
            } catch (Exception e) {
                // A body that cannot be parsed is logged and counted as a typed error.
                DebugLogger.Log(e);
                error = true;
            }

            return error;
        }

        protected virtual void OnServerSideTypedErrorCallback() {
        }

        protected virtual void OnUnknownErrorCallback() {
        }

        protected virtual string SerializeRequest(TRequestDTO requestDTO) {
            return JsonConvert.SerializeObject(requestDTO);
        }

        protected virtual TResponseDTO DeserializeResponse(string json) {
            return JsonConvert.DeserializeObject<TResponseDTO>(json);
        }

        protected virtual void OnSuccessCallback(TResponseDTO response) {
        }

        protected class RequestContent {
            /// <summary>
            /// Filled by subclasses; repeatOnFail and isProgressRequest default to false and are
            /// forwarded unchanged to the network manager.
            /// </summary>
            public string            URI;
            public string            requestType;
            public TRequestDTO       requestDTO;
            public bool repeatOnFail;
            public bool isProgressRequest;
        }
    }
}
