/*
 * Registers each entity whose Gradation component is added with the OldGradation service.
 * SameBoxOfSweetsFinalizationSystem later reads those stored values through GetOldGradation and
 * resets them through ResetGradation.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using UnityEngine;

namespace Match2.System
{
    public class OldGradationSystem : BaseReactiveSystem
    {
        public OldGradationSystem(Contexts contexts, Match2.Services.ServicesContext services) : base(contexts.game
            , services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Gradation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasGradation;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                _services.OldGradation.AddNewGradationItem(entity);
            }
        }
    }
}
