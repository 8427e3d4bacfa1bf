using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BestHTTP;

using Injection;
using Tasks;

using UnityEngine;
using DorbeRo.Traveling.RequestTasks;
using DorbeRo.Utils;

namespace DorbeRo.Managers
{
    public static class NetworkManagerExtensions
    {
        public static string ConvertToString(this HTTPResponse response)
        {
            return response == null ? "Response is null!" : string.Format(" {0} | {1}", response.StatusCode, response.DataAsText);
        }
    }

    public class RequestTypes
    {
        public const string GET = "GET";
        public const string POST = "POST";
        public const string PUT = "PUT";
        public const string DELETE = "DELETE";
    }

    public class NetworkManager : global::Managers.Manager, INetworkManager
    {
        #region Private members

        [Inject]
        private global::Managers.ITimer _timer;

        private const int RequestTimeoutInMiles = 5000;
        private const int ConnectionTimeoutInMiles = 5000;

        [Inject]
        private IInjector _injector;

        [Inject]
        private IPlayerManager _playerManager;

        [Inject]
        private Base.Managers.IGameStateManager _gameStateManager;

        [Inject]
        private IMainStateFlowManager _mainStateFlowManager;

        [Inject]
        private IManageableTaskScheduler _manageableTaskScheduler;

        [Inject]
        private IInitialFlowManager _initialFlowManager;

        private bool _isInternetWasInactive;

        private bool _isProgressRequestFailed;

        private ConnectionChecker _connectionChecker;
        
        private readonly List<Action> _repeatableRequests = new List<Action>();
        private readonly OneListener<bool> _oneChangeConnectionState = new OneListener<bool>();

        #endregion

        public NetworkManager()
        {
        }

        #region INetworkManager implementation

        public event Action<bool> ON_CHANGE_CONNECTION_STATE
        {
            add { _oneChangeConnectionState.Add(value); }
            remove { _oneChangeConnectionState.Remove(value); }
        }

        private void RaiseOnChangeConnectionState(bool state)
        {
            _oneChangeConnectionState.SafeInvoke(state);
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            _connectionChecker = new ConnectionChecker();
            _connectionChecker.OnConnectionStateChanged += RaiseOnChangeConnectionState;
            _injector.Inject(_connectionChecker);
            
            _timer.ONE_SECOND_TICK += TrySendFailedRequests;
            _timer.ONE_SECOND_TICK += _connectionChecker.OnSecondTick;
        }

        public override void Dispose()
        {
            _timer.ONE_SECOND_TICK -= TrySendFailedRequests;
            _timer.ONE_SECOND_TICK -= _connectionChecker.OnSecondTick;
            
            _connectionChecker.OnConnectionStateChanged -= RaiseOnChangeConnectionState;
            base.Dispose();
        }

        public bool IsInternetAvailable
        {
            get { return _connectionChecker.HasConnect && Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public void SendRequest(string url, Action<ExtendedResponseData> onDoneCallback, bool repeatOnFail)
        {
            var request = new HTTPRequest(new Uri(url));
            if (repeatOnFail)
                SendRequest(request, url, onDoneCallback, () => DelayedRepeatRequest(request, url, onDoneCallback));
            else
                SendRequest(request, url, onDoneCallback, null);
        }

        public void SendRequest(string url, Dictionary<string, string> headers, string method, string json,
            Action<ExtendedResponseData> onDoneCallback, bool repeatOnFail, bool isProgressRequest)
        {
#if !DISABLE_LOG
            LogSendRequest(url, json);
#endif
            var request = new HTTPRequest(new Uri(url)) {Timeout = TimeSpan.FromMilliseconds(RequestTimeoutInMiles), ConnectTimeout = TimeSpan.FromMilliseconds(ConnectionTimeoutInMiles)};

            foreach (var header in headers)
            {
                request.AddHeader(header.Key, header.Value);
            }

            switch (method)
            {
                case RequestTypes.GET:
                    request.MethodType = HTTPMethods.Get;
                    break;
                case RequestTypes.POST:
                    request.MethodType = HTTPMethods.Post;
                    request.RawData = Encoding.UTF8.GetBytes(json);
                    break;
                case RequestTypes.PUT:
                    request.MethodType = HTTPMethods.Put;
                    request.RawData = Encoding.UTF8.GetBytes(json);
                    break;
                case RequestTypes.DELETE:
                    request.MethodType = HTTPMethods.Delete;
                    break;
            }

            if (repeatOnFail)
                SendRequest(request, url, onDoneCallback, () => DelayedRepeatRequest(request, url, onDoneCallback), isProgressRequest);
            else
                SendRequest(request, url, onDoneCallback, null);
        }

        #endregion

        private void SendRequest(HTTPRequest request, string url, Action<ExtendedResponseData> onDoneCallback, Action repeatRequestAction, bool isProgressRequest = false)
        {
#if !DISABLE_LOG
            LogURL(url);
#endif
            request.Callback = (originalRequest, response) =>
            {
                switch (originalRequest.State)
                {
                    case HTTPRequestStates.Finished:
#if !DISABLE_LOG
                        LogSuccess(url, response);

#endif
                        onDoneCallback(new ExtendedResponseData(response.DataAsText, GetResponseHeaders(response), response.StatusCode));
                        break;

                    case HTTPRequestStates.Error:
#if !DISABLE_LOG
                        LogError(url, response);
#endif
                        if (isProgressRequest)
                        {
                            _isProgressRequestFailed = true;
                        }

                        onDoneCallback(new ExtendedResponseData(originalRequest.Exception.Message, null, 400));
                        if (repeatRequestAction != null)
                            _repeatableRequests.Add(repeatRequestAction);

                        break;

                    case HTTPRequestStates.TimedOut:
                    case HTTPRequestStates.ConnectionTimedOut:
#if !DISABLE_LOG
                        LogTimeout(url, response);
#endif
                        if (isProgressRequest)
                        {
                            _isProgressRequestFailed = true;
                        }

                        onDoneCallback(new ExtendedResponseData(originalRequest.State.ToString(), null, 408));
                        if (repeatRequestAction != null)
                            _repeatableRequests.Add(repeatRequestAction);

                        break;
                }
            };
            request.Send();
        }

        private void DelayedRepeatRequest(HTTPRequest request, string url, Action<ExtendedResponseData> onDoneCallback)
        {
            SendRequest(request, url, onDoneCallback, () => DelayedRepeatRequest(request, url, onDoneCallback));
        }

        private void TrySendFailedRequests()
        {
            var isReadyToRepeat = IsInternetAvailable && _isInternetWasInactive;
            if (isReadyToRepeat)
            {
                var isIncorrectGameState = _gameStateManager.Current != GameState.Main
                                           || !_mainStateFlowManager.State.Equals(MainFlowStates.Idle)
                                           || !_initialFlowManager.IsCompletedInitialFlowLevels
                                           || _playerManager.DeviceId == -1;
                
                if (isIncorrectGameState)
                    return;
                
                if (_isProgressRequestFailed)
                {

                    _isProgressRequestFailed = false;

                    var repeatTaskList = new List<ITask>()
                    {
                        new ProgressSendAllRequestTask(_injector), 
                        new global::Traveling.Tasks.ServerRequests.ReportServerDictionaryRequestTask(_injector)
                    };
                    _manageableTaskScheduler.QueueTask(new TaskQueue(repeatTaskList));
                }
                

                var requestSendList = new List<Action>(_repeatableRequests);
                _repeatableRequests.Clear();
                foreach (var action in requestSendList)
                {
                    action();
                }
            }

            _isInternetWasInactive = !IsInternetAvailable;
        }

        #region Logging

        private static Dictionary<string, string> GetResponseHeaders(HTTPResponse response)
        {
            var headers = new Dictionary<string, string>();

            foreach (var key in response.Headers.Keys)
            {
                headers.Add(key, response.Headers[key].First());
            }

            return headers;
        }

        private static void LogSuccess(string url, HTTPResponse response)
        {
        }

        private static void LogError(string url, HTTPResponse response)
        {
        }

        private static void LogURL(string url)
        {
        }

        private static void LogTimeout(string url, HTTPResponse response)
        {
        }

        private static void LogSendRequest(string url, string json)
        {
        }

        #endregion


        private class ConnectionChecker
        {
            public event Action<bool> OnConnectionStateChanged = a => { };
            public bool HasConnect { get; private set; }

            [Inject] private IManageableTaskScheduler _manageableTaskScheduler;

            private const int CHECK_TIMEOUT_SEC = 5;

            private DateTime _checkConnectionTime;
            private bool _isRequestSended;

            public ConnectionChecker()
            {
                HasConnect = Application.internetReachability != NetworkReachability.NotReachable;
            }

            public void OnSecondTick()
            {
                if (_checkConnectionTime > TimeHelper.Now() || _isRequestSended)
                    return;

                ResetTime();
                _isRequestSended = true;
                _manageableTaskScheduler.Execute(Check(), TaskThreadExecute.Main);
            }

            private void ResetTime()
            {
                _checkConnectionTime = TimeHelper.Now() + TimeSpan.FromSeconds(CHECK_TIMEOUT_SEC);
            }

            private IEnumerator Check()
            {
                WWW www = new WWW(DorbeRo.Constants.ServerConstants.PING_SERVER);
                while (!www.isDone)
                {
                    yield return www;
                }

                _isRequestSended = false;

                var newState = www.error == null;

                if (HasConnect != newState)
                {
                    HasConnect = newState;
                    OnConnectionStateChanged(HasConnect);
                }
            }
        }
    }
}
