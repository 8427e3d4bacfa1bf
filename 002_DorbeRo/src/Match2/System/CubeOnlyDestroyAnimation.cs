/*
 * Handles cubes flagged ForceDestroy outside a match. Each one is logged. If its color has an open
 * level goal, it is handed to the goal service with its HUD target. Otherwise it is counted toward
 * the color goal and stars and shown with the Destroy animation and a tinted particle. The
 * particle returns to its pool through a scheduled task after one play of its head system.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using MVC;
using UnityEngine;

namespace Match2.System
{
    public sealed class CubeOnlyDestroyAnimation : ReactiveSystem<GameEntity>
    {
        private readonly ServicesContext _services;

        public CubeOnlyDestroyAnimation(Contexts contexts, ServicesContext services) : base(contexts.game)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.ForceDestroy);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.isForceDestroy && entity.hasColor;
        }

        protected override void Execute(List<GameEntity> entities)
        {
            for (int i = 0; i < entities.Count; i++)
            {
                // Position is optional here, so the log falls back to the color alone.
                if (entities[i].hasItemPosition)
                {
                    Log.Info(Channel.MechanicsSystem, "CubeDestroySystem  position -> " + entities[i].itemPosition.Value +
                                                      " color " +
                                                      entities[i].color.Value);
                }
                else
                {
                    Log.Info(Channel.MechanicsSystem, "CubeDestroySystem - > " + entities[i].color.Value);
                }

                LevelGoalInfo levelGoalInfo =
                    Match2Events.LevelGoal.FirstOrDefault(x => x.Color == entities[i].color.Value);
                // An open goal is one with CountGoal above zero, and the goal path skips stars and
                // MatchGoal here.
                if (levelGoalInfo != null && levelGoalInfo.CountGoal > 0)
                {
                    entities[i].isForceDestroy = true;
                    GoalInfo goalInfo =
                        _services.Match2Finalization.ViewHud.ListTarget.Find(x =>
                            x.LevelGoalInfo.Color == entities[i].color.Value);

                    _services.GoalService.GoalComplete(entities[i], goalInfo);
                }
                else
                {
                    // Counts the same goal progress and stars as CubeDestroySystem. That system
                    // skips force-destroyed cubes, so each cube is counted once.
                    _services.LevelController.MatchGoal(entities[i].color.Value);

                    _services.LevelController.AddCountStars(TypeStar.RegularElement, ElementTypes.Cell);
                    ItemView view = (ItemView) _services.ItemViews.Pool.Get(entities[i]);

                    view.Animation = "Destroy";

                    ParticleItemView particle = _services.ParticleViews.Pool.Pop(TypeParticle.CubeDestroy);
                    particle.transform.position = view.transform.position;
                    var mainPs = particle.HeadParticleSystem.main;
                    mainPs.startColor = GetDestroyColor(entities[i].color.Value);
                    particle.PlayHead();
                    // The particle is pushed back by a scheduled task, so the loop does not wait
                    // for it.
                    _services.Task.TaskScheduler.Execute(PushParticle(particle));
                }
            }
        }

        private IEnumerator PushParticle(ParticleItemView particle)
        {
            yield return new TaskWait(particle.HeadParticleSystem.main.duration);
            _services.ParticleViews.Pool.Push(particle);
        }

        /// <summary>
        /// Maps each of the six cube colors to its destroy tint, and any other value gets
        /// Color.blue. Example: Green gives ColorConstants.GreenDestroyColor.
        /// </summary>
        private Color GetDestroyColor(ElementColors elementColor)
        {
            switch (elementColor)
            {
                case ElementColors.Blue:
                    return ColorConstants.BlueDestroyColor;
                case ElementColors.Green:
                    return ColorConstants.GreenDestroyColor;
                case ElementColors.Orange:
                    return ColorConstants.OrangeDestroyColor;
                case ElementColors.Purple:
                    return ColorConstants.PurpleDestroyColor;
                case ElementColors.Red:
                    return ColorConstants.RedDestroyColor;
                case ElementColors.Yellow:
                    return ColorConstants.YellowDestroyColor;
            }

            return Color.blue;
        }
    }
}
