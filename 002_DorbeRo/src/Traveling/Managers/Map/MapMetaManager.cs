/*
 * Loads every episode's metadata once during early initialization and hands out copies of it.
 * EarlyInit reads a manifest of file names, loads and deserializes each listed file in manifest
 * order into an internal list, then raises OnEarlyInitEvent. DeInit empties that list. Getters
 * return objects built by the MapEpisodeMeta copy constructor, never the stored ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Injection;
using DorbeRo.Managers;

namespace Traveling.Managers.Map
{
    public sealed class MapMetaManager : IEarlyInitializeManager, IMapMetaManager
    {
        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = delegate { };

        [Inject] private ILocalDataManager _localDataManager;

        private readonly List<MapEpisodeMeta> _episodes = new List<MapEpisodeMeta>();

        /// <summary>
        /// Builds a fresh list of copies on every access, so each read pays the full copy cost.
        /// </summary>
        public List<MapEpisodeMeta> EpisodesMeta => _episodes.Select(e => new MapEpisodeMeta(e)).ToList();

        public void DeInit()
        {
            ClearAllMeta();
        }

        private void ClearAllMeta()
        {
            _episodes.Clear();
        }

        public MapEpisodeMeta GetEpisodeById(string id)
        {
            // Find returns null for an unknown id, and the copy constructor then throws
            // NullReferenceException.
            return new MapEpisodeMeta(_episodes.Find(e => e.Id == id));
        }

        public MapEpisodeMeta GetEpisodeByAssetId(string id)
        {
            // Matches on AssetName, not Id.
            return new MapEpisodeMeta(_episodes.Find(e => e.AssetName == id));
        }

        public string GetEpisodeIdByInfoPointId(string infoPointId)
        {
            var meta = _episodes.Find(e => e.InfoPoints.Any(i => i.Id == infoPointId));
            // Throws NullReferenceException when no episode contains the info point; if several
            // do, the first in manifest order wins.
            return meta.Id;
        }

        public void EarlyInit()
        {
            string episodePath = "UIElements/Map/Episodes/Meta/";
            var fileBytes = _localDataManager.LoadBinaryData(System.IO.Path.Combine(episodePath, "EpisodesManifest"), false);
            // The manifest is a serialized list of episode file names that are combined with
            // episodePath.
            var episodeFileNames = _localDataManager.Deserialize<List<string>>(fileBytes);
            var count = episodeFileNames.Count;

            for (var i = 0; i < count; i++)
            {
                fileBytes = _localDataManager.LoadBinaryData(System.IO.Path.Combine(episodePath, episodeFileNames[i]), false);
                var episodeMeta = _localDataManager.Deserialize<MapEpisodeMeta>(fileBytes);
                // Appends without clearing, so a second EarlyInit without DeInit duplicates every
                // episode.
                _episodes.Add(episodeMeta);
            }

            OnEarlyInitEvent(this);
        }
    }
}
