/*
 * Wraps the Facebook SDK for the game as a lazily created singleton: login and logout, the
 * player's own profile and photo, the friend list with avatars, feed posts and invite dialogs.
 * Login runs Login, then InitCallback when the SDK needs initializing, then LoginWithPermissions
 * and AuthCallback, which fires the profile, photo and friends requests in parallel. The friends
 * response rebuilds facebookFriends and _friendsIdFb together, restores per-friend request times
 * from a local cache file and loads avatars. When every avatar callback has returned, it raises
 * OnFriendsUpdate and rewrites that cache. The player's Facebook id lives in the player progress
 * social dictionary under the FACEBOOK key, and login, logout and HaveFacebookSocial all read or
 * change it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;

public class FacebookManager
{
    /// <summary>
    /// Key of the Facebook id in the player progress social dictionary, shared by SetToProgress,
    /// DeleteFromProgress and HaveFacebookSocial.
    /// </summary>
    public const string FACEBOOK = "fb";
    /// <summary>
    /// LoadAvatarAsync gives up on an avatar after this many failed downloads.
    /// </summary>
    private const int MaxAttemptNumber = 3;
    /// <summary>
    /// Applied to each download attempt through UnityWebRequest.timeout, so one avatar can take up
    /// to three times this long.
    /// </summary>
    private const int TimeOutSeconds = 20;
    private const string AvatarRequestFormat = "https://graph.facebook.com/{0}/picture?type=normal&width=150&height=150";
    private static FacebookManager _instance;

    /// <summary>
    /// Holds the same ids as facebookFriends. It is rebuilt with that list in FriendsInfoCallback,
    /// emptied in Logout and sent to the server by GetFriendsScoreData.
    /// </summary>
    private List<string> _friendsIdFb = new List<string>();
    /// <summary>
    /// Starts as an empty object in UpdateUserInfo and is replaced by the deserialized profile in
    /// UserInfoCallback; the photo may arrive before or after that.
    /// </summary>
    private FacebookUserData _currentUserInfo;
    private FacebookFriendsRawData _rawFriendsData;
    /// <summary>
    /// Stays null until the first friends response or a Logout, so PushFacebookFriendToCache and
    /// GetUser do nothing useful before then.
    /// </summary>
    private List<FacebookFriendData> _facebookFriends;
    /// <summary>
    /// Saved in the friends cache file and restored from it by SetSendAskLivesTime.
    /// </summary>
    private List<string> _currentRequestIds;

    /// <summary>
    /// Raised only by LoadAvatar when the Graph request succeeds, and the sprite passed can still
    /// be null.
    /// </summary>
    public static event Action<string, Sprite> OnIconLoad;

    public static FacebookManager Instance
    {
        get { return _instance ?? (_instance = new FacebookManager()); }
    }

    /// <summary>
    /// Becomes true after any successful friends response, even when it carried no data list;
    /// Logout resets it.
    /// </summary>
    public bool IsFacebookFriendsLoaded { get; private set; }

    public List<FacebookFriendData> facebookFriends
    {
        get { return _facebookFriends; }
        private set { _facebookFriends = value; }
    }

    public void PushFacebookFriendToCache(FacebookFriendData fr)
    {
        // Rejects a null friend, any push made before the list exists, and a duplicate id, so the
        // list keeps at most one entry per id.
        if (fr == null || _facebookFriends == null || _facebookFriends.FindIndex(x => x.id == fr.id) != -1)
        {
            return;
        }

        _facebookFriends.Add(fr);
    }

    public List<string> currentRequestIds
    {
        // Never returns null: assigning null here just makes the next read create a fresh empty
        // list.
        get { return _currentRequestIds ?? (_currentRequestIds = new List<string>()); }
        set { _currentRequestIds = value; }
    }

    public struct RequestLocationData
    {
        public RequestType requestType;
        public AnalyticsConstantEvents.Locations location;
    }

    public RequestLocationData currentRequestLocationData;
    public AnalyticsConstantEvents.Locations connectLocation;

    private ScoreCache _scoreCache;

    public ScoreCache scoreCache
    {
        get { return _scoreCache ?? (_scoreCache = new ScoreCache()); }
    }

    private FacebookGameRequestsController _gameRequests;

    public FacebookGameRequestsController gameRequests
    {
        get { return _gameRequests ?? (_gameRequests = new FacebookGameRequestsController()); }
    }

    public bool HaveFriends { get { return facebookFriends != null && facebookFriends.Count > 0; } }

    public void Login()
    {
        // Returns without any callback or event when there is no connection.
        if(!ServerManager.Instance.IsActiveInternetConnection(true))
        {
            return;
        }

        // The first call initializes the SDK, and InitCallback then continues exactly as the else
        // branch does.
        if (FB.IsInitialized == false)
        {
            FB.Init(InitCallback);
        }
        else
        {
            FB.ActivateApp();
            LoginWithPermissions();
        }
    }

    public void Logout()
    {
        if(!ServerManager.Instance.IsActiveInternetConnection(true))
        {
            return;
        }

        // Ends the session, removes the id from progress and saves, resets all friend state, and
        // only then tells listeners the player is disconnected.
        FB.LogOut();
        DeleteFromProgress();
        facebookFriends = new List<FacebookFriendData>();
        IsFacebookFriendsLoaded = false;
        _friendsIdFb = new List<string>();

        OnLoginStatusChange.Invoke(false);
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            LoginWithPermissions();
        }
        else
        {
            AnalyticService.FacebookLoginFail("Failed to Initialize", false);
        }
    }

    private void LoginWithPermissions()
    {
        // A stored id in progress skips the permission dialog only while the SDK still has an
        // active session. Otherwise the permission dialog is shown again.
        if (HaveFacebookSocial && FB.IsLoggedIn)
        {
            // Passes null because AuthCallback only reads the result when the SDK is not logged
            // in, and its null check then skips the failure analytics.
            AuthCallback(null);
        }
        else
        {
            AnalyticService.FacebookLoginStart();
            var permissions = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(permissions, AuthCallback);
        }
    }

    /// <summary>
    /// Always shows the permission request, with no stored-session shortcut and no login-start
    /// analytics.
    /// </summary>
    private void EditorLogin()
    {
        var permissions = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }

    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            // Checked before UserInfoCallback stores the id, so it tells an automatic reconnect
            // (id already in progress) from a first login.
            if (HaveFacebookSocial)
            {
                AnalyticService.FacebookAutoConnect();
            }
            else
            {
                AnalyticService.FacebookLoginComplete();
            }

            // Both requests are fired without waiting, so their callbacks finish in any order, and
            // the account-changed event is raised before either has returned.
            UpdateUserInfo();
            UpdateFriendsInfo();
            EventBus.Raise(new TopScores.AccountChangedEvent(true));
        }
        else if(result != null)
        {
            // A null Error is sent to analytics as an empty string. This branch also clears the
            // asset bundle loading flag, which the logged-in path leaves as it is.
            string errorString = result.Error != null ? result.Error : string.Empty;
            bool cancelled = result.Cancelled;
            AnalyticService.FacebookLoginFail(errorString, cancelled);
            AssetBundleManager.Instance.IsLoading = false;
        }
    }

    private void UpdateUserInfo()
    {
        // Gives UserPhotoCallback an object to write into if the photo response arrives before the
        // profile.
        _currentUserInfo = new FacebookUserData();
        FB.API("/me?", HttpMethod.GET, UserInfoCallback);
        FB.API("me/picture?type=square&height=128&width=128", HttpMethod.GET, UserPhotoCallback);
    }

    private void UserInfoCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            CustomDebugLogger.DebugLogger.W("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            CustomDebugLogger.DebugLogger.W("Login cancelled by Player");
        }
        else
        {
            // Deserializing replaces the whole object, so a photo that arrived first is kept here
            // and put back unless the new data already has one.
            Sprite photo = _currentUserInfo != null ? _currentUserInfo.userPhoto : null;
            _currentUserInfo = LocalDataManager.Deserialize<FacebookUserData>(result.RawResult);
            if (_currentUserInfo.userPhoto == null)
            {
                _currentUserInfo.userPhoto = photo;
            }
            // May register the id with the server (see SetToProgress). Listeners hear that login
            // succeeded only after the profile has arrived.
            SetToProgress(_currentUserInfo.id);

            OnLoginStatusChange.Invoke(true);
        }
    }

    private void UserPhotoCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            CustomDebugLogger.DebugLogger.W("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            CustomDebugLogger.DebugLogger.W( "Login cancelled by Player");
        }
        else
        {
            // Uses a rect matching the requested 128x128 size, with the pivot at the bottom-left
            // corner (Vector2 zero).
            _currentUserInfo.userPhoto = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
        }
    }

    public FacebookUserData UserInfo { get { return _currentUserInfo; } }

    /// <summary>
    /// Answers null when the SDK is not initialized, an empty string on error or lost login, and
    /// otherwise the deserialized first name. The callback must not be null.
    /// </summary>
    public void GetUserName(string id, Action<string> callback)
    {
        if (FB.IsInitialized == false)
        {
            callback.Invoke(null);
            return;
        }

        FB.API(string.Format("/{0}/?fields=first_name", id), HttpMethod.GET, result =>
        {
            if (result.Error != null)
            {
                CustomDebugLogger.DebugLogger.E("Error Response:\n" + result.Error);
                callback.Invoke(string.Empty);
            }
            else if (!FB.IsLoggedIn)
            {
                CustomDebugLogger.DebugLogger.W( "Login cancelled by Player");
                callback.Invoke(string.Empty);
            }
            else
            {
                CustomDebugLogger.DebugLogger.W(result.RawResult);
                FacebookUserFirstName temp = LocalDataManager.Deserialize<FacebookUserFirstName>(result.RawResult);
                callback.Invoke(temp.FirstName);
            }
        });
    }

    /// <summary>
    /// Returns without calling back when the SDK is not initialized. Otherwise success is true when
    /// the error text is null or empty, and that text is passed on as the second argument.
    /// </summary>
    public void PostOnWall(string toId, Uri linkUri, string linkName, string linkCaption, string linkDesc, Uri imageUri,
        string mediaSource, Action<bool, string> callback)
    {
        if (!FB.IsInitialized)
        {
            return;
        }

        FB.FeedShare(
            string.Empty,
            linkUri,
            linkName,
            linkCaption,
            linkDesc,
            imageUri,
            mediaSource,
            result =>
            {
                callback.Invoke(string.IsNullOrEmpty(result.Error), result.Error);
            });
    }

    /// <summary>
    /// Registers with the server only for a new or changed id. With "1" stored, calling again with
    /// "1" changes nothing on the server, while "2" overwrites the entry and calls RegisterSocial.
    /// Progress is saved either way.
    /// </summary>
    public void SetToProgress(string fbId, bool addFbConnectCoins = true)
    {
        if (PlayerProgressManager.Instance.progress.social.Keys.Contains(FACEBOOK))
        {
            if (PlayerProgressManager.Instance.progress.social[FACEBOOK] != fbId)
            {
                PlayerProgressManager.Instance.progress.social[FACEBOOK] = fbId;
                ServerManager.Instance.UserRequests.RegisterSocial(addFbConnectCoins);
            }

			PlayerProgressManager.Instance.progress.social[FACEBOOK] = fbId;
        }
        else
        {
            PlayerProgressManager.Instance.progress.social.Add(FACEBOOK, fbId);
            ServerManager.Instance.UserRequests.RegisterSocial(addFbConnectCoins);
        }

        // Takes the analytics user id from progress.fbId, not from the fbId argument.
        DevToDev.Analytics.UserId = PlayerProgressManager.Instance.progress.fbId;
        
        PlayerProgressManager.Instance.SaveProgress();
    }

    public void DeleteFromProgress()
    {
        if (PlayerProgressManager.Instance.progress.social.ContainsKey(FACEBOOK))
        {
            PlayerProgressManager.Instance.progress.social.Remove(FACEBOOK);
        }
        // Saves even when there was no Facebook entry to remove.
        PlayerProgressManager.Instance.SaveProgress();
    }

    public bool HaveFacebookSocial
    {
        get
        {
            // A null social dictionary counts as not connected.
            return PlayerProgressManager.Instance.progress.social != null &&
                   PlayerProgressManager.Instance.progress.social.Keys.Contains(FACEBOOK);
        }
    }

    public void DeleteGameRequestRange(IEnumerable<string> requests)
    {
        foreach (string requestId in requests)
        {
            gameRequests.DeleteRequest(requestId);
        }
    }

    public bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    private void UpdateFriendsInfo()
    {
        // Asks only for name and id. Avatars are fetched separately per friend, using the id.
        FB.API("/me/friends?fields=name,id", HttpMethod.GET, FriendsInfoCallback);
    }

    private void FriendsInfoCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            CustomDebugLogger.DebugLogger.E("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            CustomDebugLogger.DebugLogger.W( "Login cancelled by Player");
        }
        else
        {
            // Assigns new list objects instead of clearing the old ones, so anyone still holding
            // the old lists keeps the old contents.
            _rawFriendsData = LocalDataManager.Deserialize<FacebookFriendsRawData>(result.RawResult);
            facebookFriends = new List<FacebookFriendData>();
            _friendsIdFb = new List<string>();
            // With no data the lists stay empty: no avatars load, no cached times are restored and
            // game requests are not refreshed, yet the loaded flag below is still set.
            if (_rawFriendsData.data != null)
            {
                foreach (FacebookUserData fbUser in _rawFriendsData.data)
                {
                    string avatarLink = string.Format(AvatarRequestFormat, fbUser.id);
                    facebookFriends.Add(new FacebookFriendData()
                    {
                        id = fbUser.id,
                        name = fbUser.name,
                        iconLink = avatarLink,
                        iconCache = null
                    });
                    _friendsIdFb.Add(fbUser.id);
                }

                LoadAllAvatarsSync(facebookFriends);
                SetSendAskLivesTime();
                gameRequests.UpdateReceivedRequests();
            }

            IsFacebookFriendsLoaded = true;
        }
    }

    /// <summary>
    /// Counts callbacks instead of successes. LoadAvatar also calls back on error, so with 3
    /// friends the third reply of any kind fires OnFriendsUpdate and the cache write. An empty list
    /// sends no requests and fires nothing.
    /// </summary>
    public void LoadAllAvatarsSync(List<FacebookFriendData> data)
    {
        int index = 0;
        foreach (FacebookFriendData friend in data)
        {
            LoadAvatar(friend.id, (sprite, facebookId) =>
            {
                SetFriendAvatar(facebookId, sprite);
                index++;

                if (index == data.Count)
                {
                    OnFriendsUpdate.Invoke();
                    CacheAllFriendsData();
                }
            });
        }
    }

    /// <summary>
    /// Linear search by id. Returns null if the friends are not loaded or the id is unknown.
    /// </summary>
    public FacebookFriendData GetUser(string facebookId)
    {
        return
            facebookFriends != null
                ? facebookFriends.FirstOrDefault(x => x.id == facebookId)
                : null;
    }

    /// <summary>
    /// Starts with an empty handler, so Invoke can be called without a null check; the same holds
    /// for OnLoginStatusChange.
    /// </summary>
    public static event Action OnFriendsUpdate = () => { };

    public bool HasLoadedAvatar(string facebookId)
    {
        FacebookFriendData user = GetUser(facebookId);
        return (user != null
                && user.iconCache != null);
    }

    public Sprite GetAvatar(string facebookId)
    {
        FacebookFriendData user = GetUser(facebookId);
        return user != null ? user.iconCache : null;
    }

    public string GetAvatarUrl(string facebookId)
    {
        FacebookFriendData user = GetUser(facebookId);
        return user != null ? user.iconLink : null;
    }

    public void SetFriendAvatar(string facebookId, Sprite toSet)
    {
        FacebookFriendData user = GetUser(facebookId);

        if (user != null)
        {
            user.iconCache = toSet;
        }
    }

    public static event Action<bool> OnLoginStatusChange = isConnected => { };

    public void ShowInviteFriendsWindow()
    {
        AnalyticService.InviteFriendsOpen();
        // Opens the invite dialog with a fixed message and no recipient, filter or data arguments.
        FB.AppRequest(
            "Come and play with me!",
            null,
            null,
            null,
            0,
            string.Empty,
            string.Empty,
            HandleInviteFriends
        );
    }

    void HandleInviteFriends(IAppRequestResult result)
    {
        // Counts recipients only when the dialog was not cancelled, and a null recipient list
        // counts as zero.
        if (result != null && !result.Cancelled)
        {
            int count = (result.To != null) ? result.To.Count() : 0;
            AnalyticService.InviteFriendsSent(count);
        }
    }

    public string GetFriendsScoreData(int needLevel)
    {
        // Sends the ids from the last friends response, or an empty list after Logout.
        return ServerCreateData.GetFriendsScore(needLevel, _friendsIdFb);
    }

    /// <summary>
    /// Loads through the Graph API. The callback gets null on error, on lost login, or when
    /// Sprite.Create throws, and OnIconLoad fires only when the request itself succeeded.
    /// </summary>
    public void LoadAvatar(string facebookId, Action<Sprite, string> callback)
    {
        FB.API(string.Format("/{0}/picture?type=square&height=128&width=128", facebookId),
            Facebook.Unity.HttpMethod.GET, result =>
            {
                if (result.Error != null)
                {
                    CustomDebugLogger.DebugLogger.E("Error Response:\n" + result.Error);
                    callback?.Invoke(null, facebookId);
                }
                else if (!FB.IsLoggedIn)
                {
                    CustomDebugLogger.DebugLogger.W("Login cancelled by Facebook User");
                    callback?.Invoke(null, facebookId);
                }
                else
                {
                    Sprite sprite = null;
                    try
                    {
                        sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
                    }
                    catch (Exception)
                    {
                        sprite = null;
                    }

                    callback?.Invoke(sprite, facebookId);
                    OnIconLoad?.Invoke(facebookId, sprite);
                }
            });
    }

    /// <summary>
    /// Coroutine that loads one avatar at a time; LoadAvatarAsync stores each sprite through
    /// SetFriendAvatar. The update event and the cache write follow once every friend has been
    /// tried, whether or not downloads failed.
    /// </summary>
    public IEnumerator LoadAllAvatarsAsync(List<FacebookFriendData> data)
    {
        foreach (FacebookFriendData friend in data)
        {
            yield return LoadAvatarAsync(friend.id, (sprite, facebookId) => { });
        }

        OnFriendsUpdate.Invoke();
        CacheAllFriendsData();
    }

    /// <summary>
    /// Puts each downloaded sprite on the given friend object and adds that friend to the friend
    /// list if its id is missing. A friend whose download fails is not added, and no update event
    /// is raised.
    /// </summary>
    public IEnumerator LoadAllAvatarsAsync2(List<FacebookFriendData> data)
    {
        foreach (FacebookFriendData friend in data)
        {
            yield return LoadAvatarAsync(friend.id, (sprite, facebookId) =>
            {
                friend.iconCache = sprite;
                PushFacebookFriendToCache(friend);
            });
        }
    }

    public IEnumerator LoadAvatarAsync(string facebookId, Action<Sprite, string> callback)
    {
        string avatarUrl = string.Format(AvatarRequestFormat, facebookId);
        UnityWebRequest downloadRequest = null;
        // Counts failed attempts. Three failures end the loop with attempt at 3, and the check
        // below then gives up.
        int attempt = 0;
        while (attempt < MaxAttemptNumber)
        {
            downloadRequest = UnityWebRequestTexture.GetTexture(avatarUrl);
            downloadRequest.timeout = TimeOutSeconds;
            downloadRequest.SendWebRequest();
            while (!downloadRequest.isDone)
            {
                yield return null;
            }

            try
            {
                // A network or HTTP error, or a missing texture, counts as a failed attempt and
                // sends a new request.
                if (downloadRequest.isNetworkError || downloadRequest.isHttpError
                                                   || ((DownloadHandlerTexture) downloadRequest.downloadHandler)
                                                   .texture == null)
                {
                    attempt++;
                }
                else
                {
                    break;
                }
            }
            catch (Exception)
            {
                // An exception is treated as final: setting attempt above the limit ends the loop
                // and makes the check below give up.
                attempt = MaxAttemptNumber + 1;
                break;
            }
        }


        if (attempt >= MaxAttemptNumber)
        {
            CustomDebugLogger.DebugLogger.W("Download FB avatar error: Could not load: " + facebookId);
            yield break;
        }

        // Only reached after a successful download, and the sprite covers the whole texture with a
        // centred pivot.
        Sprite sprite = null;
        if (downloadRequest != null)
        {
            Texture2D myTexture = ((DownloadHandlerTexture) downloadRequest.downloadHandler).texture;
            sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height),
                new Vector2(0.5f, 0.5f));
            downloadRequest.Dispose();
        }
        // The callback runs only for a created sprite, so failures are silent apart from the log
        // line.
        if (sprite != null)
        {
            SetFriendAvatar(facebookId, sprite);
            callback?.Invoke(sprite, facebookId);
        }
    }

    public void CacheAllFriendsData()
    {
        // Writes only while logged in with at least one friend, saving the friend list with the
        // current request ids to Friends_cached under ConstPath.APPLICATION.
        if ((IsLoggedIn) && (HaveFriends))
        {
            string data = DataConvert.Serialize(new FacebookFriendsCache()
            {
                friends = facebookFriends,
                currentRequestIds = currentRequestIds
            });
            LocalDataManager.SaveData(Path.Combine(ConstPath.APPLICATION, "Friends_cached"), data, false);
        }
    }

    private FacebookFriendsCache GetLoadCachedFriendsData()
    {
        if ((IsLoggedIn) && (HaveFriends))
        {
            string data = null;
            // Tries the file under the application path first, then by bare file name, and returns
            // null when neither yields data.
            data = LocalDataManager.LoadData(Path.Combine(ConstPath.APPLICATION, "Friends_cached"), true, false);
            if (string.IsNullOrEmpty(data))
            {
                data = LocalDataManager.LoadData("Friends_cached", false, false);
            }
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            FacebookFriendsCache result = DataConvert.Deserialize<FacebookFriendsCache>(data);
            return result;
        }
        return null;
    }

    private void SetSendAskLivesTime()
    {
        // Needs a loaded friend list, since GetLoadCachedFriendsData returns null without friends.
        // It replaces currentRequestIds, and a null cached value just makes the getter create an
        // empty list later.
        FacebookFriendsCache cache = GetLoadCachedFriendsData();
        if (cache != null)
        {
            currentRequestIds = cache.currentRequestIds;
            foreach (FacebookFriendData friend in facebookFriends)
            {
                // Matches friends by id. Friends absent from the cache keep their default ask and
                // send times.
                FacebookFriendData cachedFriend = cache.friends.Find(fr => fr.id == friend.id);
                if (cachedFriend != null)
                {
                    friend.askRequestTime = cachedFriend.askRequestTime;
                    friend.sendRequestTime = cachedFriend.sendRequestTime;
                }
            }
        }
    }
}
