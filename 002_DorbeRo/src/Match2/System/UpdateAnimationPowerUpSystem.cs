/*
 * Shows which positioned power-ups can merge with each other. After any item position change,
 * unless finalization has finished, it groups the live power-ups into neighbour clusters. Clusters
 * of two or more play "ToMerge" on the "PowerUp" layer. A lone power-up still showing "ToMerge"
 * goes back to "Idle" on the "Default" layer. A second pass rebuilds the candidate list and sets
 * to idle any cluster member that is no longer in it.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using UnityEngine.Serialization;
using Match2.Views;

namespace Match2.System
{
    public class UpdateAnimationPowerUpSystem : BaseReactiveSystem
    {
        private readonly IGroup<GameEntity> _group;
        private readonly List<GameEntity> _powerUp;

        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;

        public UpdateAnimationPowerUpSystem(Contexts contexts, ServicesContext services)
            : base(contexts.game, services)
        {
            _powerUp = new List<GameEntity>();
            _group = _gameContext.GetGroup(GameMatcher.PowerUp);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new[]
                {
                    new TriggerOnEvent<GameEntity>(GameMatcher.ItemPosition, GroupEvent.AddedOrRemoved),
                };
            }

            return context.CreateCollector(_triggerOnEvent);
        }

        /// <summary>
        /// Every collected entity passes, because Execute works on the whole PowerUp group rather
        /// than the changed entities.
        /// </summary>
        protected override bool Filter(GameEntity entity) => true;

        protected override void Execute(List<GameEntity> entities)
        {
            // Once finalization has finished, animations are no longer changed.
            if (_services.Match2Finalization.Finish)
            {
                return;
            }

            _group.GetEntities(_powerUp);

            // Only power-ups that are not being destroyed, have no collision animation and have a
            // board position are clustered.
            var lineRocket = _powerUp.FindAll(e => !e.isDestroy && !e.hasCollisionAnimation && e.hasItemPosition);

            var finalNeighbors = _services.Match.FindAllNeighbors(lineRocket);

            foreach (var neighbors in finalNeighbors)
            {
                // A cluster of two or more power-ups is mergeable. Its members are taken out of
                // lineRocket, which is rebuilt below before it is used again.
                if (neighbors.Length > 1)
                {
                    foreach (var entity in neighbors)
                    {
                        BaseItemView baseItemView = _services.ItemViews.Pool.Get(entity);
                        baseItemView.Animation = "ToMerge";
                        baseItemView.Layer = "PowerUp";
                        lineRocket.Remove(entity);
                    }
                }
                else
                {
                    foreach (var entity in neighbors)
                    {
                        BaseItemView baseItemView = _services.ItemViews.Pool.Get(entity);
                        // A lone power-up is only reset when it is showing "ToMerge", so any other
                        // animation it is playing is kept.
                        if (baseItemView.Animation == "ToMerge")
                        {
                            baseItemView.Animation = "Idle";
                            baseItemView.Layer = "Default";
                        }
                    }
                }
            }

            // Rebuilt with the same filter, which restores the entries removed above.
            lineRocket = _powerUp.FindAll(e => !e.isDestroy && !e.hasCollisionAnimation && e.hasItemPosition);

            if (finalNeighbors.Count > 0)
            {
                foreach (var neighbors in finalNeighbors)
                {
                    if (neighbors.Length > 0)
                    {
                        foreach (var entity in neighbors)
                        {
                            if (!lineRocket.Contains(entity))
                            {
                                BaseItemView baseItemView = _services.ItemViews.Pool.Get(entity);
                                baseItemView.Animation = "Idle";
                                baseItemView.Layer = "Default";
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var entity in lineRocket)
                {
                    if (!lineRocket.Contains(entity))
                    {
                        BaseItemView baseItemView = _services.ItemViews.Pool.Get(entity);
                        baseItemView.Animation = "Idle";
                        baseItemView.Layer = "Default";
                    }
                }
            }
        }
    }
}
