/*
 * Runs the colour-compass power-up once a compass entity receives a CollisionAnimation. Each
 * compass not yet active is marked active and made non-interactive and immovable; it also earns
 * stars, plays a sound and schedules AnimateDestroy on the main thread. AnimateDestroy takes one
 * of three paths. A big merged compass hits every element and lowers the gradation of every
 * gradation entity. Any other merged compass lets ColorLogicLogic destroy or damage elements, then
 * sets off the other animating power-ups one by one. A plain compass hands off to BaseClorCompas,
 * which draws lightning to each element before the blast. Touch input is locked while a sequence
 * runs, and each path ends with the compass marked for destruction and its cell emptied.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Services;
using Match2.Tasks;
using Match2.Views;
using UnityEngine;
using Channel = Match2.Channel;
using Log = MVC.Log;

namespace Match2.System
{
    public class ColorCollisionAnimationDestroySystem : ReactiveSystem<GameEntity>
    {
        // Private Fields
        private readonly ServicesContext _services;
        /// <summary>
        /// Shared by all coroutines this system starts.
        /// </summary>
        private readonly GameContext _gameContext;
        /// <summary>
        /// Reassigned by each AnimateDestroy run, so concurrent runs overwrite each other's
        /// reference.
        /// </summary>
        private IGroup<GameEntity> _group;
        /// <summary>
        /// Helper that does the per-element destroy, gradation and lightning work, initialised with
        /// the same contexts and services.
        /// </summary>
        private ColorLogicLogic _colorLogicLogic;

        // Constructors
        public ColorCollisionAnimationDestroySystem(Contexts contexts, ServicesContext services) 
            : base(contexts.game)
        {
            _services = services;
            _gameContext = contexts.game;
            
            _colorLogicLogic = new ColorLogicLogic();
            _colorLogicLogic.InitializeSystem(contexts, services);
        }
        
        // Protected Methods
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.CollisionAnimation);
        }

        /// <summary>
        /// Only entities that are colour compasses and still carry the collision animation are
        /// processed.
        /// </summary>
        protected override bool Filter(GameEntity entity)
        {
            return entity.hasCollisionAnimation &&
                   entity.hasColorCompass;
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            // Counts every collected compass, including those already active and skipped below.
            _services.LevelContinuousActivatedPowerUpsService.PlusActivatedPowerUpCount(entities.Count);
            
            foreach (var entity in entities)
            {
                // The IsActive flag makes each compass fire once, even if it is collected again by
                // a later CollisionAnimation replacement.
                if (entity.hasCollisionAnimation && !entity.colorCompass.IsActive)
                {
                    Log.Info(Channel.PowerUpSystem, "ColorCollisionAnimationDestroySystem -> active - " + entity.itemPosition.Value);
                    _services.LevelController.AddCountStars(TypeStar.ColorCompas, Data.ElementTypes.ColorBomb);
                    entity.isInteractive = false;
                    entity.isMovable = false;
                    entity.colorCompass.IsActive = true;
                    entity.ReplacePowerUp(true);
                    _services.SoundService.Play(SoundName.ColorPUUse);
                    // The destroy sequence runs as a coroutine on the main thread, spread over
                    // several frames.
                    _services.Task.TaskScheduler.Execute(AnimateDestroy(entity), TaskThreadExecute.Main);
                }
            }
        }

        // Private Methods
        private void ReplaceGradation(GameEntity e, DestroyHead bomb)
        {
            // NotReplaceGradation records positions already damaged in this blast, so a box of
            // sweets loses one level per blast however many of its parts are hit. For example, two
            // children of one BoxOfSweets: the first lowers the parent from 3 to 2 and records it,
            // the second returns here.
            if (e.hasItemPosition && !bomb.NotReplaceGradation.Contains(e.itemPosition.Value))
            {
                // A child whose parent was already damaged in this blast changes nothing.
                if (e.hasParent && bomb.NotReplaceGradation.Contains(e.parent.Value.itemPosition.Value))
                    return;

                if (e.hasParent &&
                    (e.parent.Value.elementType.Value == Data.ElementTypes.BoxOfSweets ||
                     e.parent.Value.elementType.Value == Data.ElementTypes.SameBoxOfSweets))
                {
                    bomb.NotReplaceGradation.Add(e.parent.Value.itemPosition.Value);
                }
                else if (e.hasElementType)
                    if (e.elementType.Value == Data.ElementTypes.BoxOfSweets ||
                        e.elementType.Value == Data.ElementTypes.SameBoxOfSweets)
                    {
                        bomb.NotReplaceGradation.Add(e.itemPosition.Value);
                    }

                if (e.hasParent)
                {
                   // Child cells pass the damage to their parent, so only the parent's count
                   // drops.
                   e.parent.Value.ReplaceGradation(e.parent.Value.gradation.RemainingCount - 1);
                }
                else
                {
                    e.ReplaceGradation(e.gradation.RemainingCount - 1);
                }
            }
        }
        
        /// <summary>
        /// Locks touch, then chooses the path from the compass's power-up animation; the plain path
        /// returns touch control to BaseClorCompas.
        /// </summary>
        private IEnumerator AnimateDestroy(GameEntity colorCompass )
        {
            _services.GameBoard.LockTouch = true;
            var destroyHead = new DestroyHead();
            // The compass view must be a ColorItemView, or the cast throws.
            var view = (ColorItemView)_services.ItemViews.Pool.Get(colorCompass);
            var buffer = new  List<GameEntity>();
            
            var temp = new List<GameObject>();
            // Big merged compass: waits for the merge animation, then strikes the whole board.
            if (colorCompass.hasPowerUpAnimation && (colorCompass.powerUpAnimation.Combination == Combination.BigColorCompass))
            {
                _group = _gameContext.GetGroup(GameMatcher.ElementType);
                var interactiveEntites =  _group.GetEntities(buffer);
                var groupCage = _gameContext.GetGroup(GameMatcher.Gradation);
                var bufferCage = new List<GameEntity>();
                var cage = groupCage.GetEntities(bufferCage);
                
                view.Animation = "MegeDestroy";
                // Waits 2.4 s for the "MegeDestroy" animation before any element is hit.
                yield return  new TaskWait(2.4f);
                for (int i = 0; i < interactiveEntites.Count; i++)
                {
                    // Every element-typed entity gets a ColorPowerUp collision, regardless of
                    // colour.
                    interactiveEntites[i].ReplaceCollisionAnimation(TypeCollision.ColorPowerUp);
                }

                // Gradation entities are damaged through ReplaceGradation with one shared
                // DestroyHead, so each box of sweets loses one level.
                foreach (var e in cage)
                {
                    ReplaceGradation(e, destroyHead);
                }
                
                yield return new TaskWait(0.5f);
                colorCompass.ReplacePowerUp(false);
                colorCompass.ReplaceGameBoardElement(TypeCell.empty);    
                
                colorCompass.isDestroy = true;
            }
            else if (colorCompass.hasPowerUpAnimation)
            {
                _group = _gameContext.GetGroup(GameMatcher.PowerUpAnimation);
                var entities = _group.GetEntities(buffer);
                // The two sorts give row order, because the second, stable sort keeps x order
                // within a row. For example (2,0),(0,1),(1,0) becomes (1,0),(2,0),(0,1).
                entities = entities.OrderBy(x => x.itemPosition.Value.x).ToList();
                entities = entities.OrderBy(x => x.itemPosition.Value.y).ToList();

                var groupElement = _gameContext.GetGroup(GameMatcher.ElementType);
                var el = new List<GameEntity>();
                groupElement.GetEntities(el);
                yield return new TaskWait(0.1f);
                foreach (var e in el)
                {
                    // Elements are destroyed or damaged before the other power-ups are set off.
                    _colorLogicLogic.DestroyOrReplaceGradation(colorCompass, e);
                }
                foreach (var e in entities)
                {
                    // Skips entities already in a collision, such as the compass itself while its
                    // CollisionAnimation remains.
                    if (e.hasCollisionAnimation) continue;
                    e.ReplaceCollisionAnimation(TypeCollision.ColorPowerUp);
                    // Sets off the other power-ups 0.05 s apart, in row order.
                    yield return new TaskWait(0.05f);
                }
                colorCompass.ReplacePowerUp(false);
                colorCompass.isDestroy = true;
                colorCompass.ReplaceGameBoardElement(TypeCell.empty);    
            }
            else
            {
                // The plain path runs as its own coroutine; this one continues and unlocks touch
                // at once, and BaseClorCompas locks it again.
                _services.Task.TaskScheduler.Execute(BaseClorCompas(colorCompass, view, buffer, temp), TaskThreadExecute.Main);
            }
            _services.GameBoard.LockTouch = false;          
        }
        
        /// <summary>
        /// Plain compass: draws lightning to each positioned element in row order, plays "Destroy",
        /// then destroys or damages them all and removes the lightning objects.
        /// </summary>
        private IEnumerator BaseClorCompas(GameEntity colorCompass, ColorItemView view, List<GameEntity> buffer,
            List<GameObject> temp)
        {
            _services.GameBoard.LockTouch = true;

            var groupElement = _gameContext.GetGroup(GameMatcher.ElementType);
            var el = new List<GameEntity>();
            groupElement.GetEntities(el);
            var elements = new List<GameEntity>();
            foreach (var e in el)
            {
                // Elements without a board position are left out of both the lightning and the
                // blast.
                if (e.hasItemPosition)
                {
                    elements.Add(e);
                }
            }
            elements = elements.OrderBy(x => x.itemPosition.Value.x).ToList();
            elements = elements.OrderBy(x => x.itemPosition.Value.y).ToList();
            foreach (var e in elements)
            {
                // The 0.01 s wait comes before the skip check, so skipped elements still add to
                // the sequence length.
                yield return new TaskWait(0.01f);
                if (e.hasCollisionAnimation)
                {
                    continue;
                }
                // SetLightning adds the GameObjects it creates to temp, which is cleaned up after
                // the blast.
                _colorLogicLogic.SetLightning(colorCompass, e, view, ref temp);
            }
            
            yield return new TaskWait(0.1f);
            view.Animation = "Destroy";
            yield return new TaskWait(0.1f);
            foreach (var e in elements)
            {
                _colorLogicLogic.DestroyOrReplaceGradation(colorCompass, e);
            }
            
            // Lightning objects live until every element has been destroyed or damaged.
            foreach (var o in temp)
            {
                Object.Destroy(o);
            }
            
            temp.Clear();
            colorCompass.ReplacePowerUp(false);
            colorCompass.isDestroy = true;
            colorCompass.ReplaceGameBoardElement(TypeCell.empty);    
            // Returns touch control only after the compass itself is marked for destruction.
            _services.GameBoard.LockTouch = false;          
        }
        
    }
}
