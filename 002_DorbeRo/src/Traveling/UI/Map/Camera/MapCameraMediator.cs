/*
 * Connects the map camera view to the map, animation, window, input and game managers. Mediate
 * rescales the orthographic size, subscribes to events, sets the scroll limits from the episode
 * origin and trunk, places the camera at the trunk, registers the camera and hands its frustum to
 * the node renderer. UnMediate undoes the subscriptions and unregisters the camera. Each timer
 * tick copies input state into the view and runs its update. Input is switched off while a window
 * is open or an animation runs, and permanently once a match is pending.
 */
using Base.Managers;
using BaseProject.Assets.Scripts.Base.UI.Components.Services;
using DG.Tweening;
using Managers;
using MVC.Mediator;
using Traveling.Managers.Map;
using UnityEngine;
using DorbeRo.Managers;

namespace Traveling.UI.Map.Camera
{
    public class MapCameraMediator : IMediator
    {
        [Injection.Inject] private IMapManager _mapManager;
        [Injection.Inject] private IMapNodeRenderManager _mapNodeRenderManager;
        [Injection.Inject] private IMapAnimationManager _mapAnimationManager;
        [Injection.Inject] private IMapNodeManager _mapNodeManager;
        [Injection.Inject] private ITimer _timer;
        [Injection.Inject] private IWindowsManager _windowsManager;
        [Injection.Inject] private ICamerasManager _camerasManager;
        [Injection.Inject] private InputService _inputService;
        [Injection.Inject] private IGameManager _gameManager;


        private MapCameraView _view;
        /// <summary>
        /// Once a pending match sets this flag, closing a window no longer re-enables input. Only
        /// Mediate clears it.
        /// </summary>
        private bool _isBlockForever;

        private Sequence _tween;

        public void Mediate(object value)
        {
            _view = (MapCameraView)value;
            // This must run before the limits are set, because SetBottomLimit and SetTopLimit both
            // read the orthographic size.
            ConfigureCameraOrthograpic();
            _isBlockForever = false;
            _view.OnPositionChangedEvent += OnViewPositionChangedCallback;
            _view.OnClickedEvent += OnViewClickedCallback;
            _timer.TICK += OnTickCallback;

            _windowsManager.OPEN += OnWindowOpenedCallback;
            _windowsManager.CLOSE += OnWindowClosedCallback;

            _mapAnimationManager.OnAnimateCameraPosition += AnimateAnimatePositionCallback;
            _mapAnimationManager.OnAnimatingChangedEvent += OnAnimatingChangedCallback;
            _mapNodeManager.OnEpisodeTrunkChangedEvent += OnTrunkChangedCallback;
                
            _view.SetBottomLimit(_mapNodeManager.EpisodeOrigin);
            _view.SetTopLimit(_mapNodeManager.EpisodesTrunk);
            _view.Interactable = !_mapAnimationManager.IsAnimating;
            // UpdatePosition clamps to the limits set just above, so those limits have to exist
            // first.
            _view.UpdatePosition(_mapNodeManager.EpisodesTrunk);

            _camerasManager.RegisterMapCamera(_view.Camera);

            // Gives node culling a valid frustum before the camera has moved at all.
            _mapNodeRenderManager.CameraFrustum = _view.FrustumPlanes;
            _gameManager.OnMatch2PendingToStart += OnMatch2PendingToStartCallback;
        }

        private void OnTrunkChangedCallback(Vector3 episodesTrunk)
        {
            _view.SetTopLimit(episodesTrunk);
        }

        public void UnMediate()
        {
            _camerasManager.UnRegisterMapCamera();
            _view.OnPositionChangedEvent -= OnViewPositionChangedCallback;
            _view.OnClickedEvent -= OnViewClickedCallback;
            _mapAnimationManager.OnAnimateCameraPosition -= AnimateAnimatePositionCallback;
            _mapAnimationManager.OnAnimatingChangedEvent -= OnAnimatingChangedCallback;
            _timer.TICK -= OnTickCallback;
            
            _windowsManager.OPEN -= OnWindowOpenedCallback;
            _windowsManager.CLOSE -= OnWindowClosedCallback;
            _mapNodeManager.OnEpisodeTrunkChangedEvent -= OnTrunkChangedCallback;
            
            _gameManager.OnMatch2PendingToStart -= OnMatch2PendingToStartCallback;
        }

        private void OnMatch2PendingToStartCallback()
        {
            _isBlockForever = true;
            _view.Interactable = !_isBlockForever;
        }

        private void OnAnimatingChangedCallback(bool state)
        {
            _view.Interactable = !state;
        }

        private void ConfigureCameraOrthograpic()
        {
            // Example: size 10, target aspect 0.5625 and actual aspect 0.75 give 10 × 0.75 = 7.5.
            // Screens wider than the target shrink the size, and narrower screens enlarge it.
            _view.OrthoSize = _view.OrthoSize * (_view.TargetAspect / _view.Aspect);
        }

        private void OnWindowOpenedCallback(WindowId id, WindowData data)
        {
            _view.Interactable = false;
        }

        private void OnWindowClosedCallback(WindowId id)
        {
            // When input is not blocked for good, it is restored only if no map animation is still
            // running.
            if(_isBlockForever == false)
                _view.Interactable = !_mapAnimationManager.IsAnimating;
        }

        private void OnViewPositionChangedCallback(Vector3 position)
        {
            // Keeps the renderer's culling data in step with every camera move, including clamped
            // and tweened moves.
            _mapNodeRenderManager.CameraFrustum = _view.FrustumPlanes;
            _mapNodeRenderManager.CameraBounds = _view.Bounds;
        }

        private void OnTickCallback()
        {
            _view.InputPosition = _inputService.GetInputPosition();
            _view.InputStarted = _inputService.IsInputStarted();
            _view.InputEnded = _inputService.IsInputEnded();
            // The input fields are set before OnUpdate because OnUpdate reads them on the same
            // frame.
            _view.OnUpdate();
        }

        private void OnViewClickedCallback(Ray ray)
        {
            Debug.DrawRay(ray.origin, ray.direction, Color.red, 5);
            var clickedNodes = _mapNodeRenderManager.FindClickedNodes(ray);
            // Only the first node whose model is a chest, point or info point raises an event;
            // nodes of other types are skipped. The info point case passes the node itself rather
            // than its model.
            foreach (var node in clickedNodes)
            {
                if (node.Model is MapChest chest)
                {
                    _mapManager.RaiseOnChestClicked(chest);
                    break;
                }

                if (node.Model is MapPoint point)
                {
                    _mapManager.RaiseOnPointClicked(point);
                    break;
                }

                if (node.Model is MapInfoPoint infopoint)
                {
                    _mapManager.RaiseOnInfoPointClicked(node);
                    break;
                }
            }
        }

        private void AnimateAnimatePositionCallback(Vector3 newPosition, float duration)
        {
            // A running tween is jumped to its end, with its callbacks, before a new one starts.
            // This way two tweens never fight over the position.
            if (_tween != null && !_tween.IsComplete())
            {
                _tween.Complete(true);
                _tween = null;
            }

            Sequence sequence = DOTween.Sequence();
            // The sequence waits a short delay and then disables input. It then tweens only Y from
            // the current value to the target, keeping X and Z, with UpdatePosition clamping each
            // step. After another delay it re-enables input unless the animation manager still
            // reports animating.
            sequence.Append(DOVirtual.DelayedCall(DorbeRo.Constants.MapConsts.MinAnimationDelay, () => _view.Interactable = false));
            sequence.Append(DOTween.To(
                    value => _view.UpdatePosition(new Vector3(_view.Position.x, value, _view.Position.z)),
                    _view.Position.y,
                    newPosition.y,
                    duration
                )
            );
            sequence.Append(
                DOVirtual.DelayedCall(DorbeRo.Constants.MapConsts.MinAnimationDelay, () => _view.Interactable = !_mapAnimationManager.IsAnimating));
            _tween = sequence.Play();
        }
    }
}
