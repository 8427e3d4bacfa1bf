/*
 * Runs all client-server traffic from a Unity singleton that survives scene loads. SendRequest
 * wraps each call in a RequestSettings and queues it. A single ProcessQueue coroutine drains the
 * queue in order, sends JSON with a 10 second timeout and hands unsent or failed requests to
 * OfflineDataSaver. ServerIsReachable decides whether anything is sent; a repeating ping coroutine
 * started from Init keeps it updated. Feature helpers for daily bonus, crown rush, treasure chest,
 * hill climb, A/B tests, clans, top scores and tutorial wrap SendRequest. Most defer through
 * WaitForEndRequest while the queue is busy and report through callbacks or static events.
 */
using TelreVex.MagicBakery;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class ServerManager : MonoBehaviour
{
    /// <summary>
    /// Private, so outside code goes through Instance; Unity still creates the component through
    /// AddComponent.
    /// </summary>
    private ServerManager() { }

    /// <summary>
    /// Raised after every queued request with its URL and whether it failed. It has no default
    /// handler, so it is null-checked before raising.
    /// </summary>
    public static event System.Action<string, bool> OnServerFinishRequest;

    /// <summary>
    /// Reuses a ServerManager already in the scene or creates one on a new GameObject. While
    /// playing, it marks the object to survive scene loads.
    /// </summary>
    public static ServerManager Instance
    {
        get
        {
            // Instance required for the first time, we look for it
            if (instance == null)
            {

                instance = FindObjectOfType(typeof(ServerManager)) as ServerManager;


                // Object not found, we create a temporary one
                if (instance == null)
                {

                    instance = new GameObject("ServerManager").AddComponent<ServerManager>();
                }

                if (Application.isPlaying)
                {
                    // Make instance persistent even if its destroyed in the scene
                    DontDestroyOnLoad(instance);
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Address pinged by StartPing to judge reachability.
    /// </summary>
    public const string PING_URL = "8.8.8.8";
    /// <summary>
    /// Result text handed to callbacks when a request did not finish in time.
    /// </summary>
    public const string TIME_OUT = "TimeOut";
    /// <summary>
    /// Result text handed to callbacks when a request was not sent.
    /// </summary>
    public const string INTERNET_OFF = "Internet - Off";

    /// <summary>
    /// Seconds. Used both as the request timeout in ProcessQueue and as the cap on one-second waits
    /// in WaitForEndRequest.
    /// </summary>
    private const float TIME_OUT_WAIT = 10f;

    private GeneralServerRequests _generalRequests;

    private UserServerRequests _userRequests;

    private OfflineDataSaver _offlineData;

    private Dictionary<string, string> _header = new Dictionary<string, string>();

    /// <summary>
    /// With a capacity of int.MaxValue, Enqueue never blocks the Unity main thread.
    /// </summary>
    private SizeQueue<RequestSettings> _requestQueue = new SizeQueue<RequestSettings>(int.MaxValue);

    private UTF8Encoding _encoding = new UTF8Encoding();

    /// <summary>
    /// A ping that fails to finish in time sets this false; a finished ping or a successful web
    /// check sets it true. Every send decision reads it.
    /// </summary>
    public bool ServerIsReachable = false;
    Coroutine _startPingCoro;
    Coroutine _reStartPingCoro;
    /// <summary>
    /// The current Ping, destroyed in ReStartPing before the next one is created.
    /// </summary>
    private Ping p;
    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check.
    /// </summary>
    public event System.Action<bool> InternetConnectionChangedOnFocus = a => { };

    private static ServerManager instance = null;


    /// <summary>
    /// The feature events below use the same empty-handler default, so subscribers only add to
    /// them.
    /// </summary>
    public event Action<bool> DailyCollected = (bool succeed) => { };
    public event Action<ServerJsonModels.DailyTime> DailyTimeExpReceived = (ServerJsonModels.DailyTime a) => { };
    public static event Action<ServerJsonModels.CrownRushData> CRTimeExpReceived = (ServerJsonModels.CrownRushData a) => { };
    public static event Action<ServerJsonModels.TreasureChestData> TChestTimeExpReceived = (ServerJsonModels.TreasureChestData a) => { };

    /// <summary>
    /// Created on first access and kept for the manager's lifetime. The OfflineData object in
    /// particular holds the cached backlog.
    /// </summary>
    public GeneralServerRequests GeneralRequests
    {
        get
        {
            if (_generalRequests == null)
            {
                _generalRequests = new GeneralServerRequests();
            }
            return _generalRequests;
        }
    }

    public UserServerRequests UserRequests
    {
        get
        {
            if (_userRequests == null)
            {
                _userRequests = new UserServerRequests();
            }
            return _userRequests;
        }
    }

    public OfflineDataSaver OfflineData
    {
        get
        {
            if (_offlineData == null)
            {
                _offlineData = new OfflineDataSaver();
            }
            return _offlineData;
        }
    }

    /// <summary>
    /// Content-Type is set to JSON on each access; any other header added to the dictionary stays
    /// alongside it.
    /// </summary>
    public Dictionary<string, string> header
    {
        get
        {
            _header["Content-Type"] = "application/json";
            return _header;
        }
    }

    /// <summary>
    /// True while a ProcessQueue coroutine is draining the queue. Feature helpers check it to defer
    /// or skip their requests.
    /// </summary>
    public bool queueIsProcessing { 
        get;
        private set;
    }

    /// <summary>
    /// Reads reachability without ever opening the error popup.
    /// </summary>
    public bool NotConnection { 
        get { 
            return !IsActiveInternetConnection(false);
        } 
    }

    /// <summary>
    /// One queued request: its JSON body, its TypeRequest for offline storage, and a result
    /// callback plus an optional error callback.
    /// </summary>
    private class RequestSettings
    {
        public RequestSettings()
        {
        }

        public string Url { get; set; }

        public string Data { get; set; }

        public TypeRequest TypeRequest { get; set; }

        public Action<bool, RequestStatus, string> Callback { get; set; }

        public Action<string> CallbackError { get; set; }
    }

    /// <summary>
    /// Starts pinging and ties it to scene loads. Pinging stops in the Game scene, leaving
    /// ServerIsReachable at its last value. In any other scene it restarts if not already running.
    /// </summary>
    public void Init()
    {
        CheckPing(PING_URL);
        LoaderScene.OnLoadingScene += () =>
        {
            if (LoaderScene.Instance.CurrentSceneName == "Game")
            {
                StopCheckPing(PING_URL);
            }
            else if (!IsPingChacking)
            {
                CheckPing(PING_URL);
            }
        };
    }

    /// <summary>
    /// Returns the last ping result. When unreachable and the popup is wanted, it switches to
    /// ConnectionError unless already there. Before that it pushes the current state onto
    /// priviosStates, except None and ConflictProgress, so the app can return to it.
    /// </summary>
    public bool IsActiveInternetConnection(bool isShowErrorPopUp = true)
    {
        var result = ServerIsReachable;

        if (!result)
        {
            if (isShowErrorPopUp && StateManager.Instance.CurrentState != StateType.ConnectionError)
            {
                if (StateManager.Instance.CurrentState != StateType.None && StateManager.Instance.CurrentState != StateType.ConflictProgress)
                {
                    StateManager.Instance.priviosStates.Add(StateManager.Instance.CurrentState);
                }
                StateManager.Instance.ChangeState(StateType.ConnectionError);
            }
        }

        return result;
    }
    /// <summary>
    /// Replaces any running ping loop with a new one.
    /// </summary>
    public void CheckPing(string ip)
    {
        if (_startPingCoro != null) StopCoroutine(_startPingCoro);
        _startPingCoro = StartCoroutine(StartPing(ip));
    }

    /// <summary>
    /// Stops the ping loop and any pending restart, and clears IsPingChacking so Init's scene
    /// handler restarts pinging outside the Game scene.
    /// </summary>
    public void StopCheckPing(string ip)
    {
        if (_startPingCoro != null) StopCoroutine(_startPingCoro);
        if (_reStartPingCoro != null) StopCoroutine(_reStartPingCoro);
        IsPingChacking = false;
    }
    public bool IsPingChacking { get; set; }
    /// <summary>
    /// Waits one frame, stops the old loop, destroys the previous Ping and starts a fresh loop.
    /// </summary>
    IEnumerator ReStartPing(string ip)
    {
        yield return null;
        if (_startPingCoro != null) StopCoroutine(_startPingCoro);
        if (p != null) p.DestroyPing();
        _startPingCoro = StartCoroutine(StartPing(ip));
    }
    /// <summary>
    /// Runs one ping cycle, polling every 0.05 seconds. _waitTime adds 0.05 per poll, not real
    /// time. With pingTime 3, the ping is abandoned after about 2.5 counted seconds, marked
    /// unreachable and restarted at once. A success marks reachable, waits pingTime seconds, then
    /// restarts, so checks repeat as long as the loop runs.
    /// </summary>
    IEnumerator StartPing(string ip)
    {
        IsPingChacking = true;
        yield return null;
        var f = new WaitForSeconds(0.05f);
        var delayBetweenPing = new WaitForSeconds(GameManager.Instance.config.pingTime);
        p = new Ping(ip);
        var _waitTime = 0f;
        // A time of -1 on a finished ping means no reply, so it keeps waiting as if unfinished.
        while (!p.isDone || (p.isDone && p.time == -1))
        {
            _waitTime += 0.05f;
            if (_waitTime > GameManager.Instance.config.pingTime - 0.5f)
            {
                ServerIsReachable = false;
                if (_reStartPingCoro != null) StopCoroutine(_reStartPingCoro);
                _reStartPingCoro = StartCoroutine(ReStartPing(ip));
                yield break;
            }
            yield return f;
        }
        PingFinished(p);
        yield return delayBetweenPing;
        if (_reStartPingCoro != null) StopCoroutine(_reStartPingCoro);
        _reStartPingCoro = StartCoroutine(ReStartPing(ip));
    }
    /// <summary>
    /// Any finished ping counts as reachable; the round-trip time is not looked at.
    /// </summary>
    public void PingFinished(Ping p)
    {
        ServerIsReachable = true;
    }
    #region History
    /// <summary>
    /// Checks if the device has internet connection
    /// </summary>
    /// <param name="callback">Callback</param>
    #endregion
    public void CheckConnection(Action<bool> callback)
    {
        StartCoroutine(CheckInternetConnectionCoroutine(callback));
    }

    /// <summary>
    /// A response without an error sets ServerIsReachable true, and a failure leaves it unchanged.
    /// The flag changes only when a callback is given.
    /// </summary>
    private IEnumerator CheckInternetConnectionCoroutine(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");

        yield return www;

        bool hasConnection = (www.error == null);

        if (action != null)
        {
            if (hasConnection)
            {
                ServerIsReachable = true;
            }

            action(hasConnection);
        }
    }

    /// <summary>
    /// Queues the request and starts a drain coroutine. If one is already running, the new
    /// coroutine exits at once and the running loop picks this request up.
    /// </summary>
    public void SendRequest(string url, string data, TypeRequest typeRequest, Action<bool, RequestStatus, string> callback, Action<string> callbackError = null)
    {
        RequestSettings request = new RequestSettings()
        {
            Url = url,
            Data = data,
            TypeRequest = typeRequest,
            Callback = callback,
            CallbackError = callbackError
        };

        // Enqueue does not wait here, since the queue's limit is int.MaxValue.
        _requestQueue.Enqueue(request);
        StartCoroutine(ProcessQueue());
    }

    private IEnumerator ProcessQueue()
    {
        // Lets only one drainer run, so requests go out one at a time in queue order.
        if (queueIsProcessing)
        {
            yield break;
        }

        queueIsProcessing = true;

        while (_requestQueue.Count > 0)
        {
            // Dequeue does not wait here, because the loop only runs while Count is above zero.
            var request = _requestQueue.Dequeue();
            bool isError = false;
            string result = string.Empty;

            // Each request ends in one of three ways: sent, held back by offline mode, or not sent
            // because the server is unreachable. Every unsent or failed request goes to
            // SaveOfflineData with its type.
            if (IsActiveInternetConnection(false))
            {
                // In offline mode only TypeRequest.none requests are sent. Typed changes keep
                // collecting in the backlog instead.
                if (!OfflineData.startOfflineData || (request.TypeRequest == TypeRequest.none && OfflineData.startOfflineData))
                {
                    var timer = 0f;

                    // A request with no body is a plain GET. Otherwise the body is encoded as
                    // UTF-8 and posted with the JSON header.
                    WWW www = string.IsNullOrEmpty(request.Data) ? new WWW(request.Url) : new WWW(request.Url, GetJsonByte(request.Data), header);

                    do
                    {
                        // The timer adds up frame times, so at 60 frames per second the 10 second
                        // limit ends after about 600 frames.
                        timer += Time.deltaTime;
                        yield return null;
                    }
                    while (!www.isDone && timer < TIME_OUT_WAIT);

                    if (!www.isDone)
                    {
                        isError = true;
                        result = TIME_OUT;
                        OfflineData.SaveOfflineData(request.TypeRequest, request.Data);
                    }
                    else
                    {
                        isError = IsRequestReturnError(www);
                        // On error the result joins the WWW error text and the body with //.
                        result = (isError) ? www.error + "//" + www.text : www.text;
                        if (isError)
                        {
                            OfflineData.SaveOfflineData(request.TypeRequest, request.Data);
                        }
                    }
                }
                else
                {
                    // Held back because offline mode is on and the type is not none.
                    isError = true;
                    result = INTERNET_OFF;
                    OfflineData.SaveOfflineData(request.TypeRequest, request.Data);
                }
            }
            else
            {
                isError = true;
                result = INTERNET_OFF;
                OfflineData.SaveOfflineData(request.TypeRequest, request.Data);
            }

            // Only a transport-level success reaches StatusRequest, which reads the status field
            // of the body. A body status of Error then takes the failure branch too.
            RequestStatus status = (isError) ? RequestStatus.Error : StatusRequest(result);

            if (status.Equals(RequestStatus.Error) == false && request.Callback != null)
            {
                // Success path: the first argument is true. An exception thrown by Callback is
                // logged as a warning and swallowed, so the loop goes on to the next request.
                try
                {
                    request.Callback(!isError, status, result);
                }
                catch (Exception)
                {
                    Debug.LogWarning("!!! ServerManager ProcessQueue exception");
                }
            }
            else
            {
                // On failure, Callback gets false with the status and result text, then
                // CallbackError gets an empty string. An exception from either is logged and
                // swallowed.
                try
                {
                    if (request.Callback != null)
                    {
                        request.Callback(false, status, result);
                    }
                    if (request.CallbackError != null)
                    {
                        request.CallbackError(string.Empty);
                    }
                }
                catch (Exception)
                {
                    Debug.LogWarning("!!! ServerManager ProcessQueue exception");
                }
            }

            // Raised for every request, sent or not, after its callbacks.
            if (OnServerFinishRequest != null)
            {
                OnServerFinishRequest(request.Url, isError);
            }
        }


        // Reset only once the queue is empty, so requests queued during callbacks are handled in
        // this same loop.
        queueIsProcessing = false;
    }

    #region Special Functions for URL
    /// <summary>
    /// Simple request, gets information direct from url
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="callback">Callback</param>
    public IEnumerator WaitLoadCDN(string url, Action<bool, string> callback)
    {
        // Bypasses the queue and offline handling. The callback gets the body text even on error.
        WWW www = new WWW(url);
        yield return www;

        bool isError = IsRequestReturnError(www);

        if (callback != null)
        {
            callback(!isError, www.text);
        }
    }

    #endregion Special Functions for URL

    #region CrownRush

    /// <summary>
    /// When the queue is busy, the call waits until it drains or WaitForEndRequest's 10 second cap
    /// passes.
    /// </summary>
    public void RequestForDailyBonusTime()
    {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(RequestForDailyBonus));
        }
        else
        {
            RequestForDailyBonus();
        }
    }

    public void SendDailyBonusCollected(Dictionary<int, int> winningBoosters)
    {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(delegate { DailyBonusCollected(winningBoosters); }));
        }
        else
        {
            DailyBonusCollected(winningBoosters);
        }
    }

    /// <summary>
    /// If the queue is still busy after waiting, collection is reported as failed without sending.
    /// </summary>
    private void DailyBonusCollected(Dictionary<int, int> winningBoosters)
    {
        if (queueIsProcessing)
        {
            DailyCollected(false);
            return;
        }

        Instance.SendRequest(ConstServerPath.DAILY_REWARD, ServerCreateData.DailyRewardCollected(winningBoosters), TypeRequest.none,
            (isGoodRequest, status, data) =>
            {
                DailyCollected(isGoodRequest);
            }
        );
    }

    /// <summary>
    /// On failure the focus event is raised with false. DailyTimeExpReceived fires either way, with
    /// null when nothing was read.
    /// </summary>
    private void RequestForDailyBonus()
    {
        SendRequest(ConstServerPath.GET_TIME_DAILY_REWARD, ServerCreateData.IdentifyUser(), TypeRequest.none,
            (isGoodRequest, status, data) =>
            {
                ServerJsonModels.DailyTime dailyTime = null;
                if (isGoodRequest)
                {
                    dailyTime = LocalDataManager.Deserialize<ServerJsonModels.DailyTime>(data);
                }
                else
                {
                    InternetConnectionChangedOnFocus(isGoodRequest);
                }
                DailyTimeExpReceived(dailyTime);
            }
        );
    }

    public void RequestForGetCrownRushExpTime()
    {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(RequestForGetCrownRush));
        }
        else
        {
            RequestForGetCrownRush();
        }
    }

    /// <summary>
    /// Subscribers receive null when the request fails.
    /// </summary>
    private void RequestForGetCrownRush()
    {
        SendRequest(ConstServerPath.GET_CROWNRUSH, ServerCreateData.IdentifyUser(), TypeRequest.none,
            (isGoodRequest, status, data) =>
            {
                ServerJsonModels.CrownRushGetServerData getData = null;
                if (isGoodRequest)
                {
                    getData = LocalDataManager.Deserialize<ServerJsonModels.CrownRushGetServerData>(data);
                }
                else
                {
                    InternetConnectionChangedOnFocus(isGoodRequest);
                }
                CRTimeExpReceived(getData != null ? getData.crownRushData : null);
            }
        );
    }

    /// <summary>
    /// Defers SendLevelCR while the queue is busy.
    /// </summary>
    public void SendCRLevel() {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(() => { SendLevelCR(); }));
        }
        else
        {
            SendLevelCR();
        }
    }

    /// <summary>
    /// When reachable, the level is sent as none: it goes out even in offline mode, and a failure
    /// is not stored. When unreachable, it is tagged crownRushLevel so the level lands in the
    /// backlog.
    /// </summary>
    private void SendLevelCR()
    {
        // The private senders in this class return without sending if the queue is busy. A call
        // that arrives after WaitForEndRequest hit its cap is therefore dropped.
        if (queueIsProcessing)
            return;

        TypeRequest offlineData = TypeRequest.crownRushLevel;

        if (IsActiveInternetConnection(false))
        {
            offlineData = TypeRequest.none;
        }

        Instance.SendRequest(ConstServerPath.CROWNRUSH_LEVEL, ServerCreateData.CrownRushLevelChanged(), offlineData,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              CustomDebugLogger.DebugLogger.D("Server error: " + data, CustomDebugLogger.LogColor.none, CustomDebugLogger.LogTags.server);
          }
          else
          {
              CustomDebugLogger.DebugLogger.D("Server CL level changed: " + data, CustomDebugLogger.LogColor.none, CustomDebugLogger.LogTags.server);
              CustomDebugLogger.DebugLogger.D("Server status: " + Instance.StatusRequest(data), CustomDebugLogger.LogColor.none, CustomDebugLogger.LogTags.server);
          }
      }
  );
    }

    public void RequestForSetCrownRushServerData(string daysRangeData)
    {
    }

    private void SetCrownRushData(string days)
    {
        if (queueIsProcessing)
            return;

        Instance.SendRequest(ConstServerPath.SET_CROWNRUSH, days, TypeRequest.none,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              CustomDebugLogger.DebugLogger.E("Server error", CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
          }
      }
    );
    }
    #endregion CrownRush

    #region ABTesting

    /// <summary>
    /// If the queue is still busy after the wait, ABCheck returns early and the callback is never
    /// called.
    /// </summary>
    public void ABTestCheckMe(Action<string> callback)
    {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(delegate { ABCheck(callback); }));
        }
        else
        {
            ABCheck(callback);
        }
    }
    public void ABTestOverrideRequest(string data)
    {
    }

    public void ABTestUpdateRequest(string data)
    {
    }

    public void ABTestGetRequest(int gID, Action<string> callback)
    {
    }
    /// <summary>
    /// The callback gets an empty string on failure and the raw reply text on success.
    /// </summary>
    private void ABCheck(Action<string> callback)
    {
        if (queueIsProcessing)
            return;

        ServerJsonModels.ABTestCheckMeSend checkme = new ServerJsonModels.ABTestCheckMeSend();
        checkme.id = PlayerProgressManager.Instance.progress.fbId;
        checkme.did = PlayerProgressManager.Instance.progress.deviceId;
        checkme.clientData.cdn = PlayerProgressManager.Instance.progress.cdnRevision;
        checkme.clientData.app = serverEditor.model.AppData.Instance.BundleVersion;
        checkme.clientData.platform = 1;

        Instance.SendRequest(ConstServerPath.AB_GAME_CHECK_ME, LocalDataManager.Serialize<ServerJsonModels.ABTestCheckMeSend>(checkme), TypeRequest.none,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              callback(string.Empty);
              CustomDebugLogger.DebugLogger.E("Server error: ", CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
          }
          else
          {
              callback(data);
          }
      }
     );
    }

    /// <summary>
    /// The callback runs only on success.
    /// </summary>
    private void GetABData(int gID, Action<string> callback)
    {
        if (queueIsProcessing)
            return;

        ServerJsonModels.ABGetALl getAll = new ServerJsonModels.ABGetALl();
        getAll.id = gID;

        Instance.SendRequest(ConstServerPath.AB_EDITOR_GET, LocalDataManager.Serialize<ServerJsonModels.ABGetALl>(getAll), TypeRequest.none,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              CustomDebugLogger.DebugLogger.E("Server error", CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
          }
          else
          {
              string result = data;

              callback(result);
          }
      }
  );
    }

    private void UpdateABData(string reqdata)
    {
        if (queueIsProcessing)
            return;

        Instance.SendRequest(ConstServerPath.AB_EDITOR_UPDATE, reqdata, TypeRequest.none,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              CustomDebugLogger.DebugLogger.E("Server error", CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
          }
      }
  );
    }

    private void OverrideABData(string reqdata)
    {
        if (queueIsProcessing)
            return;

        Instance.SendRequest(ConstServerPath.AB_EDITOR_SET, reqdata, TypeRequest.none,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              CustomDebugLogger.DebugLogger.E("Server error", CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
          }
      }
  );
    }

    #endregion ABTesting

    #region HillClimb

    public void RequestForSetHCServerData(string activeRangeData)
    {
    }

    private void SetHCData(string days)
    {
        if (queueIsProcessing)
            return;

        Instance.SendRequest(ConstServerPath.HILL_CLIMB_SERVER_SET, days, TypeRequest.none,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              CustomDebugLogger.DebugLogger.E("Server error", CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
          }
      }
  );
    }

    public void RequestForGetHCServerData(string eventId, Action<string> callback)
    {
    }

    /// <summary>
    /// Sends name as the raw body; the callback runs only on success and only when it is not null.
    /// </summary>
    private void GetHCData(string name, Action<string> callback)
    {
        if (queueIsProcessing)
            return;

        Instance.SendRequest(ConstServerPath.HILL_CLIMB_SERVER_GET, name, TypeRequest.none,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              CustomDebugLogger.DebugLogger.E("Server error", CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
          }
          else
          {
              var result = data;
              if (callback != null)
              {
                  callback(result);
              }
          }
      }
  );
    }

    /// <summary>
    /// Defers the hill climb upload while the queue is busy.
    /// </summary>
    public void RequestForSendHCProgressData()
    {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(RequestForSendHCProgress));
        }
        else
        {
            RequestForSendHCProgress();
        }
    }

    /// <summary>
    /// Tags the request the same way as crown rush: hillClimbData only when unreachable, so the
    /// backlog then snapshots the current hill climb progress.
    /// </summary>
    private void RequestForSendHCProgress()
    {
        if (queueIsProcessing)
            return;

        var offlineData = TypeRequest.hillClimbData;

        if (IsActiveInternetConnection(false))
        {
            offlineData = TypeRequest.none;
        }

        SendRequest(ConstServerPath.HILL_CLIMB_SET_PROGRESS, ServerCreateData.HillClimbChangeData(), offlineData,
  (isGoodRequest, status, data) =>
  {
    if (isGoodRequest == false)
    {
        CustomDebugLogger.DebugLogger.E("Server error: " + data, CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
    }
}
);
    }

    public void RequestForGetHCActivity(Action<string> callback)
    {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(delegate { GetHCActivityData(callback); }));
        }
        else
        {
            GetHCActivityData(callback);
        }
    }

    /// <summary>
    /// The callback runs only on success; failures are only logged.
    /// </summary>
    private void GetHCActivityData(Action<string> callback)
    {
        if (queueIsProcessing)
            return;

        Instance.SendRequest(ConstServerPath.HILL_CLIMB_GET_ACTIVITY, ServerCreateData.IdentifyUser(), TypeRequest.none,
    (isGoodRequest, status, data) =>
    {
        if (isGoodRequest == false)
        {
            CustomDebugLogger.DebugLogger.E("Server error", CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
        }
        else
        {
            var result = data;

            if (callback != null)
            {
                callback(result);
            }
        }
    }
);
    }
    #endregion HillClimb

    #region TreasureChest

    public void RequestForGetTreasureChestExpTime()
    {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(RequestForGetTreasureChest));
        }
        else
        {
            RequestForGetTreasureChest();
        }
    }

    /// <summary>
    /// Unlike the crown rush request, a failure here does not raise the focus event; subscribers
    /// just receive null.
    /// </summary>
    private void RequestForGetTreasureChest()
    {
        SendRequest(ConstServerPath.GET_TR_CHEST, ServerCreateData.IdentifyUser(), TypeRequest.none,
            (isGoodRequest, status, data) =>
            {
                ServerJsonModels.TreasureChestGetServerData getData = null;
                if (isGoodRequest)
                {
                    getData = LocalDataManager.Deserialize<ServerJsonModels.TreasureChestGetServerData>(data);
                }
                if (TChestTimeExpReceived != null) TChestTimeExpReceived(getData != null ? getData.treasureChestData : null);
            }
        );
    }

    public void SendTChLevel()
    {
        if (queueIsProcessing)
        {
            StartCoroutine(WaitForEndRequest(() => { SendLevelTCh(); }));
        }
        else
        {
            SendLevelTCh();
        }
    }

    private void SendLevelTCh()
    {
        if (queueIsProcessing)
            return;

        Instance.SendRequest(ConstServerPath.TR_CHEST_LEVEL, ServerCreateData.TreasureChestLevelChanged(), TypeRequest.treasureChestData,
      (isGoodRequest, status, data) =>
      {
          if (isGoodRequest == false)
          {
              CustomDebugLogger.DebugLogger.E("Server error: " + data, CustomDebugLogger.LogColor.red0, CustomDebugLogger.LogTags.server);
          }
      }
  );
    }

    public void RequestForSetTreasureChestServerData(string daysRangeData)
    {
    }

    private void SetTChData(string days)
    {
        if (queueIsProcessing)
            return;

        Instance.SendRequest(ConstServerPath.SET_TR_CHEST, days, TypeRequest.none,
       (isGoodRequest, status, data) =>
       {
           if (isGoodRequest == false)
           {
               CustomDebugLogger.DebugLogger.D("Server error: " + data, CustomDebugLogger.LogColor.none, CustomDebugLogger.LogTags.server);
           }
       }
    );
    }

    #endregion TreasureChest

    #region ClanSystem

    /// <summary>
    /// The caller sees success only for a good transport result whose body status is neither Error
    /// nor Conflict.
    /// </summary>
    public void ClanSystemClientGetClanList(string json, System.Action<bool,string> callback)
    {
        SendRequest(ConstServerPath.CLAN_SYSTEM_GET_CLANS_LIST, json, TypeRequest.none, (success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }

    #endregion ClanSysten

    #region TopScores
    /// <summary>
    /// Identifies the user first if needed, then calls itself again from the identification
    /// callback. Once the user is identified, it defers while the queue is busy. The other top
    /// scores and tutorial calls repeat this pattern.
    /// </summary>
    public void TopScoresClientGetProgress(string json, System.Action<bool, string> callback)
    {
        if (UserRequests.isUserIdentified == false)
        {
            UserRequests.IdentifyUser(() =>
            {
                TopScoresClientGetProgress(json, callback);
            });
        }
        else
        {
            if (queueIsProcessing)
            {
                StartCoroutine(WaitForEndRequest(() =>
                {
                    TopScoresClientGetProgressImpl(json, callback);
                }));
            }
            else
            {
                TopScoresClientGetProgressImpl(json, callback);
            }
        }
    }

    private void TopScoresClientGetProgressImpl(string json, System.Action<bool, string> callback)
    {
        SendRequest(ConstServerPath.TOP_SCORES_GET_PROGRESS, json, TypeRequest.none, (success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }

    public void TopScoresClientInsertProgress(string json, System.Action<bool, string> callback)
    {
        if (UserRequests.isUserIdentified == false)
        {
            UserRequests.IdentifyUser(() =>
            {
                TopScoresClientInsertProgress(json, callback);
            });
        }
        else
        {
            if (queueIsProcessing)
            {
                StartCoroutine(WaitForEndRequest(() =>
                {
                    TopScoresClientInsertProgressImpl(json, callback);
                }));
            }
            else
            {
                TopScoresClientInsertProgressImpl(json, callback);
            }
        }
    }

    private void TopScoresClientInsertProgressImpl(string json, System.Action<bool, string> callback)
    {
        SendRequest(ConstServerPath.TOP_SCORES_INSERT_PROGRESS, json, TypeRequest.none,(success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }

    public void TopScoresClientGetLeagues(string json, System.Action<bool, string> callback)
    {
        if (UserRequests.isUserIdentified == false)
        {
            UserRequests.IdentifyUser(() =>
            {
                TopScoresClientGetLeagues(json, callback);
            });
        }
        else
        {
            if (queueIsProcessing)
            {
                StartCoroutine(WaitForEndRequest(() =>
                {
                    TopScoresClientGetLeaguesImpl(json, callback);
                }));
            }
            else
            {
                TopScoresClientGetLeaguesImpl(json, callback);
            }
        }
    }

    private void TopScoresClientGetLeaguesImpl(string json, System.Action<bool, string> callback)
    {
        SendRequest(ConstServerPath.TOP_SCORES_GET_LEAGUES, json, TypeRequest.none, (success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }

    public void TopScoresClientGetRewards(string json, System.Action<bool, string> callback)
    {
        if (UserRequests.isUserIdentified == false)
        {
            UserRequests.IdentifyUser(() =>
            {
                TopScoresClientGetRewards(json, callback);
            });
        }
        else
        {
            if (queueIsProcessing)
            {
                StartCoroutine(WaitForEndRequest(() =>
                {
                    TopScoresClientGetRewardsImpl(json, callback);
                }));
            }
            else
            {
                TopScoresClientGetRewardsImpl(json, callback);
            }
        }
    }

    private void TopScoresClientGetRewardsImpl(string json, System.Action<bool, string> callback)
    {
        SendRequest(ConstServerPath.TOP_SCORES_GET_REWARDS, json, TypeRequest.none, (success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }

    public void TopScoresClientSetRewards(string json, System.Action<bool, string> callback)
    {
        if (UserRequests.isUserIdentified == false)
        {
            UserRequests.IdentifyUser(() =>
            {
                TopScoresClientSetRewards(json, callback);
            });
        }
        else
        {
            if (queueIsProcessing)
            {
                StartCoroutine(WaitForEndRequest(() =>
                {
                    TopScoresClientSetRewardsImpl(json, callback);
                }));
            }
            else
            {
                TopScoresClientSetRewardsImpl(json, callback);
            }
        }
    }

    private void TopScoresClientSetRewardsImpl(string json, System.Action<bool, string> callback)
    {
        SendRequest(ConstServerPath.TOP_SCORES_SET_REWARDS, json, TypeRequest.none, (success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }

    public void TopScoresClientSetPlayerNickName(string json, System.Action<bool, string> callback)
    {
        if (UserRequests.isUserIdentified == false)
        {
            UserRequests.IdentifyUser(() =>
            {
                TopScoresClientSetPlayerNickName(json, callback);
            });
        }
        else
        {
            if (queueIsProcessing)
            {
                StartCoroutine(WaitForEndRequest(() =>
                {
                    TopScoresClientSetPlayerNickNameImpl(json, callback);
                }));
            }
            else
            {
                TopScoresClientSetPlayerNickNameImpl(json, callback);
            }
        }
    }

    private void TopScoresClientSetPlayerNickNameImpl(string json, System.Action<bool, string> callback)
    {
        SendRequest(ConstServerPath.TOP_SCORES_SET_NICKNAME, json, TypeRequest.none, (success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }
    #endregion

    #region Tutorial
    /// <summary>
    /// Follows the top scores pattern, but against the tutorial progress route.
    /// </summary>
    public void ClientGetTutorial(string json, System.Action<bool, string> callback)
    {
        if (UserRequests.isUserIdentified == false)
        {
            UserRequests.IdentifyUser(() =>
            {
                ClientGetTutorial(json, callback);
            });
        }
        else
        {
            if (queueIsProcessing)
            {
                StartCoroutine(WaitForEndRequest(() =>
                {
                    TopScoresClientGetTutorialProgressImpl(json, callback);
                }));
            }
            else
            {
                TopScoresClientGetTutorialProgressImpl(json, callback);
            }
        }
    }

    private void TopScoresClientGetTutorialProgressImpl(string json, System.Action<bool, string> callback)
    {
        SendRequest(ConstServerPath.TOP_SCORES_GET_TUTORIAL_PROGRESS, json, TypeRequest.none, (success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }

    public void ClientPutTutorial(string json, System.Action<bool, string> callback)
    {
        if (UserRequests.isUserIdentified == false)
        {
            UserRequests.IdentifyUser(() =>
            {
                ClientPutTutorial(json, callback);
            });
        }
        else
        {
            if (queueIsProcessing)
            {
                StartCoroutine(WaitForEndRequest(() =>
                {
                    TopScoresClientSetTutorialProgressImpl(json, callback);
                }));
            }
            else
            {
                TopScoresClientSetTutorialProgressImpl(json, callback);
            }
        }
    }

    private void TopScoresClientSetTutorialProgressImpl(string json, System.Action<bool, string> callback)
    {
        SendRequest(ConstServerPath.TOP_SCORES_SET_TUTORIAL_PROGRESS, json, TypeRequest.none, (success, status, desc) =>
        {
            callback(success && status != RequestStatus.Error && status != RequestStatus.Conflict, desc);
        }
        );
    }
    #endregion

    /// <summary>
    /// Bypasses the queue. Builds a sprite over the whole texture with a centred pivot. When the
    /// URL is not a local file and an id is given, the raw bytes are cached under
    /// ConstPath.APPLICATION with id as the file name. On error the callback gets a null sprite.
    /// </summary>
    public IEnumerator PictureRequest(string url, Action<bool, Sprite> callback, string id = null)
    {
        WWW www = new WWW(url);

        yield return www;

        bool isError = IsRequestReturnError(www);

        if (isError)
        {
            callback(true, null);
        }
        else
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(Vector2.zero, new Vector2(texture.width, texture.height)), new Vector2(0.5f, 0.5f));
            if (url.Contains("file://") == false && string.IsNullOrEmpty(id) == false)
            {
                File.WriteAllBytes(Path.Combine(ConstPath.APPLICATION, id), www.bytes);
            }
            callback(!isError, sprite);
        }
    }

    #region History
    /// <summary>
    /// Checks whether the request returned an error.
    /// </summary>
    /// <returns><c>true</c>, if the request returned an error, <c>false</c> otherwise.</returns>
    /// <param name="wwwError">Www request.</param>
    #endregion
    public bool IsRequestReturnError(WWW wwwError)
    {
        return (string.IsNullOrEmpty(wwwError.error) == false);
    }

    /// <summary>
    /// Uploads the backlog only when one exists and the server is reachable. If the upload fails
    /// and local progress holds a pending conflict, the conflict decision runs.
    /// </summary>
    public void TrySendOfflineProgress()
    {
        if (Instance.OfflineData.IsHasOfflineData() && Instance.IsActiveInternetConnection(false))
        {
            Instance.OfflineData.SendOfflineData(
                (isSendData) =>
                {
                    if (isSendData == false)
                    {
                        if (PlayerProgressManager.Instance.progress.conflict != null)
                        {
                            PlayerProgressManager.Instance.MakeConflictDecision();
                        }
                    }
                }
            );
        }
    }

    public byte[] GetJsonByte(string data)
    {
        return _encoding.GetBytes(data);
    }

    /// <summary>
    /// Parses the status field of a JSON reply and casts the number to RequestStatus.
    /// </summary>
    public RequestStatus StatusRequest(string data)
    {
        ServerJsonModels.StatusServer serverStatus = LocalDataManager.Deserialize<ServerJsonModels.StatusServer>(data);
        return (serverStatus.status == (int)RequestStatus.Conflict) ? RequestStatus.Conflict : (RequestStatus)serverStatus.status;
    }

    /// <summary>
    /// Raises the conflict flag and parses the server's conflicting progress. In each branch it
    /// then stores that progress and runs the conflict decision.
    /// </summary>
    public void StatusConflict(string data)
    {
        PlayerProgressManager.Instance.ConflictState = true;
        ServerJsonModels.ServerConflictResponse serverConflict = LocalDataManager.Deserialize<ServerJsonModels.ServerConflictResponse>(data);
        if (PlayerProgressManager.Instance.progress.deviceId != -1 && PlayerProgressManager.Instance.progress.currentLevel >= 1)
        {
            PlayerProgressManager.Instance.WriteConflictProgress(serverConflict);
            PlayerProgressManager.Instance.MakeConflictDecision();
        }
        else
        {
            PlayerProgressManager.Instance.WriteConflictProgress(serverConflict);
            PlayerProgressManager.Instance.MakeConflictDecision();
        }
    }

    #region History
    /// <summary>
    /// Waits until the request queue is processed, then runs the given action.
    /// </summary>
    /// <returns>An Ienumerator</returns>
    #endregion

    public IEnumerator WaitForEndRequest(System.Action onEndRequest)
    {
        // Checks once per second. After 10 checks it stops waiting and runs the action even if the
        // queue is still busy, which is why the deferred senders check again.
        int secondsPassed = 0;

        while (queueIsProcessing)
        {
            yield return new WaitForSeconds(1);
            secondsPassed++;

            if (secondsPassed >= TIME_OUT_WAIT)
            {
                break;
            }
        }

        if (onEndRequest != null)
        {
            onEndRequest();
        }
    }

    #region History
    /// <summary>
    /// Determines whether this instance is active internet connection check the specified finishPing.
    /// </summary>
    /// <param name="finishPing">Callback.</param>
    #endregion

    public void IsActiveInternetConnection(Action<bool> finishPing)
    {
        // This overload does a live web check instead of reading the ping flag.
        StartCoroutine(CheckInternetConnection(finishPing));
    }

    #region History
    /// <summary>
    /// Check the internet connection using a request against a known URL (means pinging a website).
    /// </summary>
    /// <returns>An IEnumerator</returns>
    #endregion
    private IEnumerator CheckInternetConnection(Action<bool> finishRequest)
    {
        // Gives the web request 5 seconds of frame time. The result is true only if it finished
        // without an error, so a timeout gives false. ServerIsReachable is not changed here.
        var timer = 0f;

        bool isActiveInternetConnection = false;

        WWW www = new WWW("http://google.com");

        do
        {
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
        }
        while (!www.isDone && timer < 5);

        if (!string.IsNullOrEmpty(www.error))
        {
            isActiveInternetConnection = false;
        }
        else
        {
            isActiveInternetConnection = www.isDone;
        }

        if (finishRequest != null)
        {
            finishRequest(isActiveInternetConnection);
        }
    }

    /// <summary>
    /// On regaining focus, subscribers get the current ping result without any popup. Losing focus
    /// does nothing.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if(!hasFocus)
        {
            return;
        }
        InternetConnectionChangedOnFocus(IsActiveInternetConnection(false));
    }
}
