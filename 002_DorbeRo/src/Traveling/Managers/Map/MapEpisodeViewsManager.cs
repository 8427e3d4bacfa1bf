/*
 * Loads map episode views from prefabs and unloads them, keeping loaded views in a dictionary
 * keyed by asset id. Both loading and unloading first ensure a pool root object exists in the
 * scene. A loaded or released view is reparented under that root and its bounds are moved far
 * off-screen. Loading may finish immediately or later through the prefab result's completion
 * event. Listeners learn of each view through the loaded and unloaded events.
 */
using System;
using System.Collections.Generic;
using Injection;
using MVC.Unity;
using Traveling.UI.Map;
using UnityEngine;

namespace Traveling.Managers.Map
{
    public class MapEpisodeViewsManager : IMapEpisodeViewsManager
    {
        #region Inject

        [Inject]
        private IPrefabManager _prefabManager;

        #endregion

        public event Action<string, MapEpisodeView> OnViewLoadedEvent;

        public event Action<string, MapEpisodeView> OnViewUnloadedEvent;

        private GameObject _poolRoot;

        /// <summary>
        /// Holds only views whose load callback has run; a requested but still-pending load is not
        /// in it.
        /// </summary>
        private readonly Dictionary<string, MapEpisodeView> _episodes = new Dictionary<string, MapEpisodeView>();

        /// <summary>
        /// Pooled views are centred here, far from the visible map, while they wait.
        /// </summary>
        private readonly Vector3 _poolItemsOrigin = new Vector3(-10000, 0, 0);

        public MapEpisodeViewsManager()
        {
            this.OnViewLoadedEvent = delegate { };
            this.OnViewUnloadedEvent = delegate { };
        }

        //load new episode
        public void LoadMapEpisodeView(string episodeAssetId, bool isSync, PrefabPriority priority)
        {
            ValidatePoolAvailability();

            //load prefab wrapper
            PrefabResult result = _prefabManager.Get(episodeAssetId, isSync, priority);
            // Subscribes before checking completion so a load that finishes later still arrives.
            // The callback removes its own subscription, which stops the same result from being
            // handled twice.
            result.COMPLETE += OnPrefabLoadedCallback;

            //if loaded return result
            if (result.IsCompleted)
            {
                OnPrefabLoadedCallback(result);
            }
        }

        private void OnPrefabLoadedCallback(PrefabResult result)
        {
            result.COMPLETE -= OnPrefabLoadedCallback;

            GameObject episodeObject = result.Instantiate();
            MapEpisodeView episodeView = episodeObject.GetComponent<MapEpisodeView>();
            ResetNodeView(episodeView);

            // Dictionary.Add throws if a view under this asset name is already loaded.
            _episodes.Add(result.Name, episodeView);

            OnViewLoadedEvent(result.Name, episodeView);
        }


        /// <summary>
        /// The indexer throws for an asset id that is not loaded. The view is parked and removed,
        /// and listeners are told, before its prefab instance is released.
        /// </summary>
        public void UnLoadMapEpisodeView(string assetId)
        {
            ValidatePoolAvailability();

            MapEpisodeView episodeView = _episodes[assetId];
            ResetNodeView(episodeView);

            _episodes.Remove(assetId);

            OnViewUnloadedEvent(assetId, episodeView);

            // release the prefab used for the episode
            _prefabManager.Release(episodeView.gameObject);
        }

        public void UnloadAllEpisodes()
        {
            // Iterates over a copy because UnLoadMapEpisodeView removes entries, and changing a
            // dictionary during its own enumeration would throw.
            Dictionary<string, MapEpisodeView> eps = new Dictionary<string, MapEpisodeView>(_episodes);

            foreach (string assetId in eps.Keys)
            {
                UnLoadMapEpisodeView(assetId);
            }
        }

        private void ResetNodeView(MapEpisodeView nodeView)
        {
            nodeView.transform.SetParent(_poolRoot.transform);
            // Only the centre moves; the view's size is kept.
            nodeView.Bounds = new Bounds(_poolItemsOrigin, nodeView.Bounds.size);
        }

        /// <summary>
        /// Reuses a pool object found in the scene by name and creates it only if none exists.
        /// Views therefore share one root even when the cached reference is lost, for example after
        /// a scene change destroys it.
        /// </summary>
        private void ValidatePoolAvailability()
        {
            if (_poolRoot == null)
            {
                _poolRoot = GameObject.Find("--MapEpisodeViewsPool--");
                if (_poolRoot == null)
                {
                    _poolRoot = new GameObject("--MapEpisodeViewsPool--");
                }
            }
        }
    }
}
