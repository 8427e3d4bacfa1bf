/*
 * Damages suitcases next to a plain match. It reacts when colored entities receive Destroy or
 * ForceDestroy while carrying a CollisionAnimation of type none. Each suitcase neighbouring the
 * batch loses one gradation level. Other depleted suitcases at zero are restored to one and made
 * interactive again. Nothing happens while a power-up is playing.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Views;

namespace Match2.System
{
    public class SuitCaseMatchSystem : BaseReactiveSystem
    {
        // Constants
        private const string RestoreAnimation = "Restore";
        
        // Private Fields
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;
        private IGroup<GameEntity> _groupElements;
        private List<GameEntity> _suitCase;
        
        // Constructors
        public SuitCaseMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _suitCase = new List<GameEntity>();
            _groupElements = _gameContext.GetGroup(GameMatcher.ElementType);
        }
        
        // Protected Methods
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                // Built once; both Destroy and ForceDestroy additions trigger the system.
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                {
                    GameMatcher.ForceDestroy.OnEntityAdded(),
                    GameMatcher.Destroy.OnEntityAdded()
                };
            }
            return context.CreateCollector(_triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            // The none collision type separates a plain match from a power-up hit.
            return entity.hasColor && entity.hasCollisionAnimation &&
                   entity.collisionAnimation.TypeCollision == TypeCollision.none;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            if(_services.GameBoardEvents.IsPlayPowerUp) return;
            Match(entities);
        }
        
        private void Match(List<GameEntity> entities)
        {
            _groupElements.GetEntities(_suitCase);
            var suitCaseEntities = _suitCase.Where(x => 
                x.elementType.Value == ElementTypes.SuitCase &&
                !x.hasCollisionAnimation &&
                !x.isDestroy).ToArray();

            foreach (var entity in suitCaseEntities)
            {
                // IsNeighbor checks the whole batch, so a suitcase next to several matched items
                // loses only one level per batch.
                if (_services.Match.IsNeighbor(entity, entities))
                {
                    // Replacing the gradation raises the group events that
                    // SuitCaseFinalizationSystem reacts to for the damage or destroy animation.
                    entity.ReplaceGradation(entity.gradation.RemainingCount - 1);
                    continue;
                }
                // Non-neighbours are restored only if fully depleted, from 0 to 1; the in-place
                // increment raises no event.
                if(entity.gradation.RemainingCount != 0) continue;
                
                entity.gradation.RemainingCount++;
                var itemView = (SuitCaseView)_services.ItemViews.Pool.Get(entity);
                itemView.Gradation = entity.gradation.RemainingCount;
                var view = _services.ItemViews.Pool.Get(entity);
                view.Animation = RestoreAnimation;
                entity.isInteractive = true;
            }
        }
    }
}
