/*
 * Handles a tap on a power-up, unless a power-up is already playing. It asks the merge-combination
 * finder whether the tapped item and its neighbours form a combination. If they do, it marks the
 * tapped entity's animation, lifts the views to the "PowerUp" layer and merges them. It then
 * reports a daily-task event and writes an InputMatch of type MergePowerUp on the game board
 * entity at the tapped position. Otherwise it fires each power-up component the tapped entity
 * carries as a plain PowerUp input match. Either path costs the player one move.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Services;
using UnityEngine;

namespace Match2.System
{
    public abstract class BasePowerUpMatchSystem : BaseReactiveSystem
    {
        // Constructors
        protected BasePowerUpMatchSystem(Contexts contexts, ServicesContext services) : base(contexts.game, services)
        {
        }

        // Protected Methods
        protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
        {
            return context.CreateCollector(GameMatcher.TouchItem);
        }
        
        protected override void Execute(List<GameEntity> entities)
        {
            // While a power-up is playing, taps are dropped entirely, including the move cost at
            // the end.
            if(_services.GameBoardEvents.IsPlayPowerUp) return;
            
            // SingleEntity requires exactly one collected entity.
            var tappedEntity = entities.SingleEntity();
            var interactiveEntites = new List<GameEntity>();
            
            // FindCombination fills the out list with every entity taking part in the combination,
            // the tapped one included.
            var powerCombination = _services.FindMergeCombination.FindCombination(tappedEntity, out interactiveEntites);
            if (powerCombination.Combination != Combination.None)
            {
                foreach (var entity in interactiveEntites)
                {
                    // Only the tapped entity gets the combination stored in its animation, keeping
                    // its current IsHead value.
                    if (entity == tappedEntity)
                        entity.ReplacePowerUpAnimation(powerCombination.Combination, entity.powerUpAnimation.IsHead,true);
                    _services.ItemViews.Pool.Get(entity).Layer = "PowerUp";
                }
                // The merge runs after every participating view has been moved to the PowerUp
                // layer.
                _services.MergePowerUp.Merge(interactiveEntites);
                // Each combination maps to one daily task and one match name; a combination not
                // listed still merges and costs a move but writes no InputMatch.
                switch (powerCombination.Combination)
                {
                    case Combination.TwoRocket:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.MixRocketsAndRockets);
                        _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.MergePowerUp, NameMatch.TwoLineBomb, tappedEntity.itemPosition.Value);
                        break;
                    case Combination.BigRadialBomb:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.MixBombsAndBombs);
                        _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.MergePowerUp, NameMatch.BigRadialBomb, tappedEntity.itemPosition.Value);
                    break;
                    case Combination.RadialBombLineRocket:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.MixRocketsAndBombs);
                        _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.MergePowerUp, NameMatch.LineAndRadialBomb, tappedEntity.itemPosition.Value);
                    break;
                    case Combination.BigColorCompass:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.MixCompassesAndCompasses);
                        _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.MergePowerUp, NameMatch.BigColorBomb, tappedEntity.itemPosition.Value);
                    break;
                    case Combination.ColorCompassLineBomb:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.MixRocketAndCompasses);
                        _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.MergePowerUp, NameMatch.ColorAndLineBomb, tappedEntity.itemPosition.Value);
                    break;
                    case Combination.ColorCompassRadialBomb:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.MixBombsAndCompasses);
                        _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.MergePowerUp, NameMatch.ColorAndRadialBomb, tappedEntity.itemPosition.Value);
                    break;
                }
              
            }
            else
            {   
                // The game board events are signalled with true before any plain power-up fires.
                _services.GameBoardEvents.OnPowerUp(true);                
                // These three checks are independent ifs; an entity with more than one power-up
                // component scores each and its InputMatch is replaced each time, so the last one
                // written wins.
                if (tappedEntity.hasRocket)
                {
                    _services.LevelAbility.PlusPowerUpPointsByInput( new[]{NameMatch.LineBomb}, tappedEntity.itemPosition.Value);
                    Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.UseRockets);
                    _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.PowerUp, NameMatch.LineBomb, tappedEntity.itemPosition.Value);
                }
                if (tappedEntity.hasBomb)
                {
                    _services.LevelAbility.PlusPowerUpPointsByInput( new[]{NameMatch.RadialBomb}, tappedEntity.itemPosition.Value);
                    Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.UseBombs);
                    _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.PowerUp, NameMatch.RadialBomb, tappedEntity.itemPosition.Value);
                    
                }
                if (tappedEntity.hasColorCompass)
                {
                    _services.LevelAbility.PlusPowerUpPointsByInput( new[]{NameMatch.ColorBomb}, tappedEntity.itemPosition.Value);
                    Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.UseCompasses);
                    _gameContext.gameBoardEntity.ReplaceInputMatch(TypeMatch.PowerUp, NameMatch.ColorBomb, tappedEntity.itemPosition.Value);
                }
                // The collision type is reset to none on the tapped entity after firing.
                tappedEntity.ReplaceCollisionAnimation(TypeCollision.none);
                _services.ItemViews.Pool.Get(tappedEntity).Layer = "PowerUp";
            }
            // Reached on both paths, so merge and single use each cost exactly one move.
            _services.LevelController.MinusMove();
        }
    }
}
