/*
 * Finishes off a ColoredBall2 once its gradation runs out. It watches Gradation changes and keeps
 * only ColoredBall2 entities that still carry a gradation. When the remaining count drops below
 * one, it unlocks the element, clears its collision state and schedules
 * ColoredBall2Logic.DestroyAnimation as a task.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class ColoredBall2FinalizationSystem : BaseReactiveSystem
    {
        private const int MaxColoredBall2Gradation = 1;
        private ColoredBall2Logic _coloredBall2Logic;
        private readonly TriggerOnEvent<GameEntity>[] _triggerOnEvent = new TriggerOnEvent<GameEntity>[1];

        public ColoredBall2FinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _coloredBall2Logic = new ColoredBall2Logic();
            _coloredBall2Logic.InitializeSystem(contexts, services);
        }

        protected override Entitas.ICollector<GameEntity> GetTrigger(Entitas.IContext<GameEntity> context)
        {
            // Listening for Removed also catches ReplaceGradation calls, because an Entitas group
            // raises a removal before the re-add when a component is replaced.
            _triggerOnEvent[0] = new TriggerOnEvent<GameEntity>(GameMatcher.Gradation, GroupEvent.Removed);
            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            return  entity.hasElementType
                    && entity.hasGradation
                    &&entity.elementType.Value == ElementTypes.ColoredBall2;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                // Example: a count of 1 lowered by a match becomes 0 and passes this test; a count
                // of 1 or more leaves the ball on the board.
                if (entity.gradation.RemainingCount < MaxColoredBall2Gradation)
                {
                    entity.isMovable = true;
                    entity.ReplaceCollisionAnimation(TypeCollision.none);
                    ExecuteTask(_coloredBall2Logic.DestroyAnimation(entity));
                }
            }
        }        
    }
}
