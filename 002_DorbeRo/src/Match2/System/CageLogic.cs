/*
 * Plays a cage's hit, destroy and forced-destroy sequences on the board. ValidateSkin and
 * DestroyAnimation are coroutines: each plays a sound, sets the cage view's animation and then
 * waits for the animation to finish. ForceDestroy does the same bookkeeping at once, with no wait.
 * Both destroy paths update goals and stars through the level controller and may turn a contained
 * child into a real board element at the cage's cell. Both then strip the entity, mark its cell
 * empty and return it to the pool under the lowercase cage type name.
 */
using System.Collections;
using Match2.Services;
using Match2.Tasks;
using UnityEngine;

namespace Match2.System
{
    public class CageLogic : BaseLogicSystem
    {

        public CageLogic() {}
        
        public override void Dispose() { }
    
        public IEnumerator ValidateSkin(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.ChainDamage);
            var itemView = _services.ItemViews.Pool.Get(entity) as Views.CageView;
            // The animation index is one above the remaining count, so a cage with 1 remaining
            // plays "Destroy2".
            var destroyAnimationIndex = entity.gradation.RemainingCount + 1;
            itemView.SetActiveCondition(entity.gradation.RemainingCount);
            itemView.Animation = $"Destroy{destroyAnimationIndex}";
            // The count is captured before the wait, so the condition set after the wait matches
            // the count at entry even if gradation changes during the animation.
            var gradation = entity.gradation.RemainingCount;

            if (entity.hasCollisionAnimation)
            {
                entity.RemoveCollisionAnimation();
            }
            
            yield return new TaskWait(itemView.AnimationLength);

            itemView.SetActiveCondition(gradation);
        }
        
        public IEnumerator DestroyAnimation(GameEntity entity)
        {
            _services.SoundService.Play(SoundName.ChainDestroy);
            _services.LevelController.AddCountStars(TypeStar.Bomb, Data.ElementTypes.Cage);
            _services.LevelController.MatchGoal(entity.elementType.Value);

            var view = _services.ItemViews.Pool.Get(entity) as Views.CageView;

            // A cage holding a child hides its preview and spawns the child as a live element at
            // the cage's own position.
            if (entity.hasChild)
            {
                view.PreviewElement.gameObject.SetActive(false);
                var position = entity.itemPosition.Value;
                _services.ItemEntity.CreateElement(entity.child.Value, position.x, position.y);

                // A changed child gradation is carried onto the entity now found at that position.
                // It replaces the entity's gradation if it has one; if it has none and the stored
                // count is negative, it gets a none-type collision animation instead.
                if (entity.cageChildGradation.Changed)
                {
                    var childEntity = _contexts.game.GetEntityWithItemPosition(position);
					
                    if (childEntity.hasGradation)
                    {
                        childEntity.ReplaceGradation(entity.cageChildGradation.Count);
                    }
                    else if (entity.cageChildGradation.Count < 0)
                    {
                        childEntity.ReplaceCollisionAnimation(TypeCollision.none);
                    }
                }
            }

            // The interpolation yields "Destroy0", the final destroy animation.
            view.Animation = $"Destroy{0}";
            view.SetActiveCondition(-1);

            // Components are stripped and the cell is emptied before the wait, so the board treats
            // the cell as free while the animation still plays.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);

            
            // Waits one unit beyond the animation length before discarding the preview and pooling
            // the entity.
            yield return new TaskWait(view.AnimationLength + 1);
            view.DestroyPreviewElement();
            
            _services.ItemEntity.PushEntity(entity, Data.ElementTypes.Cage.ToString().ToLower());
        }

        public void ForceDestroy(GameEntity entity)
        {
            var view = _services.ItemViews.Pool.Get(entity) as Views.CageView;
            
            _services.LevelController.AddCountStars(TypeStar.Bomb, Data.ElementTypes.Cage);

            if (entity.hasChild)
            {
                var element = entity.child.Value;
                
                // These six types are spawned as live elements on the board. Any other child is
                // counted as cleared in the else branch without being created.
                if (element.Type == Data.ElementTypes.ColorBomb || element.Type == Data.ElementTypes.LineHor || element.Type == Data.ElementTypes.LineVert || element.Type == Data.ElementTypes.Bomb || element.Type == Data.ElementTypes.DropElement || element.Type == Data.ElementTypes.Fireworks)
                {
                    view.PreviewElement.gameObject.SetActive(false);
                    var position = entity.itemPosition.Value;
                    _services.ItemEntity.CreateElement(entity.child.Value, position.x, position.y);

                    if (element.Type == Data.ElementTypes.Fireworks)
                    {
                        var childEntity = _contexts.game.GetEntityWithItemPosition(position);
						// A released Fireworks element starts with gradation -1.
						childEntity.ReplaceGradation(-1);
                    }

                }
                else
                {
                    _services.LevelController.MatchGoal(entity.child.Value.Type);
                    _services.LevelController.AddCountStars(TypeStarHelper.GetStarPoints(element.Type), element.Type);
					// ColoredBall2 also counts as a Ball, both for the goal and for stars.
					if (element.Type == Data.ElementTypes.ColoredBall2)
                    {
                        _services.LevelController.AddCountStars(TypeStarHelper.GetStarPoints(Data.ElementTypes.Ball), Data.ElementTypes.Ball);
                        _services.LevelController.MatchGoal(Data.ElementTypes.Ball);
                    }
                }
            }

            // The cage itself counts toward its goal whatever it contained.
            _services.LevelController.MatchGoal(entity.elementType.Value);
						
            view.DestroyPreviewElement();
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            
            _services.ItemEntity.PushEntity(entity, Data.ElementTypes.Cage.ToString().ToLower());
        }
    }
}
