/*
 * Keeps pools of reusable map node views, one per view type, each created from a prefab id
 * registered for that type. GetNodeView hands out a pooled instance when one is free and otherwise
 * loads the prefab, which may finish at once or later, so the callback can run either
 * synchronously or asynchronously. RetrieveNodeView takes views back and parks them far off the
 * map. Views are parented under a shared scene object found or created on first use, and
 * DestroyViewInstances releases every pooled view back to the prefab manager.
 */
using System;
using System.Collections.Generic;
using MVC.Unity;
using Traveling.UI.Map;
using Traveling.UI.Map.Core;
using Injection;
using UnityEngine;
using DorbeRo.Managers;

namespace Traveling.Managers.Map
{
    public class MapPoolManager : IInitializeManager, IMapPoolManager
    {
        [Inject]
        private IPrefabManager _prefabManager;
        
        private GameObject _poolRoot;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so binding a type twice, or calling Init
        /// twice, raises an exception.
        /// </summary>
        private readonly Dictionary<Type, string> _viewBindings = new Dictionary<Type, string>();
        /// <summary>
        /// Holds only the free views; checked-out views are not tracked, and a type's list is
        /// created the first time a view of that type is returned.
        /// </summary>
        private readonly Dictionary<Type, List<IPoolableMapNodeView>> _viewInstancesDict = new Dictionary<Type, List<IPoolableMapNodeView>>();
        /// <summary>
        /// Pending loads keyed by their result handle; each entry is removed just before its
        /// callback runs.
        /// </summary>
        private readonly Dictionary<PrefabResult, Action<IPoolableMapNodeView>> _prefabLoadedCallbacks = new Dictionary<PrefabResult, Action<IPoolableMapNodeView>>();

        //items are moved to this position to get discarded automatically
        private readonly Vector3 _poolItemsOrigin = new Vector3(-10000, 0,0);
        
        public void Init()
        {
            BindView<MapPointView>("mappointview");
            BindView<MapInfoPointView>("mapinfopointview");
            BindView<MapEpisodeCaptionView>("mapcaptionview");
            BindView<MapPlayerView>("mapplayerview");
            BindView<MapChestView>("MAPCHESTVIEW");
        }

        public void BindView<T>(string prefabId) where T : MapNodeView
        {
            _viewBindings.Add(typeof(T), prefabId);
        }

        public void UnBindView<T>() where T:MapNodeView
        {
            _viewBindings.Remove(typeof(T));
        }
        
        public void ClearViewBindings()
        {
            _viewBindings.Clear();
        }

        private void CreateNodeView(string assetId, Action<IPoolableMapNodeView> callback)
        {
            PrefabResult prefabResult = _prefabManager.Get(assetId, true, PrefabPriority.Normal);
            _prefabLoadedCallbacks.Add(prefabResult, callback);
            // The handler is subscribed before IsCompleted is checked, so a load that has already
            // finished is handled right away.
            prefabResult.COMPLETE += OnPrefabLoadedCallback;
            if (prefabResult.IsCompleted)
                OnPrefabLoadedCallback(prefabResult);
        }

        private void OnPrefabLoadedCallback(PrefabResult result)
        {
            // Unsubscribes first, so each subscription is handled only once.
            result.COMPLETE -= OnPrefabLoadedCallback;
            GameObject viewGameObject = result.Instantiate();
            // _poolRoot is set by ValidatePoolAvailabilityForType, which GetNodeView calls before
            // any load starts.
            viewGameObject.transform.SetParent(_poolRoot.transform, false);
            IPoolableMapNodeView nodeView = viewGameObject.GetComponent<IPoolableMapNodeView>();
            ResetNodeView(nodeView);
            Action<IPoolableMapNodeView> callback = _prefabLoadedCallbacks[result];
            _prefabLoadedCallbacks.Remove(result);
            callback(nodeView);
        }
        
        public void GetNodeView(Type type, Action<IPoolableMapNodeView> callback)
        {
            ValidatePoolAvailabilityForType(type);
            
            if (_viewInstancesDict.ContainsKey(type))
            {
                List<IPoolableMapNodeView> viewList = _viewInstancesDict[type];
                
                if (viewList.Count > 0)
                {
                    // Takes from the end, so the most recently returned view is reused first and
                    // RemoveAt shifts no elements.
                    int index = viewList.Count - 1;
                    IPoolableMapNodeView nodeView = viewList[index];
                    viewList.RemoveAt(index);
                    callback(nodeView);
                }
                else
                {
                    CreateNodeView(_viewBindings[type], callback);
                }
            }
            else
            {
                CreateNodeView(_viewBindings[type], callback);
            }
        }

        public void RetrieveNodeView(Type type, IPoolableMapNodeView nodeView)
        {
            ValidatePoolAvailabilityForType(type);

            List<IPoolableMapNodeView> viewList;
            if (_viewInstancesDict.ContainsKey(type))
            {
                viewList = _viewInstancesDict[type];
            }
            else
            {
                viewList = new List<IPoolableMapNodeView>();
                _viewInstancesDict.Add(type, viewList);
            }
            
            viewList.Add(nodeView);
            // Views come back to the pool parked at the off-map origin.
            ResetNodeView(nodeView);
        }

        private void ResetNodeView(IPoolableMapNodeView nodeView)
        {
            // Only the centre moves and the size is kept. For example, bounds of size (2, 1, 0)
            // end up centred at (-10000, 0, 0) with the same size.
            nodeView.Bounds = new Bounds(_poolItemsOrigin, nodeView.Bounds.size);
        }
        
        /// <summary>
        /// Only pooled views are released, because checked-out views are not stored here. View
        /// bindings are kept.
        /// </summary>
        public void DestroyViewInstances()
        {
            foreach (Type key in _viewInstancesDict.Keys)
            {
                foreach (IPoolableMapNodeView nodeView in _viewInstancesDict[key])
                {
                    ResetNodeView(nodeView);
                    _prefabManager.Release(((MonoBehaviour) nodeView).gameObject);
                }

                _viewInstancesDict[key].Clear();
            }
            _viewInstancesDict.Clear();
        }

        private void ValidatePoolAvailabilityForType(Type type)
        {
            if (_poolRoot == null)
            {
                // Reuses an object with this name if the scene already has one, so only one pool
                // root exists.
                _poolRoot = GameObject.Find("--MapPool--");
                if (_poolRoot == null)
                    _poolRoot = new GameObject("--MapPool--");
            }

            // Every public get or return checks here first, so an unbound type throws before any
            // pool state changes.
            if (!_viewBindings.ContainsKey(type))
                throw new InvalidOperationException("Pool item type is not supported : " + type);
        }
    }
}
