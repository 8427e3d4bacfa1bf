/*
 * Maps an info point onto its view from two states. The stored progress state picks the sprite.
 * The runtime state picks the animation key and is then kept on the view.
 */
using Traveling.Managers.Map;
using Traveling.UI.Map.Core;

namespace Traveling.UI.Map
{
    public sealed class MapInfoPointMediator : IMapNodeMediator
    {
        public void Update(object view, object model)
        {
            MapInfoPointView infoPointView = (MapInfoPointView) view;
            MapInfoPoint newModel = (MapInfoPoint) model;
            
            // Sprite and animation are chosen independently, so any progress state can pair with
            // any runtime state.
            UpdateViewSprite(infoPointView, newModel.Progress.State);
            UpdateViewAnimations(infoPointView, newModel.State);

            infoPointView.State = newModel.State;
        }

        /// <summary>
        /// Each of the five runtime states has its own key; any other value leaves the current
        /// animation as it is.
        /// </summary>
        private void UpdateViewAnimations(MapInfoPointView infoPointView, MapInfoPoint.States runtimeState)
        {
            switch (runtimeState)
            {
                case MapInfoPoint.States.Dropped:
                    infoPointView.SetAnimationKey(infoPointView.AnimationKeys.Dropped);
                    break;
                case MapInfoPoint.States.Idle:
                    infoPointView.SetAnimationKey(infoPointView.AnimationKeys.Idle);
                    break;
                case MapInfoPoint.States.Hidden:
                    infoPointView.SetAnimationKey(infoPointView.AnimationKeys.Hidden);
                    break;
                case MapInfoPoint.States.Locked:
                    infoPointView.SetAnimationKey(infoPointView.AnimationKeys.Locked);
                    break;
                case MapInfoPoint.States.NewInfo:
                    infoPointView.SetAnimationKey(infoPointView.AnimationKeys.NewInfo);
                    break;
            }
        }
        
        /// <summary>
        /// Closed shows the locked sprite, while opened and passed each use their own sprite; any
        /// other value changes nothing.
        /// </summary>
        private void UpdateViewSprite(MapInfoPointView view, MapInfoPointStates state)
        {
            switch (state)
            {
                case MapInfoPointStates.Closed:
                    view.SetSprite(view.Sprites.Locked);
                    break;
                    
                case MapInfoPointStates.Opened:
                    view.SetSprite(view.Sprites.Opened);
                    break;
                    
                case MapInfoPointStates.Passed:
                    view.SetSprite(view.Sprites.Passed);
                    break;
            }
        }
    }
}
