/*
 * Declares a social-service connection that also extends IInitializeManager. Callers subscribe to
 * events for initialization, connect and disconnect outcomes, and user, friends and score loading,
 * and read state through properties and getters. Every event except AvatarLoadComplete is a
 * parameterless Action, so those handlers receive no data with the notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DorbeRo.DTO;

namespace DorbeRo.Managers.SocialServiceConnection {
    public interface ISocialServiceConnection : IInitializeManager {
        event Action<Sprite, string> AvatarLoadComplete;

        event Action OnInitialized;

        event Action OnConnect;
        event Action OnConnectError;

        event Action OnDisconnect;
        event Action OnDisconnectError;

        event Action OnUserLoad;

        event Action OnFriendsLoad;

        event Action OnFriendsScoresLoad;

        bool IsConnected { get; }

        bool IsConnecting { get; }

        List<SocialFriendData> FriendsData { get; }
        /// <summary>
        /// FriendsScore is the only property here with a setter.
        /// </summary>
        FriendsScoreDTO FriendsScore { get; set; }
        void Connect();

        void Disconnect();

        void AutoConnect();

        void Invite();

        SocialUserData GetUserData();

        /// <summary>
        /// This returns a single string-to-long pair, not a collection.
        /// </summary>
        KeyValuePair<string, long> GetSocialData();

        void LoadAvatar(string facebookId);
    }
}
