/*
 * Turns a cube's CollisionAnimation into its destruction. Cubes whose color still has an open
 * level goal are marked as goals and handed to the goal service with their HUD target. The rest
 * play the Destroy animation and usually a tinted particle. Each entity runs as its own task.
 * Setting isDestroy here is what CubeDestroySystem later collects for non-goal cubes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Utilities;
using Match2.Views;
using UnityEngine;

namespace Match2.System
{
    public sealed class CubeCollisionAnimationSystem : BaseReactiveSystem
    {
        public CubeCollisionAnimationSystem(Contexts contexts,
            ServicesContext services) : base(contexts.game, services)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasCollisionAnimation && entity.hasColor;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            // Above 20 entities only even indices play a particle, which halves the effects on
            // large blasts. With 25 cubes, indices 0 to 24 in steps of two give 13 particles.
            if (entities.Count > 20)
            {
                for (int i = 0; i < entities.Count; i++)
                {
                    if (i % 2 == 0)
                    {
                        ExecuteTask(Animation(entities[i], true));
                    }
                    else
                    {
                        ExecuteTask(Animation(entities[i], false));
                    }
                }
            }
            else
            {
                foreach (GameEntity matchEntity in entities)
                {
                    ExecuteTask(Animation(matchEntity, true));
                }
            }
        }

        private IEnumerator Animation(GameEntity entity, bool isPlayParticle)
        {
            // The component is checked again inside the task, so an entity without it is left
            // alone.
            if (entity.hasCollisionAnimation)
            {
                ItemView view = (ItemView) _services.ItemViews.Pool.Get(entity);

                LevelGoalInfo levelGoalInfo =
                    Match2Events.LevelGoal.FirstOrDefault(x => x.Color == entity.color.Value);
                // A goal with CountGoal 0 counts as met, so that cube falls through to the plain
                // destroy path.
                if (levelGoalInfo != null && levelGoalInfo.CountGoal > 0)
                {
                    GoalInfo goalInfo =
                        _services.Match2Finalization.ViewHud.ListTarget.Find(x =>
                            x.LevelGoalInfo.Color == entity.color.Value);
                    entity.isGoal = true;
                    entity.isDestroy = true;
                    _services.GoalService.GoalComplete(entity, goalInfo);
                }
                else
                {
                    view.Animation = "Destroy";
                    entity.isDestroy = true;
                    if (isPlayParticle)
                    {
                        ParticleItemView particle = _services.ParticleViews.Pool.Pop(TypeParticle.CubeDestroy);
                        particle.transform.position = view.transform.position;
                        var mainPs = particle.HeadParticleSystem.main;
                        mainPs.startColor = DestroyColorUtil.GetDestroyColor(entity.color.Value);
                        particle.PlayHead();
                        // Cubes that play a particle are also locked against movement and input.
                        entity.isMovable = false;
                        entity.isInteractive = false;
                        // The particle goes back to its pool only after one full play of its head
                        // system.
                        yield return new TaskWait(particle.HeadParticleSystem.main.duration);
                        _services.ParticleViews.Pool.Push(particle);
                    }
                }
            }
        }
    }
}
