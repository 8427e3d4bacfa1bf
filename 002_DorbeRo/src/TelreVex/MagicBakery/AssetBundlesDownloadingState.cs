/*
 * Popup state reporting StateType.AssetBundlesDownloading; loading, showing and unloading all come
 * from BaseState.
 */
namespace TelreVex.MagicBakery
{

    public class AssetBundlesDownloadingState : BaseState
    {
        public AssetBundlesDownloadingState() : base()
        {
        }
        override public StateType type { get { return StateType.AssetBundlesDownloading; } }

        
    }
}
