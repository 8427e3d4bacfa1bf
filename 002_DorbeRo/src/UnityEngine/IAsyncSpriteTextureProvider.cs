/*
 * Bundle-backed sprite texture source: it loads a versioned manifest through an IEnumerable
 * iterator, maps a sprite name to its path with the version as an out parameter, and exposes an
 * ERROR event.
 */
using System;
using System.Collections;
using UnityEngine;

namespace UnityEngine
{
    public interface IAsyncSpriteTextureProvider
    {
        event Action ERROR;

        Base.BundleData[] GetMainBundles();
        IEnumerable LoadManifestAsync(string manifestUrl, int manifestVersion);
        string GetTexturePathAndVersion(string spriteName, out int version);
        void Reset();
    }
}
