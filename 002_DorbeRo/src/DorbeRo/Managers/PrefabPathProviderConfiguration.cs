/*
 * Resolves a prefab name into a load path and the loader that should fetch it. GetPath checks
 * rules in a fixed order and the first match wins: audio suffix, avatar prefix, a slash in the
 * name, an entry in the path library, then a non-empty bundle path. Anything else falls back to
 * the Scriptable resource folder. Config must run before GetPath, because it builds the
 * _prefabPaths library that the fourth rule reads. Bundle path queries are forwarded to the sprite
 * texture provider.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Injection;
using Managers;
using MVC.Common;
using MVC.Configurations;
using MVC.Unity;
using UnityEngine;
using Base.Constants;

namespace DorbeRo.Managers
{
    public sealed class PrefabPathProviderConfiguration : IPrefabPathProvider, IConfigurable
    {
        private const string AudioNamesPattern = @"(Music|Sound|FX|Effect)$";
        private const string LocalSubdirectory = @"Scriptable";
        private const string LocalAudioDirectory = @"Audio";
        private const string kSlash = @"/";

        #region - Injections -

        [Inject]
        private IAsyncResourceLoader _asyncResourceLoader;

        [Inject]
        private IAsyncResourceFromBundleLoader _asyncResourceFromBundleLoader;

        [Inject]
        private IAsyncAvatarLoader _asyncAvatarLoader;

        [Inject]
        private IAsyncSpriteTextureProvider _asyncSpriteTextureProvider;

        #endregion - Injections -

        private Dictionary<string, string> _prefabPaths;

        #region - IPrefabPathProvider implementation -

        public string GetBundlePathAndVersion(string bundleName, out int version)
        {
            return _asyncSpriteTextureProvider.GetTexturePathAndVersion(bundleName, out version);
        }

        public string GetPath(string prefabName, string bundlePath, out IAsyncLoader loader)
        {
            // Example: "LobbyMusic" ends in Music, so it is loaded by the resource loader from the
            // Audio directory, before any other rule is tried.
            if (Regex.IsMatch(prefabName, AudioNamesPattern))
            {
                loader = _asyncResourceLoader;

                return Path.Combine(LocalAudioDirectory, prefabName);
            }

            if (prefabName.StartsWith(GameConstants.FacebookAvatarPrefix))
            {
                loader = _asyncAvatarLoader;

                // Replace removes every occurrence of the prefix, not just the leading one.
                return prefabName.Replace(GameConstants.FacebookAvatarPrefix, string.Empty);
            }

            // A name with a slash is taken as a full resource path and used as given.
            if (prefabName.Contains(kSlash))
            {
                loader = _asyncResourceLoader;

                return prefabName;
            }

            string fullName;

            // The lookup uses the lowercased name, so only lowercase library keys can match.
            if (_prefabPaths.TryGetValue(prefabName.ToLower(), out fullName))
            {
                loader = _asyncResourceLoader;

                return fullName;
            }

            // Bundle loading is chosen only for names the library does not know.
            if (!string.IsNullOrEmpty(bundlePath))
            {
                loader = _asyncResourceFromBundleLoader;

                return prefabName;
            }

            loader = _asyncResourceLoader;

            // Example: "ShopPanel" with no bundle path resolves to "Scriptable/ShopPanel".
            return LocalSubdirectory + kSlash + prefabName;
        }

        #endregion - IPrefabPathProvider implementation -

        public void Config(Context.IContext context)
        {
            _prefabPaths = new PrefabPathLibrary();
        }
    }
}
