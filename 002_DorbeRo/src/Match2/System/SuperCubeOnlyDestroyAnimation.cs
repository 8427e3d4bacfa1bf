/*
 * Handles super cells flagged for forced destruction. For each one it logs the cell and looks up
 * the level goal for its color. If that goal still has a positive count, the entity goes to the
 * goal service together with the matching HUD target. Otherwise it counts a match goal, adds
 * stars, plays the destroy animation with a blue particle burst, and returns the particle to its
 * pool once the burst ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;
using MVC;
using Channel = Match2.Channel;

namespace Match2.System
{
    public sealed class SuperCubeOnlyDestroyAnimation : ReactiveSystem<GameEntity>
    {
        /// <summary>
        /// Stored by hand because this system derives from ReactiveSystem directly rather than from
        /// BaseReactiveSystem.
        /// </summary>
        private readonly ServicesContext _services;

        public SuperCubeOnlyDestroyAnimation(Contexts contexts, ServicesContext services) :
            base(contexts.game)
        {
            _services = services;
        }

        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) =>
            context.CreateCollector(GameMatcher.ForceDestroy);

        /// <summary>
        /// Re-checked at run time, so an entity that lost the flag or is not a super cell is
        /// skipped.
        /// </summary>
        protected override bool Filter(GameEntity entity) => entity.isForceDestroy && entity.hasSuperCell;

        protected override void Execute(List<GameEntity> entities)
        {
            for (int i = 0; i < entities.Count; i++)
            {
                // The position is logged only when the entity has one; the color is read in both
                // branches, so the entity must have a color.
                if (entities[i].hasItemPosition)
                    Log.Info(Channel.MechanicsSystem, $"SuperCubeDestroySystem  position -> {entities[i].itemPosition.Value} color {entities[i].color.Value}");
                else
                {
                    Log.Info(Channel.MechanicsSystem, $"SuperCubeDestroySystem - > {entities[i].color.Value}");
                }

                // Takes the first goal whose color equals the entity's color. It is null when no
                // goal has that color, and that case takes the else branch.
                var datum = Match2Events.LevelGoal.FirstOrDefault(x => x.Color == entities[i].color.Value);
                if (datum != null && datum.CountGoal > 0)
                {
                    entities[i].isForceDestroy = true;

                    // Find returns null when no HUD target has this color, and that null is passed
                    // on to GoalComplete.
                    var goalInfo = _services.Match2Finalization.ViewHud.ListTarget
                        .Find(x => x.LevelGoalInfo.Color == entities[i].color.Value);
                    _services.GoalService.GoalComplete(entities[i], goalInfo);
                }
                
                else
                {
                    _services.LevelController.MatchGoal(entities[i].color.Value);

                    _services.LevelController.AddCountStars(TypeStar.RegularElement, ElementTypes.Cell);
                    
                        // The cast requires the pooled view to be an ItemView; any other view type
                        // throws InvalidCastException.
                        ItemView baseItemView = (ItemView) _services.ItemViews.Pool.Get(entities[i]);
                    baseItemView.Animation = "Destroy";
                    var particle = _services.ParticleViews.Pool.Pop(TypeParticle.CubeDestroy);
                    particle.transform.position = baseItemView.transform.position;
                    var particleSystemMainModule = particle.HeadParticleSystem.main;
                    // The particle's start color is always the blue destroy color, whatever the
                    // entity's own color is.
                    particleSystemMainModule.startColor = ColorConstants.BlueDestroyColor;
                    particle.PlayHead();
                    // The particle returns to the pool after its main duration, through the
                    // scheduler on the main thread.
                    _services.Task.TaskScheduler.Execute(PushParticle(particle), TaskThreadExecute.Main);
                }
            }
        }
        
        private IEnumerator PushParticle(ParticleItemView particle)
        {
            yield return new TaskWait(particle.HeadParticleSystem.main.duration);
            _services.ParticleViews.Pool.Push(particle);
        }
    }
}
