/*
 * Names the asset bundles: Default, Halloween, BuddhaShrine and Christmas.
 */
namespace AssetBundles
{
    public enum AssetBundleName
    {
        Default,
        Halloween,
        BuddhaShrine,
        Christmas
    }
}
