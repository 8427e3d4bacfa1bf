#if STATIC_SPRITE
namespace Base
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using Tasks;
    using System.Xml.Linq;
	using System.Globalization;
	using UnityEngine.Networking;

	public class BundleSpriteTextureProvider : IAsyncSpriteTextureProvider
	{
		public static readonly string CloudImagesManifestUrl = String.Format("https://assets.example/bundles/versions/{0}/manifest.xml", CloudImagesManifestVersion);
		public static readonly string CloudBundleManifestUrl = String.Format("https://assets.example/bundles/prefabs/{0}/manifest.xml", CloudBundleManifestVersion);

		public const int CloudImagesManifestVersion = 091;
		public const int CloudBundleManifestVersion = 206;

		const int maxAttempts = 5;

		readonly OneListener _error = new OneListener();

		readonly List<BundleData> _mainBundles = new List<BundleData>();
		readonly Dictionary<string, BundleData> _bundleMap = new Dictionary<string, BundleData>();

        public BundleSpriteTextureProvider()
		{
			Reset();
		}

		public event Action ERROR
		{
			add { _error.Add(value); }
			remove { _error.Remove(value); }
		}

		public bool IsReady { get; private set; }

		public BundleData[] GetMainBundles()
		{
			return _mainBundles.ToArray();
		}

		public void Reset()
		{
			_mainBundles.Clear();
			IsReady = false;
		}

		public string GetTexturePathAndVersion(string spriteName, out int version)
		{
			version = 0;

			BundleData bundleData;
			if (IsReady && _bundleMap.TryGetValue(spriteName.ToLower(), out bundleData))
			{
				version = bundleData.Version;
				return bundleData.Url;
			}
			return null;
		}

		public IEnumerable LoadManifestAsync(string manifestUrl, int manifestVersion)
		{
			var attempts = 0;
			while (true) //UCD retry loop, break is specified on the bottom
			{
				string sourceText = null;

				var www = new WWW(manifestUrl);
				while (!www.isDone)
					yield return null;

				if (string.IsNullOrEmpty(www.error))
					sourceText = www.text;

				var error = www.error;

				if (string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(sourceText))
				{
					string text = sourceText;
					var buildTarget = BundleRuntimeUtils.BuildTarget;
					var textureTarget = BundleRuntimeUtils.TextureTarget;

					yield return new TaskBackgroundThread();

					text = text.Replace(" <?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty);
					var xml = XDocument.Parse(text).Element("manifest");

					var buildTargetValue = buildTarget.ToString();
					var textureTargetValue = textureTarget.ToString();
					var platforms = xml.Element("platforms");
					var url = string.Empty;
					foreach (var platform in platforms.Elements("platform"))
					{
						if (platform.Attribute("name").Value == buildTargetValue && platform.Attribute("format").Value == textureTargetValue)
						{
							url = platform.Attribute("url").Value;
							break;
						}
					}

					var excludeBundlePrefix = GetExcludeBundlePrefixs();

					var textures = xml.Element("textures");
					foreach (var texture in textures.Elements("texture"))
					{
						var bundleName = texture.Attribute("name").Value;
						var bundleNames = texture.Value.Split(',');	
						var versionAtt = texture.Attribute("version");

						int imageVersion = manifestVersion;
						if (versionAtt != null && versionAtt.Value != string.Empty)
							Int32.TryParse(versionAtt.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out imageVersion);

						var main = string.Format(url, imageVersion);
						var bundleUrl = main + bundleName;
						
						bool isExclude = false;
						foreach (string bundleExclude in excludeBundlePrefix)
						{
							if (bundleUrl.Contains(bundleExclude))
							{
								isExclude = true;
								break;
							}
						}

						if (isExclude)
							continue;

						var bundleData = new BundleData(bundleUrl, imageVersion);
						var attToLoad = texture.Attribute("needToLoad");

						if (attToLoad != null && attToLoad.Value != string.Empty && Boolean.Parse(attToLoad.Value) && !_mainBundles.Exists(temp => temp.Url == bundleUrl))
							_mainBundles.Add(bundleData);

						for (var i = 0; i < bundleNames.Length; i++)
							_bundleMap[bundleNames[i]] = bundleData;
					}
					IsReady = true;

					MVC.Log.Info(Channel.Log, "[BundleSpriteTextureProvider] LoadManifestAsync Done: " + manifestUrl);
					break;
				}
				else
				{
					attempts++;
					if (attempts == maxAttempts)
					{
						_error.SafeInvoke();
						MVC.Log.Error("[BundleSpriteTextureProvider] LoadManifestAsync Error: " + error + "; manifestUrl: " + manifestUrl);
						break;
					}
				}
			}
		}

		protected virtual List<string> GetExcludeBundlePrefixs()
		{
			return new List<string>();
		}
	}
}
#endif
