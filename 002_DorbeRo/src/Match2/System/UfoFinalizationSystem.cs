/*
 * Reacts to UFO elements getting a new ItemPosition. On a drop-down point the UFO plays "Destroy";
 * it counts its goal and stars, then is marked for destruction and returned to the pool once the
 * animation ends. Elsewhere it plays "Landing", unless the move was the upward hop UfoMatchSystem
 * sets IsMoveUpAnimation for. That flag is cleared after every position change.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using Match2.Tasks;

namespace Match2.System
{
    public class UfoFinalizationSystem : BaseReactiveSystem
    {
        // Constructors
        public UfoFinalizationSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }
        
        // Protected Methods
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.ItemPosition);
        }

        protected override bool Filter(GameEntity entity)
        {
            return entity.hasElementType && entity.elementType.Value == Data.ElementTypes.Ufo;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            foreach (var entity in entities)
            {
                if (_services.DropDownService.IsDropDownPoint(entity.itemPosition.Value))
                {
                    AnimateDestroy(entity);
                }
                else
                {
                    var view = _services.ItemViews.Pool.Get(entity);
                    // An upward hop already plays "Moving", so the landing animation is skipped
                    // for it.
                    if (!entity.ufo.IsMoveUpAnimation)
                    {
                        view.Animation = "Landing";   
                    }
                }
                // Cleared so the next ordinary position change plays "Landing" again.
                entity.ufo.IsMoveUpAnimation = false;
                
            }
           
        }

        private void AnimateDestroy(GameEntity destroyUfoEntity)
        {
            // While a power-up plays the UFO stays; the check only runs again on its next
            // ItemPosition change.
            if(_services.GameBoardEvents.IsPlayPowerUp) return;
            
            var view = _services.ItemViews.Pool.Get(destroyUfoEntity);
            view.Animation = "Destroy";
            ExecuteTask(DestroyUfo(destroyUfoEntity, view.AnimationLength));
        }

        private IEnumerator DestroyUfo(GameEntity destroyEntity, float animationLength)
        {
            // The goal, stars and sound come at the start; the destroy flag and pool return wait
            // for the animation.
            _services.LevelController.MatchGoal(destroyEntity.elementType.Value);
            _services.LevelController.AddCountStars(TypeStar.DropElement, Data.ElementTypes.Ufo);
            _services.SoundService.Play(SoundName.UFODestroy);
            
            yield return new TaskWait(animationLength);
            destroyEntity.isDestroy  = true;
            _services.ItemEntity.PushEntity(destroyEntity, Data.ElementTypes.Ufo.ToString().ToLower());
            
        }
    }
}
