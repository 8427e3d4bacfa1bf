using System;
using DorbeRo.DTO.PersonalReward;
using DorbeRo.VO;

namespace Traveling.Managers
{
    /// <summary>
    /// The one-time reward for players with a save in the old progress location.
    /// </summary>
    public interface ISystemRewardManager
    {
        SystemRewardItem CurrentReward { get; }

        void Init();

        void RequestActivity();

        void ProcessResponse(CheckPersonalRewardResponse response);

        void CollectReward(Action callback);
    }
}
