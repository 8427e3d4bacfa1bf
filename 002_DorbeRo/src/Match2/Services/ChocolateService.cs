/*
 * Spreads chocolate across the board. TryAddChocolate asks the match service for cells next to
 * existing chocolate, picks one at random, and plays a spread animation drawn at the source
 * chocolate cell. A scheduled coroutine then waits the animation length, creates the real
 * chocolate entity at the target cell, and returns the replaced item and the temporary animation
 * view to their pools. Running tasks stay in _tasks until their Complete event removes them.
 * Initialize must run before TryAddChocolate, since it creates the random source and reads the
 * game context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match2.Data;
using Match2.Services;
using Match2.Tasks;
using Match2.Tasks.Core;
using Match2.Views;
using UnityEngine;
using ITask = Tasks.ITask;
using Random = System.Random;

namespace Match2.Services{
    public class ChocolateService : BaseService{
        private GameContext _gameContext;
        private Random _random;

        private List<ITask> _tasks = new List<ITask>();

        public ChocolateService(){ }

        protected override void Initialize(){
            base.Initialize();
            _random = new Random();
            _gameContext = _contexts.game;
        }

        public override void Dispose(){
            _random = null;
            _gameContext = null;
        }

        /// <summary>
        /// count is set to 1 only when a spread is started; with no candidate cells the method
        /// returns and leaves count unchanged.
        /// </summary>
        public void TryAddChocolate(List<GameEntity> chocolateList, ref int count){
            var findList = _services.Match.FindChocolateSurroundingItems(chocolateList);
            if (findList.Count == 0){
                return;
            }

            // The upper bound of Random.Next is exclusive, so rand is always a valid index from 0
            // to Count - 1.
            var rand = _random.Next(0, findList.Count);
            var find = findList[rand];

            var chocolateParentPosition = Vector2.zero;
            if (find.EntityParent.hasItemPosition){
                chocolateParentPosition = new Vector2(find.EntityParent.itemPosition.Value.x, find.EntityParent.itemPosition.Value.y);
            }
            else{
                chocolateParentPosition = new Vector2(find.EntityParent.itemLocalPosition.Value.x, find.EntityParent.itemLocalPosition.Value.y);
            }

            // The target cell falls back from itemPosition to itemLocalPosition to
            // itemPreviousPosition, so a cell is found whichever of the three the entity carries.
            var newChocolatePosition = Vector2.zero;
            if (find.EntityChield.hasItemPosition){
                newChocolatePosition = new Vector2(find.EntityChield.itemPosition.Value.x, find.EntityChield.itemPosition.Value.y);
            }else if (find.EntityChield.hasItemLocalPosition){
                newChocolatePosition = new Vector2(find.EntityChield.itemLocalPosition.Value.x, find.EntityChield.itemLocalPosition.Value.y);
            }
            else{
                newChocolatePosition = new Vector2(find.EntityChield.itemPreviousPosition.Value.x, find.EntityChield.itemPreviousPosition.Value.y);
            }

            if (!find.EntityChield.hasElementType){
                find.EntityChield.Destroy();
            }
            // An item already in the target cell loses its color and is marked notMovable while
            // the spread animation plays.
            var newEntity = _gameContext.GetEntityWithItemPosition(new Vector2Int((int) newChocolatePosition.x, (int) newChocolatePosition.y));
            if (newEntity != null && newEntity.hasColor){
                newEntity.RemoveColor();
                newEntity.ReplaceGameBoardElement(TypeCell.notMovable);
            }

            // The temporary view is taken from the item view pool under the lowercase chocolate
            // name; CreateChocolate pushes it back under the same key.
            var view = _services.ItemViews.Pool.Create(ElementTypes.Chocolate.ToString().ToLower());
            var entity = (GameEntity) view.EntityLink.entity;
            entity.ReplaceGameBoardElement(TypeCell.notMovable);

            // The animation entity takes the target cell position only if no entity holds it, so
            // two entities never share that itemPosition here.
            GameEntity entityStart = _contexts.game.GetEntityWithItemPosition(new Vector2Int((int) newChocolatePosition.x, (int) newChocolatePosition.y));
            if (entityStart == null){
                entity.ReplaceItemPosition(new Vector2Int((int) newChocolatePosition.x, (int) newChocolatePosition.y));
            }
            // The view is drawn at the source cell, with X steps of WidthItem rightward and Y
            // steps of HeightItem downward from LeftUpPosField. Example: cell (2,3) gives x = 2 *
            // WidthItem + LeftUpPosField.x, y = -3 * HeightItem + LeftUpPosField.y, and sorting
            // order -3.
            view.Order = -(int) chocolateParentPosition.y;
            view.Position = new Vector3((int) chocolateParentPosition.x * _contexts.game.gameBoard.WidthItem + _contexts.game.gameBoard.LeftUpPosField.x,
                -(int) chocolateParentPosition.y * _contexts.game.gameBoard.HeightItem + _contexts.game.gameBoard.LeftUpPosField.y);
            // The animation comes from the chosen candidate's Border value, and the resulting
            // AnimationLength becomes the coroutine's wait time.
            view.Animation = find.Border;

            foreach (var itemFind in findList){
                if (itemFind.EntityChield.hasItemPreviousPosition){
                    itemFind.EntityChield.RemoveAllOnEntityReleasedHandlers();
                }
            }

            ITask task = _services.Task.TaskScheduler.Execute(CreateChocolate(view.AnimationLength, newChocolatePosition, entity));
            task.Complete += OnTaskComplete;
            _tasks.Add(task);

            count = 1;
        }

        private IEnumerator CreateChocolate(float time, Vector2 newChocolatePosition, GameEntity entity){
            _services.SoundService.Play(SoundName.ChocolateSpread);
            yield return new TaskWait(time);
            // The temporary entity's position is removed first, so the lookup below finds the
            // cell's previous occupant and not this animation entity.
            if (entity.hasItemPosition){
                entity.RemoveItemPosition();
            }
            // The occupant is looked up before the chocolate is created, so destroyEntity refers
            // to the old item and not to the new chocolate.
            var destroyEntity = _gameContext.GetEntityWithItemPosition(new Vector2Int((int) newChocolatePosition.x, (int) newChocolatePosition.y));
            _services.ItemEntity.CreateChocolate((int) newChocolatePosition.x, (int) newChocolatePosition.y);
            // Items with an element type go back to the entity pool under their lowercase type
            // name; entities without one are destroyed.
            if (destroyEntity != null && destroyEntity.hasElementType){
                _services.ItemEntity.PushEntity(destroyEntity, destroyEntity.elementType.Value.ToString().ToLower());
            }
            else if (destroyEntity != null){
                destroyEntity.Destroy();
            }

            // Components are stripped before the view returns to the pool, so a reused view does
            // not carry this entity's state.
            entity.RemoveAllComponents();
            _services.ItemViews.Pool.Push(entity, ElementTypes.Chocolate.ToString().ToLower());
        }

        private void OnTaskComplete(ITask completeTask){
            _tasks.Remove(completeTask);
        }
    }
}
