/*
 * Binds the map view. It sets up a camera mediator for the camera view found under the map, and it
 * attaches or detaches episode views as the episode views manager loads or unloads them. UnMediate
 * undoes both.
 */
using Injection;
using MVC.Mediator;
using Traveling.Managers.Map;
using Traveling.UI.Map.Camera;
using UnityEngine;
using DorbeRo.Constants;

namespace Traveling.UI.Map
{
    public class MapMediator : IMediator<MapView>
    {
        [Inject]
        private IInjector _injector;

        [Inject]
        private IMapManager _mapManager;

        [Inject]
        private IMapEpisodeViewsManager _mapEpisodeViewsManager;

        private MapCameraView _cameraView;
        private MapCameraMediator _cameraMediator;

        public MapView Target { get; set; }

        public void Mediate(object value)
        {
            Target = value as MapView;
            MediateCamera();
            
            _mapEpisodeViewsManager.OnViewLoadedEvent += OnEpisodeViewLoadedCallback;
            _mapEpisodeViewsManager.OnViewUnloadedEvent += OnEpisodeViewUnloadedCallback;
        }

        public void UnMediate()
        {
            UnMediateCamera();
            
            _mapEpisodeViewsManager.OnViewLoadedEvent -= OnEpisodeViewLoadedCallback;
            _mapEpisodeViewsManager.OnViewUnloadedEvent -= OnEpisodeViewUnloadedCallback;
        }

        private void OnEpisodeViewLoadedCallback(string assetId, MapEpisodeView view)
        {
            Target.AddChild(view.gameObject);
        }
        
        private void OnEpisodeViewUnloadedCallback(string assetId, MapEpisodeView view)
        {
            Target.RemoveChild(view.gameObject);
        }
        
        private void MediateCamera()
        {
            _cameraView = Target.GetComponentInChildren<MapCameraView>();
            // The new camera mediator is injected before Mediate so its injected fields are set
            // when it starts.
            _cameraMediator = new MapCameraMediator();
            _injector.Inject(_cameraMediator);
            _cameraMediator.Mediate(_cameraView);
        }

        private void UnMediateCamera()
        {
            // The camera mediator releases its own bindings before the view reference is dropped.
            _cameraMediator.UnMediate();
            _cameraView = null;
        }
    }
}
