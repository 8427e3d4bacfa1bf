/*
 * Finds entities by grid position and rechecks clay tiles. GetByPosition returns the first entity
 * in the given list whose item position equals the point, or null when none does. ValidateTile
 * copies every entity of the ClayNeighborsModel group into a pooled list and hands it to a freshly
 * built ClayLogicSystem with false as the second argument.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;
using Match2.Data;
using Match2.System;
using Match2;

namespace Match2.Services
{
    public class ClayValidationService : BaseService
    {
        public ClayValidationService()
        {
        }
        public override void Dispose()
        {
            
        }

        public GameEntity GetByPosition(Vector2 position, List<GameEntity> entities)
        {
            return entities.FirstOrDefault(x => x.hasItemPosition && (Vector2)x.itemPosition.Value == position);
        }
        
        ///Clay squad search and validate
        public void ValidateTile()
        {            
            var temp = ListPool<GameEntity>.Pop();
            IGroup<GameEntity> group = _contexts.game.GetGroup(GameMatcher.ClayNeighborsModel);
            group.GetEntities(temp);
            
            var tempClaySystem = new ClayLogicSystem();
            // The system gets the shared contexts and services before validation runs.
            tempClaySystem.InitializeSystem(_contexts, _services);
            tempClaySystem.ValidateClayTilesGroup(temp, false);
            // The pooled list goes back only after validation has finished with it.
            ListPool<GameEntity>.Push(temp);
        }
    }
}
