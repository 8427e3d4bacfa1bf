/*
 * Redraws the shapes of the clay clusters when a clay tile gains Interactive. Only movable clays
 * with a position are rebuilt, all together, and the triggering list itself is not used. The two
 * flags delay the work. The first call only sets _costil. The second rebuilds but plays no sound
 * and sets _costil2. From the third call on, it rebuilds and plays the landing sound.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.System;
using UnityEngine;

namespace Match2.System
{
    public class ClayTileInteractiveSystem : BaseReactiveSystem
    {
        private IGroup<GameEntity> _collection;
        private ClayLogicSystem _clayLogic;
        private bool _costil;
        private bool _costil2;

        public ClayTileInteractiveSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
            _collection = _gameContext.GetGroup(GameMatcher.ClayNeighborsModel);
            // Owns a private ClayLogicSystem and initialises it with the same contexts and
            // services, so that the logic's clay group is available.
            _clayLogic = new ClayLogicSystem();
            _clayLogic.InitializeSystem(contexts, services);
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.Interactive);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.hasItemPosition &&
                   (entity.elementType.Value == ElementTypes.Clay || entity.elementType.Value == ElementTypes.ClayEmpty);
        }

        protected override void Execute(List<GameEntity> entities)
        {
            if (_costil)
            {
                var tiles = ListPool<GameEntity>.Pop();
                var clays = ListPool<GameEntity>.Pop();
                _collection.GetEntities(tiles);

                foreach (var clay in tiles)
                {
                    if (clay.hasItemPosition && clay.isMovable)
                    {
                        clays.Add(clay);
                    }
                }

                // Only movable clays are in the list, so neighbours that are not movable count as
                // absent when the flags are rebuilt.
                _clayLogic.ValidateClayTilesGroup(clays);

                ListPool<GameEntity>.Push(tiles);
                ListPool<GameEntity>.Push(clays);
                if (_costil2)
                {
                    _services.SoundService.Play(SoundName.SandLanding);
                }
                _costil2 = true;
            }
            _costil = true;
        }
    }
}
