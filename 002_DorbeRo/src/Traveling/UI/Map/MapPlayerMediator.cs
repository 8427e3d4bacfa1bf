/*
 * Copies a MapPlayer model onto its MapPlayerView only when the model's state differs from the
 * state the view last stored. On a change it fires the matching animation trigger and stores the
 * new state. It also hides the particle object while flying and refreshes the icon sprite.
 */
using Traveling.Managers.Map;
using Traveling.UI.Map.Core;

namespace Traveling.UI.Map
{
    public class MapPlayerMediator : IMapNodeMediator
    {
        public void Update(object view, object model)
        {
            var viewModel = (MapPlayer)model;
            var mapPlayer = (MapPlayerView)view;

            // Because of this check, a changed IconSprite reaches the view only together with a
            // state change.
            if (mapPlayer.State != viewModel.State)
            {
                switch (viewModel.State)
                {
                    case MapPlayer.ViewStates.Idle:
                        mapPlayer.SetAnimationKey(mapPlayer.AnimationKeys.Idle);
                        break;
                    case MapPlayer.ViewStates.Fly:
                        mapPlayer.SetAnimationKey(mapPlayer.AnimationKeys.Fly);
                        break;
                    case MapPlayer.ViewStates.Activated:
                        mapPlayer.SetAnimationKey(mapPlayer.AnimationKeys.Activate);
                        break;
                }

                mapPlayer.State = viewModel.State;

                mapPlayer.IsPsEnabled = viewModel.State != MapPlayer.ViewStates.Fly;
                mapPlayer.SetSprite(viewModel.IconSprite);
            }
        }

        public void UnMediate()
        {
        }
    }
}
