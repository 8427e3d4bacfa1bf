/*
 * Reports a change in lives to the server as a time value: a POST with the player and device ids
 * and a seconds offset derived from the change count and the configured regeneration time per
 * life, marked as a progress request.
 */
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;
using Traveling.Tasks.ServerRequests;
using UnityEngine;

namespace Traveling.Tasks.ServerRequests.Progress
{
    public class LivesChangedRequestTask : AbstractServerRequestTask<LivesChangedRequest, LivesChangedResponse>
    {
        private readonly Injection.IInjector _injector;
        private readonly ILivesManager _livesManager;
        private readonly IIdentityManager _identityManager;
        private readonly ILocalDataManager _localDataManager;

        private AbstractServerRequestTask<LivesChangedRequest, LivesChangedResponse>.RequestContent _content;
        private readonly int _value;

        /// <summary>
        /// value is a count of lives; it is stored here and converted to seconds only when Content
        /// is read.
        /// </summary>
        public LivesChangedRequestTask(Injection.IInjector injector, int value) : base(injector)
        {
            _injector = injector;
            _livesManager = _injector.Get<ILivesManager>();
            _identityManager = _injector.Get<IIdentityManager>();
            _localDataManager = _injector.Get<ILocalDataManager>();
            _value = value;
        }

        protected override RequestContent Content => new RequestContent
        {
            URI = ServerConstants.LIFES_CHANGED,
            requestType = RequestTypes.POST,
            requestDTO = new LivesChangedRequest(_identityManager.PlayerId, _identityManager.DeviceId, Time),
            isProgressRequest = true
        };

        /// <summary>
        /// Negated count times seconds per life, with TotalSeconds truncated to int before
        /// multiplying: at an 1800-second regeneration, value 2 gives -3600 and value -1 gives
        /// 1800.
        /// </summary>
        private int Time => - _value * (int)_localDataManager.Config.singleLifeTimeRegeneration.TotalSeconds;
    }
}
