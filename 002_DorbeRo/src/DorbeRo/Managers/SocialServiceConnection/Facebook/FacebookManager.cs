/*
 * Connects the player to Facebook through the Unity SDK, then loads the player's profile, photo
 * and friend list and reports login outcomes to analytics. Init starts the SDK, whose callback
 * raises OnInitialized. Connect and AutoConnect set the state to Connecting; if the SDK is not
 * ready yet, they subscribe their retry method to OnInitialized so the attempt resumes once it is.
 * Both end in LogInCallback, which on success starts separate asynchronous Graph calls whose
 * callbacks fill _userData and FriendsData and raise OnUserLoad and OnFriendsLoad. Avatars of
 * other users arrive separately through AvatarLoadComplete, keyed by the requested id.
 */
using System.Collections.Generic;
using Facebook.Unity;
using DorbeRo.Managers.SocialServiceConnection;
using UnityEngine;
using System;
using Base.Managers;
using CustomDebugLogger;
using DorbeRo.DTO;
using Injection;
using Match2;
using Newtonsoft.Json;
using UtilsLib;

namespace DorbeRo.Managers.SocialServiceConnection.Facebook
{
    public class FacebookManager : IInitializeManager, ISocialServiceConnection
    {
        #region Inject

        [Inject] private INetworkManager _networkManager;
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IAnalyticManager _analyticManager;
        [Inject] private IWindowsManager _windowsManager;
        [Inject] private IPlayerManager _playerManager;

        #endregion

        #region Const

        /// <summary>
        /// Shape of the friends response: a data array of id and name pairs, deserialized in
        /// FriendsInfoCallback.
        /// </summary>
        public class FacebookResponse
        {
            public List<FacebookResponsePlayer> data;
        }

        public class FacebookResponsePlayer
        {
            public string id;
            public string name;
        }

        private const string AvatarRequestFormat =
            "https://graph.facebook.com/{0}/picture?type=normal&width=150&height=150";

        #endregion

        private enum ConnectState
        {
            Default,
            Disconnected,
            Connecting,
            Connected
        }

        /// <summary>
        /// Starts at Default; Connect and AutoConnect set Connecting, and login success or
        /// OnConnectError moves it to Connected or Disconnected.
        /// </summary>
        private ConnectState _state;
        public bool IsConnected => _state == ConnectState.Connected;
        public bool IsConnecting => _state == ConnectState.Connecting;
        public List<SocialFriendData> FriendsData { get; private set; }

        public event Action OnInitialized;
        public event Action OnConnect;
        public event Action OnConnectError;
        public event Action OnDisconnect;
        public event Action OnDisconnectError;
        public event Action OnUserLoad;
        public event Action OnFriendsLoad;
        public event Action OnFriendsScoresLoad;

        /// <summary>
        /// Passes the sprite, or null on any failure, together with the Facebook id it was
        /// requested for, so listeners can match concurrent requests.
        /// </summary>
        private readonly OneListener<Sprite, String> _avatarLoadComplete = new OneListener<Sprite, String>();

        public event Action<Sprite, String> AvatarLoadComplete
        {
            add => _avatarLoadComplete.Add(value);
            remove => _avatarLoadComplete.Remove(value);
        }


        private FriendsScoreDTO _friendsScore;

        public FriendsScoreDTO FriendsScore
        {
            get => _friendsScore;
            set
            {
                _friendsScore = value;
                OnFriendsScoresLoad.SafeInvoke();
            }
        }

        /// <summary>
        /// Analytics location: the open popup's id, or the uppercase Welcome state name when no
        /// popup is open.
        /// </summary>
        private string Location =>
            _windowsManager.CurrentPopupId == WindowId.UNDEFINED ? GameState.Welcome.ToString().ToUpper() : _windowsManager.CurrentPopupId.ToString();

        private SocialUserData _userData;
        private bool _userInfoLoaded;

        #region Init

        public void Init()
        {
            // These handlers keep _state in step with the public events, including the errors that
            // Connect and AutoConnect raise when there is no internet.
            OnConnect += () => _state = ConnectState.Connected;
            OnConnectError += () => _state = ConnectState.Disconnected;
            FB.Init(() => OnInitialized.SafeInvoke());
        }

        #endregion

        public void LoadAvatar(string facebookId)
        {
            // Asynchronous Graph request for another user's 128-pixel square picture; the result
            // is reported only through AvatarLoadComplete.
            FB.API(String.Format("/{0}/picture?type=square&height=128&width=128", facebookId), HttpMethod.GET,
                delegate(IGraphResult result)
                {
                    if (result.Error != null)
                    {
                        _avatarLoadComplete.Invoke(null, facebookId);
                        return;
                    }

                    var loggedIn = FB.IsLoggedIn;
                    if (!loggedIn)
                    {
                        _avatarLoadComplete.Invoke(null, facebookId);
                        return;
                    }

                    Sprite avatar;
                    try
                    {
                        // The 128 by 128 rect assumes the texture is at least that size;
                        // Sprite.Create throws otherwise, and the catch turns that into a null
                        // avatar. The zero Vector2 puts the pivot at the bottom-left corner.
                        avatar = (result.Texture != null)
                            ? Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2())
                            : null;
                    }
                    catch (Exception e)
                    {
                        DebugLogger.D(e.Message);
                        avatar = null;
                    }

                    _avatarLoadComplete.Invoke(avatar, facebookId);
                });
        }

        #region Connect

        public void Connect()
        {
            // Connecting is set before the internet check; OnConnectError then resets it to
            // Disconnected through the handler added in Init.
            _state = ConnectState.Connecting;
            if (!_networkManager.IsInternetAvailable)
            {
                OnConnectError.SafeInvoke();
            }
            else
            {
                TryConnect();
            }
        }

        private void TryConnect()
        {
            if (!FB.IsInitialized)
            {
                // Deferred: FB.Init's callback raises OnInitialized, which runs this method again;
                // the unsubscribe below stops later OnInitialized events from retrying.
                OnInitialized += TryConnect;
                return;
            }

            OnInitialized -= TryConnect;
            FB.ActivateApp();
            _analyticManager.FacebookLoginStart(Location);
            var permissions = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(permissions, LogInCallback);
        }

        private void LogInCallback(ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                // Login complete is reported only on the move into Connected, so repeated
                // callbacks are not counted twice.
                if (_state != ConnectState.Connected)
                {
                    _analyticManager.FacebookLoginComplete(Location);
                    _state = ConnectState.Connected;
                }

                // User and friends requests start before OnConnect is raised, so their data is
                // ready only after OnUserLoad and OnFriendsLoad.
                UpdateUserInfo();
                UpdateFriendsInfo();
                OnConnect.SafeInvoke();
            }
            else
            {
                // A null result comes from AutoConnect when no session exists; it raises the error
                // event but records no login failure.
                if (result != null)
                {
                    string error = result.Error ?? String.Empty;
                    bool cancelled = result.Cancelled;
                    _analyticManager.FacebookLoginFail(error, cancelled, Location);
                }
                OnConnectError.SafeInvoke();
            }
        }

        #endregion

        #region Auto Connect

        public void AutoConnect()
        {
            _state = ConnectState.Connecting;
            if (!_networkManager.IsInternetAvailable)
            {
                // Without internet the attempt waits for the network manager's connection change
                // and retries through Reconnect.
                _networkManager.ON_CHANGE_CONNECTION_STATE += Reconnect;
                OnConnectError.SafeInvoke();
            }
            else
            {
                TryAutoConnect();
            }
        }

        private void Reconnect(bool isInternetAvailable)
        {
            if (!isInternetAvailable)
            {
                return;
            }

            // Unsubscribed only on a change to online, so changes to offline keep the subscription
            // alive.
            _networkManager.ON_CHANGE_CONNECTION_STATE -= Reconnect;

            TryAutoConnect();
        }

        private void TryAutoConnect()
        {
            if (!FB.IsInitialized)
            {
                OnInitialized += TryAutoConnect;
                return;
            }

            OnInitialized -= TryAutoConnect;
            FB.ActivateApp();
            // No login dialog is shown: an existing SDK session is checked by running
            // LogInCallback directly with no result.
            LogInCallback(null);
            _analyticManager.FacebookAutoConnect();
        }

        #endregion


        #region Get info

        private void UpdateUserInfo()
        {
            // The user data is replaced at once, so the photo callback has an object to fill even
            // if the info callback arrives later. If info arrives second, it replaces the object
            // and keeps the photo already loaded.
            _userData = new SocialUserData();
            _userInfoLoaded = false;
            FB.API("/me?", HttpMethod.GET, UserInfoCallback);
            FB.API("me/picture?type=square&height=128&width=128", HttpMethod.GET, UserPhotoCallback);
        }

        private void UserInfoCallback(IGraphResult result)
        {
            if (IsNegativeResult(result))
            {
                return;
            }

            var photo = _userData?.photo;
            _userData = _localDataManager.Deserialize<SocialUserData>(result.RawResult);
            _userData.photo = photo;
            _userInfoLoaded = true;
        }

        private void UserPhotoCallback(IGraphResult result)
        {
            if (IsNegativeResult(result))
            {
                return;
            }

            // Writes into whichever _userData object is current, either the empty one from
            // UpdateUserInfo or the parsed one from UserInfoCallback; OnUserLoad is raised only
            // here, after the photo arrives.
            _userData.photo = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
            OnUserLoad.SafeInvoke();
        }

        private void UpdateFriendsInfo()
        {
            FB.API("/me/friends?fields=name,id", HttpMethod.GET, FriendsInfoCallback);
        }

        private void FriendsInfoCallback(IGraphResult result)
        {
            if (IsNegativeResult(result))
            {
                return;
            }

            // Failed requests return before this line, so they leave the previous friends list in
            // place; success replaces it with a fresh list.
            FriendsData = new List<SocialFriendData>();
            var response = _localDataManager.Deserialize<FacebookResponse>(result.RawResult);
            foreach (var fbPlayer in response.data)
            {
                // Ids are parsed as decimal 64-bit numbers; a non-numeric id throws, and
                // OnFriendsLoad is then not raised.
                FriendsData.Add(new SocialFriendData
                {
                    userName = fbPlayer.name,
                    ID = Int64.Parse(fbPlayer.id)
                });
            }

            OnFriendsLoad.SafeInvoke();
        }

        /// <summary>
        /// True when the call failed or the user is not logged in, logging an error or a warning
        /// respectively; false only for a successful call while logged in.
        /// </summary>
        private static bool IsNegativeResult(IResult result)
        {
            if (result.Error != null)
            {
                DebugLogger.E("Error Response:\n" + result.Error);
            }
            else if (!FB.IsLoggedIn)
            {
                DebugLogger.W("Login cancelled by Player");
            }
            else
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Disconnect

        public void Disconnect()
        {
            // Offline, disconnecting is refused: the state, the friends list and the SDK session
            // stay as they are.
            if (!_networkManager.IsInternetAvailable)
            {
                OnDisconnectError.SafeInvoke();
                return;
            }

            FriendsData = new List<SocialFriendData>();

            _state = ConnectState.Disconnected;
            FB.LogOut();
            OnDisconnect.SafeInvoke();
        }

        #endregion

        public void Invite()
        {
            FB.AppRequest("Come and play with me!",
                null, null, null, 0, String.Empty, String.Empty,
                new FacebookDelegate<IAppRequestResult>(HandleInviteFriends));
        }

        private static void HandleInviteFriends(IAppRequestResult result)
        {
        }

        public SocialUserData GetUserData() => _userData;

        public KeyValuePair<string, long> GetSocialData()
        {
            // The id is -1 until user info has loaded, and again once UpdateUserInfo starts a new
            // load.
            return new KeyValuePair<string, long>(Constants.CommonConstants.FacebookServerName, _userInfoLoaded && _userData != null ? _userData.ID : -1);
        }
    }
}
