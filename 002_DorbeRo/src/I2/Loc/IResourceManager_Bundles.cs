/*
 * Loads a Unity Object from a bundle, given a path and an asset Type.
 */
using System;
using Object = UnityEngine.Object;

namespace I2.Loc
{
	public interface IResourceManager_Bundles
    {
        Object LoadFromBundle(string path, Type assetType);
    }
}
