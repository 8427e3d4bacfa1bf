/*
 * Keeps the chocolate goal in step with the chocolate on the board. When a Chocolate element type
 * is added, it counts the plain chocolates plus the cages holding chocolate. It then calls
 * MatchGoal or AddGoal once for each unit of difference between that count and the goal's
 * CountGoal. Nothing changes when the level has no chocolate goal.
 */
using Entitas;
using Match2.Services;
using System.Collections.Generic;
using System.Linq;

namespace Match2.System
{
    public class ChocolateCountSystem : BaseReactiveSystem
    {

        /// <summary>
        /// Built on the first GetTrigger call and reused afterwards.
        /// </summary>
        private TriggerOnEvent<GameEntity>[] _triggerOnEvent;
        private IGroup<GameEntity> _elementsGroup;

        public ChocolateCountSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services) 
        {
            _elementsGroup = contexts.game.GetGroup(GameMatcher.ElementType);
        }
        
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            if (_triggerOnEvent == null)
            {
                _triggerOnEvent = new TriggerOnEvent<GameEntity>[]
                {
                    GameMatcher.ElementType.Added()
                };

            }

            return Entitas.CollectorContextExtension.CreateCollector(context, _triggerOnEvent);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.elementType.Value == Data.ElementTypes.Chocolate;
        }

        protected override void Execute(List<GameEntity> entities)
        {

            // Both lists come from a pool and are pushed back at the end of Execute.
            var chocolates = ListPool<GameEntity>.Pop();
            var items = ListPool<GameEntity>.Pop();
            _elementsGroup.GetEntities(items);
            
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // Caged chocolate counts too. && binds tighter than ||, so the child check applies
                // only to cages; a cage may be empty.
                if (item.elementType.Value == Data.ElementTypes.Chocolate || item.elementType.Value == Data.ElementTypes.Cage && item.hasChild && item.child.Value.Type == Data.ElementTypes.Chocolate)
                {
                    chocolates.Add(item);
                }
            }


            // With no chocolate goal in the level, the counts are gathered but nothing is
            // adjusted.
            LevelGoalInfo goal = _services.LevelController.LevelGoal.Find(x => x.Type == Data.ElementTypes.Chocolate);

            if (goal != null)
            {
                // For a goal of 5 with 3 chocolates found, MatchGoal runs twice; with 7 found, the
                // second branch calls AddGoal twice.
                if (goal.CountGoal > chocolates.Count)
                {
                    for (int i = 0, n = goal.CountGoal - chocolates.Count; i < n; i++)
                    {
                        _services.LevelController.MatchGoal(Data.ElementTypes.Chocolate);
                    }
                }
                
                if (chocolates.Count > goal.CountGoal)
                {
                    for (int i = 0, n = chocolates.Count - goal.CountGoal; i < n; i++)
                    {                   
                        _services.LevelController.AddGoal(Data.ElementTypes.Chocolate);
                    }
                }
            }

            ListPool<GameEntity>.Push(chocolates);
            ListPool<GameEntity>.Push(items);
        } 
    }
}
