/*
 * Fetches the hill-climb event state from the server and applies it to the hill-climb and
 * hill-climb lives managers. A POST with the player and device ids is sent with repeatOnFail set,
 * and on success only the last entry of the response decides the outcome. Empty or null data, a
 * player level below the entry's StartLevel, or a zero HcExpTime clears both managers. Otherwise
 * both managers are reset if the event or episode changed, then the new end time, event id and
 * episode are stored and analytics is told the event is available.
 */
using System.Linq;
using System;
using DorbeRo.Constants;
using Traveling.Tasks.ServerRequests;
using DorbeRo.DTO;
using DorbeRo.Managers;
using DorbeRo.Utils.Time;

namespace Traveling.HillClimb
{
    public class HillClimbGetActivityServerTask : 
        AbstractServerRequestTask<HillClimbGetActivityRequestDTO,HillClimbGetActivityResponseDTO>
    {
        private readonly IPlayerManager _playerManager;
        private readonly IIdentityManager _identityManager;
        private readonly IAnalyticManager _analyticManager;
        private readonly IHillClimbManager _hillClimbManager;
        private readonly IHillClimbLivesManager _hillClimbLivesManager;
        
        public HillClimbGetActivityServerTask(Injection.IInjector injector) : base(injector)
        {
            _playerManager = injector.Get<IPlayerManager>();
            _identityManager = injector.Get<IIdentityManager>();
            _analyticManager = injector.Get<IAnalyticManager>();
            _hillClimbManager = injector.Get<IHillClimbManager>();
            _hillClimbLivesManager = injector.Get<IHillClimbLivesManager>();
        }

        protected override RequestContent Content => new RequestContent()
        {
            URI = ServerConstants.HILL_CLIMB_GET_ACTIVITY,
            requestType = RequestTypes.POST,
            requestDTO = new HillClimbGetActivityRequestDTO(_identityManager.PlayerId, _identityManager.DeviceId),
            repeatOnFail = true
        };

        /// <summary>
        /// Runs the base handler first, then updates local state from the response.
        /// </summary>
        protected override void OnSuccessCallback(HillClimbGetActivityResponseDTO response)
        {
            base.OnSuccessCallback(response);
            
            if (response.Data == null || !response.Data.Any())
            {
                ResetEventData();
                return;
            }
            
            var responseData = response.Data.Last();

            // True when the player is below the required level, e.g. level 12 with StartLevel 15,
            // and that case leads to the reset just below.
            _hillClimbManager.IsAvailableByLevel = _playerManager.Level < responseData.StartLevel;
            var expiration = responseData.HcExpTime.Equals(0);

            if (_hillClimbManager.IsAvailableByLevel || expiration)
            {
                ResetEventData();
                return;
            }
            
            // The end time is the current timestamp plus the remaining seconds, e.g. 1000000 +
            // 3600 = 1003600, cast to int.
            var eventEndTime = (int)(DateOptions.ConvertToTimestamp(DateTime.UtcNow) + responseData.HcExpTime);
            var oldEventEndTime = _hillClimbManager.EventEndTime;
            // An end time later than the stored one clears IsEventIntroduced.
            if (eventEndTime > oldEventEndTime)
            {
                _hillClimbManager.IsEventIntroduced = false;
            }
            
            // A different event id or episode means the stored progress belongs to another event,
            // so both managers are reset before the new values are written.
            if (_hillClimbManager.EventId != responseData.EventId || _hillClimbManager.Episode != responseData.Episode)
            {
                _hillClimbManager.Reset();
                _hillClimbLivesManager.Reset();
            }
            
            _hillClimbManager.EventEndTime = eventEndTime;
            _hillClimbManager.EventId = responseData.EventId;
            _hillClimbManager.Episode = responseData.Episode;
            _analyticManager.EventAvailable(Locations.HillClimb.ToString());
        }

        private void ResetEventData()
        {
            _hillClimbManager.Reset();
            _hillClimbLivesManager.Reset();
        }
    }
}
