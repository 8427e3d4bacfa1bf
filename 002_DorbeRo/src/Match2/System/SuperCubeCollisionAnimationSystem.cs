/*
 * Runs a task for each super cell that receives a collision animation. If the level has a
 * SuperCell goal with a count above zero, the cell is marked as a goal and handed to GoalService
 * with the matching HUD target. Otherwise it plays Destroy, is flagged for destruction, made
 * immobile and non-interactive, and a blue CubeDestroy particle plays at its view. The particle is
 * returned to the pool after its main duration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;
using ElementTypes = Match2.Data.ElementTypes;
using TypeCollision = global::TypeCollision;

namespace Match2.System
{
    
    public sealed class SuperCubeCollisionAnimationSystem : BaseReactiveSystem
    {
        public SuperCubeCollisionAnimationSystem(Contexts contexts, Services.ServicesContext services) : base(contexts.game, services)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasCollisionAnimation && entity.hasSuperCell;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                ExecuteTask(Animation(entity));
            }
        }


        private IEnumerator Animation(GameEntity entity)
        {
            if (entity.hasCollisionAnimation)
            {
                var view = (ItemView) _services.ItemViews.Pool.Get(entity);
                // A missing SuperCell goal, or one with a count of zero, sends the cube down the
                // plain destroy path.
                var gt = Match2Events.LevelGoal.FirstOrDefault((x) => x.Type == ElementTypes.SuperCell);
                if (gt != null && gt.CountGoal > 0)
                {
                    var goalInfo = _services.Match2Finalization.ViewHud.ListTarget.Find(x =>
                        x.LevelGoalInfo.Type == ElementTypes.SuperCell);
                    entity.isGoal = true;
                    _services.GoalService.GoalComplete(entity, goalInfo);
                    
                }
                else
                {
                    view.Animation = "Destroy";
                    // The isDestroy flag is what SuperCubeDestroySystem reacts to, as long as the
                    // cell is not force-destroyed.
                    entity.isDestroy = true;
                    view.ParticleHighlight.Play();
                    var particle = _services.ParticleViews.Pool.Pop(TypeParticle.CubeDestroy);
                    particle.transform.position = view.transform.position;
                    var main = particle.HeadParticleSystem.main;
                    main.startColor = ColorConstants.BlueDestroyColor;
                    particle.PlayHead();
                    entity.isMovable = false;
                    entity.isInteractive = false;
                    // Waiting for the particle's duration lets it finish playing before it goes
                    // back to the pool.
                    yield return new TaskWait(particle.HeadParticleSystem.main.duration);
                    _services.ParticleViews.Pool.Push(particle);
                }
            }
        }
    }
}
