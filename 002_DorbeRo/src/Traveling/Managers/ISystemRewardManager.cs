using System;
using DorbeRo.DTO.PersonalReward;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace Traveling.Managers
{
    /// <summary>
    /// A reward the server grants to this player: asked for, kept and collected.
    /// </summary>
    public interface ISystemRewardManager : IInitializeManager
    {
        SystemRewardItem CurrentReward { get; }

        void RequestActivity();
        void ProcessResponse(CheckPersonalRewardResponse response);
        void CollectReward(Action callback);
    }
}
