/*
 * Writes a MapPoint model onto its MapPointView on every call, with no change check. It sets the
 * level number as text, a sprite chosen from the progress state and the star count. It then plays
 * an animation named by the view state and stores that state on the view. For Hidden, the sprite
 * and text set earlier in the same call are cleared again.
 */
using Traveling.Managers.Map;
using Traveling.UI.Map.Core;
using UnityEngine;

namespace Traveling.UI.Map
{
    public class MapPointMediator : IMapNodeMediator
    {
        public void Update(object view, object model)
        {
            var mapPoint = (MapPointView)view;
            var mapPointModel = (MapPoint)model;

            mapPoint.SetText(mapPointModel.Progress.LevelVisibleNumber.ToString());

            // Any state other than Closed or Opened falls through to the Passed sprite.
            var sprite = mapPointModel.Progress.State == MapPointStates.Closed
                ? mapPoint.Sprites.Locked
                : (mapPointModel.Progress.State == MapPointStates.Opened ? mapPoint.Sprites.Opened : mapPoint.Sprites.Passed);
            mapPoint.SetSprite(sprite);
            mapPoint.SetStarsCount(mapPointModel.Progress.StarsCount);


            // Unlisted view states leave the current animation as it is; the state is still stored
            // below.
            switch (mapPointModel.State)
            {
                case MapPoint.ViewStates.Appear:
                    mapPoint.SetAnimationKey(mapPoint.Animations.Appear);
                    break;
                case MapPoint.ViewStates.Showed:
                    mapPoint.SetAnimationKey(mapPoint.Animations.Showed);
                    break;
                case MapPoint.ViewStates.Hidden:
                    mapPoint.SetAnimationKey(mapPoint.Animations.Hidden);
                    mapPoint.SetSprite(null);
                    mapPoint.SetText(string.Empty);
                    break;
                case MapPoint.ViewStates.Open:
                    mapPoint.SetAnimationKey(mapPoint.Animations.Open);
                    break;
            }
            mapPoint.State = mapPointModel.State;
        }

        public void UnMediate()
        {
        }
    }
}
