/*
 * Handles generators that receive a collision animation, either from a neighbouring destruction
 * via GeneratorMatchSystem or from a fireworks rocket hit. While the generator goal is still open,
 * each hit clears the collision and keeps the generator interactive. It also spawns an aim prefab
 * at the generator's converted position, counts the goal and flies the prefab to the goal display.
 * Once the goal is complete, the first such hit makes every generator uninteractive and clears
 * their pending collisions; later hits do nothing.
 */
using System.Collections.Generic;
using Match2.Data;
using Match2.Models;
using Match2.Services;
using Match2.Utilities;
using Match2.Views;
using UnityEngine;

namespace Match2.System.Generator
{
    public class GeneratorCollizionSystem : BaseReactiveSystem
    {
        /// <summary>
        /// Holds every element-typed entity, not only generators; MarkAllGeneratorsUninteractive
        /// filters it.
        /// </summary>
        private Entitas.IGroup<GameEntity> _generatorsGroup;
        
        /// <summary>
        /// Set once the goal is complete and never reset, so the marking pass runs only once per
        /// system instance.
        /// </summary>
        private bool _generatorsMarkerUninteractive;

        public GeneratorCollizionSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _generatorsGroup = contexts.game.GetGroup(GameMatcher.ElementType);
        }
        
        protected override Entitas.ICollector<GameEntity> GetTrigger(Entitas.IContext<GameEntity> context)
        {
            // Fires when a CollisionAnimation is added or replaced, which is how
            // GeneratorMatchSystem's ReplaceCollisionAnimation(none) arrives here.
            return Entitas.CollectorContextExtension.CreateCollector<GameEntity>(context, GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == ElementTypes.Generator && !entity.isDestroy &&
                   entity.hasCollisionAnimation;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_services.Match2Finalization.Finish)
                return;
            
            foreach (var entity in entities)
            {
                GenerateGoal(entity);
            }
        }

        private void GenerateGoal(GameEntity entity)
        {
            if (_services.LevelController.IsGoalComplete(ElementTypes.Generator, true))
            {
                if (!_generatorsMarkerUninteractive)
                {
                    MarkAllGeneratorsUninteractive();
                    _generatorsMarkerUninteractive = true;
                }
                return;
            }
            _services.SoundService.Play(SoundName.GeneratorAimUse, 1f, false);
            BaseItemView view = _services.ItemViews.Pool.Get(entity);
            
            // Removing the collision here does not retrigger this collector, which only watches
            // additions.
            if (entity.hasCollisionAnimation)
                entity.RemoveCollisionAnimation();
            entity.isInteractive = true;
            
            var prefab = _services.PrefabViews.Pool.Pop(PrefabType.GeneratorAim);

            Vector3 position = CameraHelper.ConvertLocationObjectPosition(view.transform.position);
            prefab.transform.position = position;
            prefab.gameObject.SetActive(true);
            
            _services.LevelController.MatchInstantGoal(ElementTypes.Generator);
            _services.GoalService.MoveViewToGoal(entity.itemPosition.Value, prefab, ElementTypes.Generator);
        }
        
        private void MarkAllGeneratorsUninteractive()
        {
            
            // Both lists come from ListPool and are returned at the end.
            var entities = _generatorsGroup.GetEntities(ListPool<GameEntity>.Pop());
            var generatorsList = ListPool<GameEntity>.Pop();

            //Get all entities with generator type
            for (int i = 0; i < entities.Count; i++)
            {
                var entry = entities[i];
                if (entry.elementType.Value != ElementTypes.Generator) continue;
                
                generatorsList.Add(entry);
            }

            //Make generators uninteractive and drop their pending collision
            for (int i = 0; i < generatorsList.Count; i++)
            {
                var entry = generatorsList[i];
                
                entry.isInteractive = false;
                if (entry.hasCollisionAnimation)
                    entry.RemoveCollisionAnimation(); 
            }
            
            
            ListPool<GameEntity>.Push(entities);
            ListPool<GameEntity>.Push(generatorsList);
        }
    }
}
