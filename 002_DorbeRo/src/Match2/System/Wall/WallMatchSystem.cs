/*
 * Passes each batch of colored entities that receive Destroy or ForceDestroy to
 * WallService.MatchCubes, which decides what happens to walls.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;

namespace Match2.System.Wall
{
    public class WallMatchSystem : BaseReactiveSystem
    {
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;
        
        public WallMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            
        }
        
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            
            // The trigger array is rebuilt on every GetTrigger call.
            _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
            {
                GameMatcher.Destroy.OnEntityAdded(),
                GameMatcher.ForceDestroy.OnEntityAdded()
            };
            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            return  entity.hasColor;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            // The whole batch goes in one call, so the service sees every matched cube together.
            _services.WallService.MatchCubes(entities);
        }
    }
}
