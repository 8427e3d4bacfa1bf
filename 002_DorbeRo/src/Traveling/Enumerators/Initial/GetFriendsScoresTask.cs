/*
 * Fetches scores for the player's social friends and stores them, with display names, on the
 * social service connection. Execute gathers each friend id plus the player's own Facebook id, and
 * posts them with the player id, the device id and Match2SelectedIndex. On a Success or Attached
 * reply, UpdateScores maps each returned score back to a name and replaces FriendsScore with the
 * new list. Error and Conflict replies, and the error callback, do nothing in this class.
 */
using Base.Managers;
using Injection;
using System.Collections.Generic;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Enums.Network;
using DorbeRo.Managers;
using DorbeRo.Managers.SocialServiceConnection;
using System.Linq;

namespace Traveling.Enumerators.Initial
{
    public class GetFriendsScoresTask : AsyncTaskBase
    {
        #region private fields  -----------------------------------------------

        private readonly IIdentityManager _identityManager;
        private readonly IMatch2Bridge _match2Bridge;
        private readonly ISocialServiceConnection _socialServiceConnection;
        private readonly IRequestManager _requestManager;
        private readonly ISocialManager _socialManager;

        #endregion -------------------------------------------------------------

        #region constructor ---------------------------------------------------

        public GetFriendsScoresTask(IInjector injector)
        {
            _identityManager = injector.Get<IIdentityManager>();
            _match2Bridge = injector.Get<IMatch2Bridge>();
            _socialServiceConnection = injector.Get<ISocialServiceConnection>();
            _requestManager = injector.Get<IRequestManager>();
            _socialManager = injector.Get<ISocialManager>();
        }

        #endregion -------------------------------------------------------------

        #region override methods ----------------------------------------------

        protected override void Execute()
        {
            base.Execute();
            // With no friends data nothing is requested and the task completes at once.
            if (_socialServiceConnection.FriendsData != null)
            {
                // Friend ids are turned into strings for the request. UpdateScores later parses
                // the reply keys back to long to match them.
                var friendIDs = new List<string>();

                for (int i = 0; i < _socialServiceConnection.FriendsData.Count; i++)
                {
                    friendIDs.Add(_socialServiceConnection.FriendsData[i].ID.ToString());
                }

                // The player's own id is added last, so the reply can also carry the player's
                // score, which UpdateScores labels with the player's own user name.
                friendIDs.Add(_socialManager.GetSocialId(CommonConstants.FacebookServerName));

                var requestData = new GetFriendsScoresRequest(_identityManager.PlayerId, _identityManager.DeviceId, _match2Bridge.Match2SelectedIndex, friendIDs);

                _requestManager.HandleRequest<GetFriendsScoresRequest, GetFriendsScoresResponse>(ServerConstants.GET_FRIENDS_SCORES, "POST", requestData, OnSuccessCallback, OnErrorCallback);
            }
            else
            {
                IsCompleted = true;
            }
        }

        #endregion ------------------------------------------------------------

        #region private methods -----------------------------------------------

        private void OnSuccessCallback(ResponseDTOBase data)
        {
            var status = (DorbeRo.Enums.Network.RequestStatus)data.Status;
            switch (status)
            {
                case DorbeRo.Enums.Network.RequestStatus.Success:
                // Attached is treated the same as Success here.
                case DorbeRo.Enums.Network.RequestStatus.Attached:
                    var response = (GetFriendsScoresResponse)data;
                    UpdateScores(response);
                    IsCompleted = true;
                    break;

                case DorbeRo.Enums.Network.RequestStatus.Error:
                case DorbeRo.Enums.Network.RequestStatus.Conflict:
                    break;

                default:
                    IsCompleted = true;
                    // IsCompleted is set before the throw, so the task ends even though the
                    // exception leaves the callback.
                    throw new System.NotSupportedException($"This request status in not support: {status}");
            }
        }

        private void UpdateScores(GetFriendsScoresResponse response)
        {
            // A null reply or null Scores map still yields an empty list, so FriendsScore is
            // replaced on every call.
            List<FriendScoreItemDTO> scores = new List<FriendScoreItemDTO>();
            if (response != null && response.Scores != null)
            {
                foreach (var activeScore in response.Scores)
                {
                    // Each reply key is parsed to long to match a friend ID. A key that is not a
                    // number makes long.Parse throw, but only when there are friends for the
                    // lambda to run against.
                    var friend = _socialServiceConnection.FriendsData.FirstOrDefault(x => x.ID == long.Parse(activeScore.Key));

                    // A key with no matching friend gets an empty name.
                    string name = (friend != null) ? friend.userName : string.Empty;

                    // The player's own entry takes its name from GetUserData, overriding any
                    // friend match. For example, a key equal to the Facebook id gets the current
                    // user's userName.
                    if (activeScore.Key == _socialManager.GetSocialId(CommonConstants.FacebookServerName))
                    {
                        name = _socialServiceConnection.GetUserData().userName;
                    }

                    scores.Add(new FriendScoreItemDTO()
                        {
                            Score = activeScore.Value,
                            Id = activeScore.Key,
                            Name = name
                        });
                }
            }

            var friendsScore = new FriendsScoreDTO
            {
                Scores = scores
            };

            // The whole FriendsScore object is swapped for the new one, so scores from an earlier
            // call are not merged in.
            _socialServiceConnection.FriendsScore = friendsScore;
        }

        private void OnErrorCallback()
        {
        }

        #endregion ------------------------------------------------------------
    }
}
