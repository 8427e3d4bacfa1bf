/*
 * Contract holding CDN, asset-bundle and server revisions, flagging a forced update or pending
 * reward, and joining the early-init, init and save cycles.
 */
using Traveling.UI.Windows;

namespace DorbeRo.Managers
{
    public interface ICDNManager : IEarlyInitializeManager, IInitializeManager, ISavableManager
    {
        int CDNRevision { get; set; }
        int AssetbundlesVersion { get; set; }
        int ServerRevision { get; set; }
        bool NeedForceUpdate { get; }
        bool NeedCollectReward { get; }
        void CollectReward(SequenceWindowData sequenceWindowData);
        void NavigateToStore();
    }
}
