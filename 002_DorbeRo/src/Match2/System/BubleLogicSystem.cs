/*
 * Destroys bubble entities that sit at given board positions. Each found bubble plays "Destroy"
 * and is flagged ForceDestroy with collision type none. After its view's animation length it is
 * flagged Destroy. Init, attached to INITIALIZE, creates the shared list buffer and the Bubble
 * group, so both public methods rely on it having run. Setting ForceDestroy on a bubble is what
 * BubbleDestroySystem collects to count the goal and pool the entity.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using UnityEngine.Serialization;

namespace Match2.System
{
    public class BubleLogicSystem : BaseLogicSystem
    {
        /// <summary>
        /// Reused buffer, refilled from _group at the start of each lookup rather than allocated
        /// per call.
        /// </summary>
        private List<GameEntity> _bubble;
        private IGroup<GameEntity> _group;

        public BubleLogicSystem()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            INITIALIZE += Init;
        }

        public override void Dispose()
        {
            INITIALIZE -= Init;
        }

        private void Init()
        {
            _bubble = new List<GameEntity>();
            _group = _contexts.game.GetGroup(GameMatcher.Bubble);
        }

        public void CheckDestroyBuble(List<GameEntity> entities)
        {
            if (entities.Count == 0)
            {
                return;
            }

            _group.GetEntities(_bubble);
            foreach (var entity in entities)
            {
                // && binds tighter than ||, so this means: destroyed, force-destroyed, or a
                // power-up that has a collision animation.
                if (entity.isDestroy || entity.isForceDestroy || entity.hasPowerUp && entity.hasCollisionAnimation)
                {
                    // Only the first available position is tried: itemPosition, then
                    // itemPreviousPosition, then itemLocalPosition. A bubble is matched when its
                    // bubble.position equals that value.
                    if (entity.hasItemPosition)
                    {
                        var bubbleEntity = _bubble.Find(x => x.bubble.position == entity.itemPosition.Value);

                        if (bubbleEntity != null)
                        {
                            var view = _services.ItemViews.Pool.Get(bubbleEntity);
                            view.Animation = "Destroy";
                            _services.Task.TaskScheduler.Execute(
                                DestroyItem(view.AnimationLength, bubbleEntity), Tasks.TaskThreadExecute.Main);
                        }
                    }
                    else if (entity.hasItemPreviousPosition)
                    {
                        var bubbleEntity = _bubble.Find(x => x.bubble.position == entity.itemPreviousPosition.Value);

                        if (bubbleEntity != null)
                        {
                            var view = _services.ItemViews.Pool.Get(bubbleEntity);
                            view.Animation = "Destroy";
                            _services.Task.TaskScheduler.Execute(
                                DestroyItem(view.AnimationLength, bubbleEntity), Tasks.TaskThreadExecute.Main);
                        }
                    }
                    else if (entity.hasItemLocalPosition)
                    {
                        var bubbleEntity = _bubble.Find(x => x.bubble.position == entity.itemLocalPosition.Value);

                        if (bubbleEntity != null)
                        {
                            var view = _services.ItemViews.Pool.Get(bubbleEntity);
                            view.Animation = "Destroy";
                            _services.Task.TaskScheduler.Execute(
                                DestroyItem(view.AnimationLength, bubbleEntity), Tasks.TaskThreadExecute.Main);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ForceDestroy and collision type none are set at once so the bubble leaves play
        /// immediately. Destroy is set only after the animation length has passed.
        /// </summary>
        private IEnumerator DestroyItem(float animationLength, GameEntity destroyItem)
        {
            destroyItem.isForceDestroy = true;
            destroyItem.ReplaceCollisionAnimation(TypeCollision.none);
            yield return new Tasks.TaskWait(animationLength);
            destroyItem.isDestroy = true;
        }

        /// <summary>
        /// Schedules on the main task thread. Unlike CheckDestroyBuble, this path also adds a Bomb
        /// star directly.
        /// </summary>
        public void DestroyBubleByPosition(UnityEngine.Vector2 position)
        {
            _services.Task.TaskScheduler.Execute(IDestroyBubleByPosition(position), Tasks.TaskThreadExecute.Main);
        }

        private IEnumerator IDestroyBubleByPosition(UnityEngine.Vector2 position)
        {
            _group.GetEntities(_bubble);
            // No bubble at the position means nothing happens.
            var bubbleEntity = _bubble.Find(x => x.bubble.position == position);
            if (bubbleEntity != null)
            {
                var view = _services.ItemViews.Pool.Get(bubbleEntity);
                view.Animation = "Destroy";
                bubbleEntity.isForceDestroy = true;
                bubbleEntity.ReplaceCollisionAnimation(TypeCollision.none);
                _services.LevelController.AddCountStars(TypeStar.Bomb, Data.ElementTypes.Bubble);
                yield return new Tasks.TaskWait(view.AnimationLength);
                bubbleEntity.isDestroy = true;
            }
        }
    }

}
