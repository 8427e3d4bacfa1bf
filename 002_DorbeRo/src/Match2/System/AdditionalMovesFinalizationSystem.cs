/*
 * Finishes additional-moves elements once a collision animation is set on them. Each one loses its
 * CollisionAnimation and its interactivity, its view switches to a fly animation with a particle
 * effect attached, and it flies toward the HUD moves counter. The entity is stripped and its cell
 * marked empty right away. The move bonus, the star count and returning the entity to its pool
 * wait for the flight callback.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public class AdditionalMovesFinalizationSystem : BaseReactiveSystem
    {
        public AdditionalMovesFinalizationSystem(Contexts contexts, ServicesContext services) : base(
            contexts.game, services)
        {
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == ElementTypes.AdditionalMoves;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (GameEntity gameEntity in entities)
            {
                if (gameEntity.hasCollisionAnimation)
                {
                    gameEntity.RemoveCollisionAnimation();
                }

                gameEntity.isInteractive = false;
                DestroyObject(gameEntity);
            }
        }

        private void DestroyObject(GameEntity entity)
        {
            // Without a view the entity is left as it is: only non-interactive, with its
            // components intact.
            AdditionalMovesView view  = (_services.ItemViews.Pool.Get(entity) as AdditionalMovesView);
            if(!view)
                return;
            view.Animation = "Fly";
            ParticleItemView starsEffect = _services.ParticleViews.Pool.Pop(TypeParticle.AdditionalMovesFlyFX);
            // The effect is zeroed before SetParent with worldPositionStays false, so it sits at
            // the container's origin.
            starsEffect.transform.position = Vector3.zero;
            starsEffect.transform.SetParent(view.ParticlesContainer, false);
            starsEffect.PlayHead();

            Vector2 to = _services.Match2Finalization.ViewHud.MovesCountPosition;
            // Read before RemoveAllComponents below, which drops the additionalMoves component;
            // the callback uses this captured copy.
            int movesToAdd = entity.additionalMoves.MovesCount;
            
            _services.GoalService.FlyTo(to, entity, 2.5f, ()=> OnAnimationEnd(starsEffect, entity, movesToAdd));
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
        }

        private void OnAnimationEnd(ParticleItemView starsEffect, GameEntity entity, int movesToAdd)
        {
            Match2Events.AddMove(movesToAdd);
            _services.ParticleViews.Pool.Push(starsEffect);
            _services.LevelController.AddCountStars(TypeStar.Bomb, ElementTypes.AdditionalMoves);
            // The pool key is the lowercased type name, here "additionalmoves".
            _services.ItemEntity.PushEntity(entity, ElementTypes.AdditionalMoves.ToString().ToLower());
        }
    }
}
