/*
 * Has an Init call and a UtmCampaign getter, and raises an event with no arguments.
 */
using System;

namespace DefaultNamespace
{
    public interface IFireBaseAnalyticManager
    {
        event Action compaignNameRecieved;
        void Init();
        string UtmCampaign { get; }
    }
}
