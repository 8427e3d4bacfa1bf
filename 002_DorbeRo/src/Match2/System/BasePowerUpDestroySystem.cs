/*
 * Abstract reactive base that collects game entities when the Destroy component is added to them
 * and passes each one, in collected order, to the subclass's Destroy method. What destroying means
 * is left to the subclass.
 */
using System.Collections.Generic;
using Entitas;

namespace Match2.System
{
    public abstract class BasePowerUpDestroySystem : ReactiveSystem<GameEntity>
    {
        // Protected Abstract Methods
        protected abstract void Destroy(GameEntity entity);
        // Constructors
        protected BasePowerUpDestroySystem(Contexts contexts) : base(contexts.game){ }
        
        // Protected Methods
        
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Destroy);
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities) 
            {
                Destroy(entity);
            }
        }
    }
}
